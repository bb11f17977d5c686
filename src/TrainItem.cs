/*
 * Moves one car of the train along Train's shared path, keeping it 1 unit behind its predecessor
 * and speeding it up to close larger gaps. Items form a doubly linked chain through prevItem and
 * nextItem, set by Train.AddItem. The head is the only item that reacts to collisions, picking up
 * drops, crashing into wagons or walls, and leaving through gates. Model events are relayed as
 * this item's show, hide and catch-up events, which Train uses to match and remove wagons, and an
 * accident spreads to every item behind.
 */
using UnityEngine;

public class TrainItem : FieldItem
{
    public TrainModel model;
    public GameObject matchEffect;

    [HideInInspector]
    public Direction direction { get; private set; }
    [HideInInspector]
    public TrainItem prevItem;
    [HideInInspector]
    public TrainItem nextItem;
    [HideInInspector]
    public PathPointDescription pointDescription;
    [HideInInspector]
    public bool isFirstItem;
    [HideInInspector]
    public bool isShown { get; private set; }
    private bool mIsAccident;
    public bool isAccident { get { return mIsAccident; } }

    /// <summary>
    /// True while catching up, that is while the factor is above 1.
    /// </summary>
    public bool isAccelerate { get { return accelerateFactor > 1.0f; } }

    /// <summary>
    /// Lets OnAccelerateComplete fire once per catch-up instead of on every frame the gap is short.
    /// </summary>
    private bool accelerateStarted = false;

    private float moveAngle;
    private float accelerateFactor = 1.0f;

    public delegate void EventHandler(TrainItem item);
    public event EventHandler OnShowComplete;
    public event EventHandler OnHideComplete;
    public event EventHandler OnAccelerateComplete;
    public event EventHandler OnAccident;

    //-------------------------------------------------------------------------

    void Awake()
    {
        isShown = true;
        direction = Direction.None;
        // A random phase so the items do not bounce in unison.
        moveAngle = Random.Range(0.0f, 360.0f);
        if (matchEffect != null)
        {
            matchEffect.SetActive(false);
        }
    }

    //-------------------------------------------------------------------------

    override protected void Start()
    {
        base.Start();
        model.OnShowComplete += ModelShowComplete;
        model.OnHideComplete += ModelHideComplete;
        model.OnCollision += ModelCollision;
        // The head gets its direction from Train.Init; other items derive theirs from the path
        // segment they start on.
        if (direction == Direction.None)
        {
            SetDirection( GetCurrentDirection() );
        }
    }

    //-------------------------------------------------------------------------

    private Direction GetCurrentDirection()
    {
        // Direction of the current segment: equal x means vertical, with a larger next y giving
        // North; otherwise a larger next x gives East. Two equal points come out as South.
        if (pointDescription == null)
        {
            return Direction.None;
        }
        Direction dir = Direction.None;
        if (pointDescription.nextPoint.x == pointDescription.prevPoint.x)
        { // Вертикаль
            if (pointDescription.nextPoint.y > pointDescription.prevPoint.y)
            {
                dir = Direction.North;
            }
            else
            {
                dir = Direction.South;
            }
        }
        else
        { // Горизонталь
            if (pointDescription.nextPoint.x > pointDescription.prevPoint.x)
            {
                dir = Direction.East;
            }
            else
            {
                dir = Direction.West;
            }
        }
        return dir;
    }

    //------------------------------------------------------------------------

    public Vector2 forwardMapNode
    {
        get
        {
            // Rounds the position toward the travel direction to give the node being entered:
            // heading East at x 3.2 gives 4, heading West gives 3; the other axis rounds to the
            // nearest node.
            Vector2 pos = Field.instance.Field2MapPosition(transform.localPosition);
            float x = direction == Direction.West ? Mathf.Floor(pos.x) : direction == Direction.East ? Mathf.Ceil(pos.x) : Mathf.Round(pos.x);
            float y = direction == Direction.South ? Mathf.Floor(pos.y) : direction == Direction.North ? Mathf.Ceil(pos.y) : Mathf.Round(pos.y);
            return new Vector2(x, y);
        }
    }

