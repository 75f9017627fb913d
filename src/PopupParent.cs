/*
 * Exposes the transform of the most recently awakened PopupParent as the shared parent under which
 * every popup is placed.
 */
using UnityEngine;

public class PopupParent : MonoBehaviour
{
    static PopupParent instance;

    public static Transform GetPopupParent( ) {
        if ( instance != null ) {
            return instance.transform ;
        }
        Debug.LogError("Pas encore de popup parent initialisé");
        return null ;
    }

    void Awake ( ) {
        instance = this ;
    }
}
