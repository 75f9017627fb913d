/*
 * Copies the sorting layer name and order fields onto this object's particle system renderer, from
 * the context menu.
 */
using UnityEngine;

public class Editor2DFxs : MonoBehaviour
{
    public string LAYER_NAME = "Background";
    public int sortingOrder;

    [ContextMenu("ApplyLayer")]
    public void ApplyLayer()
    {
        var particleSystem = GetComponent<ParticleSystem>();
        particleSystem.GetComponent<Renderer>().sortingLayerName = LAYER_NAME;
        particleSystem.GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
