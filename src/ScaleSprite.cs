/*
 * Grows or shrinks the local scale toward a target over real seconds, stepped in Update.
 * setDirectScale jumps to a scale at once and stops any running change, while setTargetScale
 * starts a new change from the current scale.
 */
using UnityEngine;

public class ScaleSprite : MonoBehaviour {

    private Vector3 fromScale_;
    private Vector3 targetScale_;
    private float duration_;
    private float elapsed_;

    void Update() {
        if (elapsed_ >= duration_) {
            return;
        }
        // Real time, like AlphaSprite, since the texts grow while time is slowed.
        elapsed_ += Time.unscaledDeltaTime;
        transform.localScale = Vector3.Lerp(fromScale_, targetScale_, elapsed_ / duration_);
    }

    public void setDirectScale(Vector3 scale) {
        transform.localScale = scale;
        duration_ = 0;
    }

    public void setTargetScale(Vector3 scale, float seconds) {
        fromScale_ = transform.localScale;
        targetScale_ = scale;
        duration_ = seconds;
        elapsed_ = 0;
    }
}
