/*
 * Base for the scene cameras. Awake finds the Camera on cameraTransform, and Init paints its
 * background with the level's back colour. SetEnabled switches the camera and its AudioListener
 * together, so the active camera is also the one that hears. Shake does nothing here and is
 * overridden by subclasses.
 */
using UnityEngine;

public class FieldCamera : MonoBehaviour {
    public Transform targetTransform;
    public Transform cameraTransform;

    [HideInInspector]
    public Camera cam;
    /// <summary>
    /// GameCamera's Update skips all work until this is set.
    /// </summary>
    protected bool initialized;

    #region Init
    protected virtual void Awake() {
        cam = cameraTransform.gameObject.GetComponent<Camera>();
    }

    public virtual void Init() {
        cam.backgroundColor = Field.instance.model.backColor;
        initialized = true;
    }
    #endregion

    #region Shake
    public virtual void Shake() {

    }
    #endregion

    public virtual void SetEnabled(bool state) {
        cam.enabled = state;
        cam.gameObject.GetComponent<AudioListener>().enabled = state;
    }

    public virtual bool isEnabled {
        get {
            return cam.enabled;
        }
    }
}
