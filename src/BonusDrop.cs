/*
 * Drives a bonus pickup's lifetime, timed from Awake. Three seconds before
 * Profile.difficulty.dropBonusPeriod ends, the model starts blinking, and once the period ends the
 * pickup hides. Contact with a collider tagged "Train" while the model is active also hides it and
 * gives the bonus. Hiding raises OnHideStart and then hands off to model.Hide. When the model's
 * shrink finishes, OnHideComplete fires two seconds later.
 */
using UnityEngine;

public class BonusDrop : FieldItem {

    public delegate void EventHandler(BonusDrop drop);
    public event EventHandler OnHideStart;
    public event EventHandler OnHideComplete;

    public BonusModel model;
    public GameObject shineEffect;
    public GameObject takeEffect;

    float startTime;

    void Awake() {
        if (takeEffect != null) {
            takeEffect.SetActive(false);
        }

        model.OnHideComplete += ModelHideComplete;
        startTime = Time.time;
    }

    void Update() {
        float curTime = Time.time;
        // With a period of 10 s, this asks for blinking on every frame from 7 s on. StartBlink
        // ignores the repeat calls.
        if (curTime - startTime >= Profile.difficulty.dropBonusPeriod - 3.0f && model.isActive) {
            model.StartBlink();
        }
        if (curTime - startTime >= Profile.difficulty.dropBonusPeriod && model.isActive) {
            Hide();
        }
    }

    void OnTriggerEnter(Collider collider) {
        if (!model.isActive) return;
        if (collider.gameObject.tag == "Train") {
            if (takeEffect != null) {
                takeEffect.SetActive(true);
            }
            Hide();
            Train.instance.TakeBonus(model.kind);
        }
    }

    void Hide() {
        Collider collider = GetComponent<Collider>();
        // Disabling the collider means a later train contact cannot take the bonus again.
        collider.enabled = false;
        if (shineEffect != null) {
            shineEffect.SetActive(false);
        }

        if (OnHideStart != null) {
            OnHideStart(this);
        }

        model.Hide();
    }

    void ModelHideComplete(BonusModel model) {
        // This adds a 2-second delay after the model's shrink ends before listeners hear of it.
        Invoke("FireComplete", 2.0f);
    }

    void FireComplete() {
        if (OnHideComplete != null) {
            OnHideComplete(this);
        }        
    }
}
