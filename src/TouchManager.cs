/*
 * Rebuilds a static list of touches every frame. On Android and iOS the list is read from the
 * device; elsewhere it is simulated from the mouse. The left mouse button gives touch 0. Pressing
 * left Alt while no button is down adds a touch 1 mirrored through a centre point, and holding
 * left Shift while dragging moves that centre. The class can also test whether the pointer is over
 * any UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TouchManager : MonoBehaviour
{
	public delegate void EventHandler();

	public static bool touchDevice {get; private set;}
	public static bool simulateTouches = false;
	public static List<TouchData> touches = null;

	bool touched = false;
	bool multitouch = false;
	Vector3 firstTouch;
	Vector3 secondTouch;
	Vector3 touchesCenter;

	public static bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
		touchDevice = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
	}

	void Update() {
		// A new list is made each frame, so a reader still holding the old one sees only last
		// frame's samples.
		touches = new List<TouchData>();
		if (touchDevice) {
			ProcessTouches();
		} else {
			ProcessMouse();
		}
	}

	void AddTouch(int fingerId, Vector3 pos, TouchPhase phase) {
		TouchData touch = new TouchData();
		touch.fingerId = fingerId;
		touch.position = pos;
		touch.phase = phase;
		touches.Add(touch);
	}

	void ProcessTouches() {
		foreach (Touch touch in Input.touches) {
			AddTouch(touch.fingerId, touch.position, touch.phase);
		}
	}

	void ProcessMouse() {
		// Alt is read only while no button is held, so a gesture keeps the mode it began with.
		if (!touched) {
			if (Input.GetKeyDown(KeyCode.LeftAlt)) {
				multitouch = true;
				touchesCenter = Input.mousePosition;
			} else if (Input.GetKeyUp(KeyCode.LeftAlt)) {
				multitouch = false;
			}
		}
		if (touched && multitouch && Input.GetKey(KeyCode.LeftShift)) {
			Vector3 pos = Input.mousePosition;
			// firstTouch still holds the previous frame's position here, so the centre follows the
			// mouse's movement since then.
			Vector3 d = pos - firstTouch;
			touchesCenter = touchesCenter + d;
		}
		if (Input.GetMouseButtonDown(0)) {
			touched = true;
			firstTouch = Input.mousePosition;
			AddTouch(0, firstTouch, TouchPhase.Began);
			if (multitouch) {
				secondTouch = GetSecondTouch(firstTouch);
				AddTouch(1, secondTouch, TouchPhase.Began);
			}
		} else if (Input.GetMouseButton(0)) {
			firstTouch = Input.mousePosition;
			AddTouch(0, firstTouch, TouchPhase.Moved);
			if (multitouch) {
				secondTouch = GetSecondTouch(firstTouch);
				AddTouch(1, secondTouch, TouchPhase.Moved);
			}
		} else if (Input.GetMouseButtonUp(0)) {
			touched = false;
			firstTouch = Input.mousePosition;
			AddTouch(0, firstTouch, TouchPhase.Ended);
			if (multitouch) {
				secondTouch = GetSecondTouch(firstTouch);
				AddTouch(1, secondTouch, TouchPhase.Ended);
			}
			// The mode ends on release even if Alt is still held; only a new Alt press turns it
			// back on.
			multitouch = false;
		}
	}

	Vector3 GetSecondTouch(Vector3 firstTouch) {
		// Reflects the first touch through the centre: with the centre at (100,100) and the mouse
		// at (130,90), the offset is (30,-10) and the second touch lands at (70,110).
		Vector3 offset = firstTouch - touchesCenter;
		return touchesCenter - offset;
	}
}