    //------------------------------------------------------------------------

    public Vector2 GetDistantMapNode(int distance)
    {
        // Steps distance nodes from mapNode along the current direction; with no direction mapNode
        // comes back unchanged.
        Vector2 node = mapNode;
        switch (direction)
        {
            case Direction.North:
                node += new Vector2(0, distance);
                break;
            case Direction.East:
                node += new Vector2(distance, 0);
                break;
            case Direction.South:
                node += new Vector2(0, -distance);
                break;
            case Direction.West:
                node += new Vector2(-distance, 0);
                break;
        }
        return node;
    }

    //------------------------------------------------------------------------

    public void Move(float delta)
    {
        if (isAccident)
        {
            return;
        }

        // The catch-up factor from the last frame scales this frame's step.
        delta *= accelerateFactor;
        int prevPointIndex = pointDescription.prevPointIndex;
        // nextPoint is refreshed because Train.Update may replace the last path point when it adds
        // a turn.
        pointDescription.nextPoint = Train.instance.path.points[pointDescription.prevPointIndex + 1];
        pointDescription = Train.instance.path.GetOffsetPointDescription(pointDescription, delta);
        if (prevItem != null)
        {
            // Gap to the predecessor: above 1.1 the factor eases toward 4 so the item catches up;
            // below 1.0 the item is snapped to exactly 1 unit behind and the factor resets; in
            // between nothing changes.
            float d = Train.instance.path.GetDistance(prevItem.pointDescription, pointDescription);
            if (d > 1.1f)
            {
                accelerateFactor = Mathf.Lerp(accelerateFactor, 4.0f, Time.smoothDeltaTime * 2);
                accelerateStarted = true;
            }
            else if (d < 1.0f)
            {
                pointDescription = Train.instance.path.GetOffsetPointDescription(prevItem.pointDescription, -1);
                accelerateFactor = 1.0f;
                // The completion event fires only if a catch-up was actually under way.
                if (accelerateStarted)
                {
                    accelerateStarted = false;
                    if (OnAccelerateComplete != null)
                    {
                        OnAccelerateComplete(this);
                    }
                }
            }
        }
        else
        {
            // The head never accelerates.
            accelerateFactor = 1.0f;
        }
        model.accelerateFactor = accelerateFactor;

        Vector3 pos = Field.instance.Map2FieldPosition(pointDescription.point);
        // Only x and z follow the path; the height is kept.
        transform.localPosition = new Vector3(pos.x, transform.localPosition.y, pos.z);

        // Direction is recomputed only when the item passes onto a new segment.
        if (prevPointIndex != pointDescription.prevPointIndex)
        {
            Direction dir = GetCurrentDirection();
            SetDirection(dir);
        }

        // The bounce phase advances 240 degrees per second per unit of speed, so speed 1.5 with no
        // catch-up gives one full squash cycle a second. Width and depth grow by up to 7% while
        // height shrinks by the same amount, and the scale stays 1 while the train stands.
        moveAngle += 240 * Train.instance.speed * accelerateFactor * Time.deltaTime;
        float f = 0;
        if (Train.instance.speed > 0)
        {
            f = .07f * Mathf.Sin(moveAngle * Mathf.Deg2Rad);
        }
        transform.localScale = new Vector3(1 + f, 1 - f, 1 + f);
        
        modifiersList.Modify();
    }

    //------------------------------------------------------------------------

    public bool IsDirectionPerpendicular(Direction dir)
    {
        // Requests for None, the same direction or the opposite direction are not right angles.
        bool result = true;
        if (dir == Direction.None ||
            direction == dir ||
            direction == Direction.North && dir == Direction.South ||
            direction == Direction.South && dir == Direction.North ||
            direction == Direction.East && dir == Direction.West ||
            direction == Direction.West && dir == Direction.East)
        {
            result = false;
        }
        return result;
    }

    //------------------------------------------------------------------------

