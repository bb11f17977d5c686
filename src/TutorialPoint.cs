/*
 * A trigger on the track that raises OnCollision when an object tagged Train enters it while
 * isActive is true. The kind and swipeDirection fields tell the listener what to do. Start sets
 * isActive, and a listener may clear it to ignore later entries.
 */
using UnityEngine;

public class TutorialPoint : MonoBehaviour
{

    #region Variables

    public Direction swipeDirection;
    public TutorialPointKind kind;
    [HideInInspector]
    public bool isActive;

    public event CollisionEventHandler OnCollision;
    public delegate void CollisionEventHandler(TutorialPoint point, Collider collider);

    #endregion

    #region Methods

    #region Initialization

    void Start()
    {
        isActive = true;
    }

    #endregion

    #region Collision

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Train" && isActive == true)
        {
            if (OnCollision != null)
            {
                OnCollision(this, collider);
            }
        }
    }

    #endregion

    #endregion

}
