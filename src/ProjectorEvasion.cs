/*
 * Turns this object about its z axis to face the first touch that begins or moves, but only while
 * the game is started and not paused.
 */
using UnityEngine;

public class ProjectorEvasion : MonoBehaviour {

	private Camera cam;

    private BaseMode mode;

	private Transform trans;

	public float zMin;

	public float zMax;

	void Start()
	{
		cam = Camera.main;
		trans = transform;
        mode = BaseMode.BaseInstance;

		trans.position = new Vector3 (0f, -5.69f, 0f);
	}

	void Update ()
	{
        if (!mode.GamePaused && mode.GameStart)
        {
            foreach (Touch _touch in Input.touches)
            {
                if (_touch.phase == TouchPhase.Began || _touch.phase == TouchPhase.Moved)
                {
                    Vector3 _touchPos = _touch.position;
                    Vector3 _worldTouchPos = cam.ScreenToWorldPoint(_touchPos);

                    RotateProjector(_worldTouchPos);

                    // Only the first touch that began or moved this frame aims the object.
                    break;
                }
            }
        }
	}

	void RotateProjector(Vector3 _worldPos)
	{
        Vector3 _dir = _worldPos - trans.position;

		bool _right = false;
		if (_dir.x > 0) {
			_right = true;
		}
			
		// Vector2.Angle gives an unsigned 0 to 180 degrees from up, so the side comes from x: a
		// touch up and to the right at 45 degrees gives z = -45.
		float _angle = Vector2.Angle (_dir.normalized, Vector2.up);

		// zMin and zMax bound the unsigned angle before its sign is applied.
		_angle = Mathf.Clamp (_angle, zMin, zMax);

		trans.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, _right?-_angle:_angle));
	}

}