    public void SetDirection(Direction dir)
    {
        Direction prevDirection = direction;
        direction = dir;
        // Yaw for each direction: North 0, East 90, South 180, West -90 degrees; None falls back
        // to 0.
        rotateAngle = 0;
        switch (direction)
        {
            case Direction.East:
                rotateAngle = 90;
                break;
            case Direction.South:
                rotateAngle = 180;
                break;
            case Direction.West:
                rotateAngle = -90;
                break;
        }
        transform.localEulerAngles = new Vector3(0, rotateAngle, 0);

        // A clockwise quarter turn rotates the model right and a counter-clockwise one left; any
        // other change leaves the model untouched.
        if (prevDirection == Direction.North && direction == Direction.East ||
            prevDirection == Direction.East && direction == Direction.South ||
            prevDirection == Direction.South && direction == Direction.West ||
            prevDirection == Direction.West && direction == Direction.North)
        {
            model.Rotate(RotateDirection.Right);
        }
        else if (prevDirection == Direction.North && direction == Direction.West ||
            prevDirection == Direction.West && direction == Direction.South ||
            prevDirection == Direction.South && direction == Direction.East ||
            prevDirection == Direction.East && direction == Direction.North)
        {
            model.Rotate(RotateDirection.Left);
        }
    }

    //------------------------------------------------------------------------
    
    void ModelCollision(TrainModel model, Collider collider)
    {
        if (isAccident)
        {
            return;
        }
        // Only the head reacts, and only to drops that are still active.
        if (isFirstItem && collider.gameObject.tag == "TrainDrop")
        {
            TrainModel dropModel = collider.gameObject.GetComponent<TrainModel>();
            if (dropModel.isActive)
            {
                Train.instance.AddItem(dropModel);
                dropModel.Hide();
                // The sound follows the length of the same-kind run now at the tail, which
                // includes the new wagon; runs over 3 play none.
                switch (Train.instance.GetLastWagonsCount())
                {
                    case 1:
                        SoundManager.PlaySoundFX("train_wagon_take_1");
                        break;
                    case 2:
                        SoundManager.PlaySoundFX("train_wagon_take_2");
                        break;
                    case 3:
                        SoundManager.PlaySoundFX("train_wagon_take_3");
                        break;
                }
            }
        }
        if (isFirstItem && (collider.gameObject.tag == "Wagon" || collider.gameObject.tag == "Wall"))
        {
            DoAccident();
            SoundManager.PlaySoundFX("train_accident");
        }
        if (isFirstItem && collider.gameObject.tag == "GateExit")
        {
            GateExit gateExit = collider.gameObject.GetComponent<GateExit>();
            // Recorded so the next level's Train.Init can point that level's gate exit back here.
            Game.storedOldLevelId = Profile.currentLevelId;
            Game.storedOldGateId = gateExit.gate.gateEnter.id;
            Game.instance.GoToLevel(gateExit.levelId, gateExit.gateEnterId);
        }
    }

    //------------------------------------------------------------------------

    public void DoAccident()
    {
        // Recursion down nextItem stops every car behind this one; each raises its own OnAccident,
        // though Train listens only on the head.
        mIsAccident = true;
        if (nextItem != null)
        {
            nextItem.DoAccident();
        }
        model.DoAccident(direction);
        if (OnAccident != null)
        {
            OnAccident(this);
        }
    }

    //-------------------------------------------------------------------------

    private void ModelShowComplete(TrainModel model)
    {
        if (OnShowComplete != null)
        {
            OnShowComplete(this);
        }
    }    

    //-------------------------------------------------------------------------

    private void ModelHideComplete(TrainModel model)
    {
        // Unlinks this item from the chain before Train.RemoveItem, reached through
        // OnHideComplete, destroys it; Train hides only items from index 2 on, which got a
        // predecessor when added.
        prevItem.nextItem = nextItem;
        if (nextItem != null)
        {
            nextItem.prevItem = prevItem;
        }
        prevItem = null;
        nextItem = null;
        
        if (OnHideComplete != null)
        {
            OnHideComplete(this);
        }
    }

    //------------------------------------------------------------------------

    public void Hide()
    {
        // Repeat calls are ignored once hiding has started.
        if (!isShown)
        {
            return;
        }
        isShown = false;
        model.Hide();
        // The match effect turns on as hiding starts.
        matchEffect.SetActive(true);
    }

}
