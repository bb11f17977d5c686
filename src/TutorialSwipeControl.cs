/*
 * Demonstrates a required swipe with an animated hand and checks the player's swipe against it.
 * SetSwipeDirection places the hand at a down marker and loops a press, drag and release toward
 * the matching up marker. Pointer down and up are projected onto the y = 0 plane through the
 * current game camera, and the drag between them is sorted into one of four directions. Only a
 * swipe in the required direction hides the hand, turns the train and raises OnSwipe.
 * swipeDirection then returns to None, so further input is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialSwipeControl : MonoBehaviour
{

    #region Variables

    public DemoHand hand;
    public Transform[] downMarkers;
    public Transform[] upMarkers;
    public Camera gameCamera;
    public Camera uiCamera;
    private Direction swipeDirection;
    private Plane plane;
    private bool isDown = false;
    private Vector3 downPt;

    public event EventHandler OnSwipe;
    public delegate void EventHandler();

    #endregion

    #region Methods

    #region Initialization

    void Start()
    {
        plane = new Plane(Vector3.up, Vector3.zero);
        hand.Hide();
    }

    void OnDestroy()
    {
        gameCamera = null;
        uiCamera = null;
    }

    #endregion

    #region Actions

    public void SetSwipeDirection(Direction dir)
    {
        swipeDirection = dir;
        hand.MoveGlobalTo(GetHandPos(dir, downMarkers));
        hand.Show();
        HandDoAction();
    }

    void HandDoAction()
    {
        hand.Down();
        hand.MoveGlobal(GetHandPos(swipeDirection, upMarkers), 0.2f, 0.4f);
        hand.Up(0.7f);
        hand.MoveGlobal(GetHandPos(swipeDirection, downMarkers), 2.5f, 0.8f);
        // The first OnMoveComplete after this only swaps in HandMoveComplete, and the second
        // restarts the action, so one cycle spans two completions.
        hand.OnMoveComplete += HandSwipeComplete;
    }

    void HandSwipeComplete()
    {
        hand.OnMoveComplete -= HandSwipeComplete;
        hand.OnMoveComplete += HandMoveComplete;
    }

    void HandMoveComplete()
    {
        hand.OnMoveComplete -= HandMoveComplete;
        HandDoAction();
    }

    void HideHand()
    {
        // Removes both loop handlers so the hand stops repeating once hidden.
        hand.OnMoveComplete -= HandSwipeComplete;
        hand.OnMoveComplete -= HandMoveComplete;
        hand.Hide();
    }

    Vector3 GetHandPos(Direction dir, Transform[] markers)
    {
        // Markers are indexed by the direction's value minus one, so a Direction of value 1 uses
        // element 0.
        Transform marker = markers[((int)dir) - 1];
        // The marker is projected to the game camera's viewport and back out through the UI camera
        // at depth 5, so the hand sits over the marker as seen on screen.
        Vector3 pos = gameCamera.WorldToViewportPoint(marker.position);
        pos = new Vector3(pos.x, pos.y, 5);
        pos = uiCamera.ViewportToWorldPoint(pos);
        return pos;
    }

    #endregion

    #region Swipe control

    public void OnPointerDown(BaseEventData eventData)
    {
        // Ignores presses while no swipe is required or while a press is already being tracked.
        if (swipeDirection == Direction.None || isDown == true)
        {
            return;
        }
        Vector2 click = ((PointerEventData)eventData).position;
        Vector3 screenPt = new Vector3(click.x, click.y, 0);
        Ray ray = CamerasManager.instance.currentCamera.cam.ScreenPointToRay(screenPt);
        float distance;
        // A ray that misses the ground plane gives no start point, so the press is dropped.
        if (plane.Raycast(ray, out distance) == false)
        {
            return;
        }
        downPt = ray.GetPoint(distance);
        isDown = true;
    }

    public void OnPointerUp(BaseEventData eventData)
    {
        if (swipeDirection == Direction.None || isDown == false)
        {
            return;
        }
        // Cleared before the checks so that a rejected release still ends the press.
        isDown = false;
        Vector2 click = ((PointerEventData)eventData).position;
        Vector3 screenPt = new Vector3(click.x, click.y, 0);
        Ray ray = CamerasManager.instance.currentCamera.cam.ScreenPointToRay(screenPt);
        float distance;
        if (plane.Raycast(ray, out distance) == false)
        {
            return;
        }
        Vector3 upPt = ray.GetPoint(distance);
        float dist = Vector3.Distance(upPt, downPt);
        // Drags shorter than 1 world unit on the plane do not count as swipes.
        if (dist < 1)
        {
            return;
        }
        // Angle of the drag on the ground plane in radians, from the x axis toward z. For example,
        // a drag of +2 on z and 0 on x gives PI/2, which falls in the North band.
        float angle = Mathf.Atan2(upPt.z - downPt.z, upPt.x - downPt.x);
        Direction direction = Direction.None;
        // Each direction covers a quarter turn centred on its axis: East around 0, North around
        // PI/2 and South around -PI/2.
        if (angle >= -Mathf.PI * 0.25F && angle < Mathf.PI * 0.25F)
        {
            direction = Direction.East;
        }
        else if (angle >= Mathf.PI * 0.25F && angle < Mathf.PI * 0.75F)
        {
            direction = Direction.North;
        }
        else if ((angle >= Mathf.PI * 0.75F && angle < 180) || (angle >= -180 && angle < -Mathf.PI * 0.75F))
        {
            direction = Direction.West;
        }
        else if (angle < -Mathf.PI * 0.25F && angle >= -Mathf.PI * 0.75F)
        {
            direction = Direction.South;
        }
        if (direction != swipeDirection)
        {
            return;
        }
        // Cleared so that later presses are ignored until SetSwipeDirection is called again.
        swipeDirection = Direction.None;
        HideHand();
        Train.instance.RotateTo(direction);
        if (OnSwipe != null)
        {
            OnSwipe();
        }
    }

    #endregion

    #endregion

}
