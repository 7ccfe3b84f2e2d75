/*
 * Fades a sprite's colour to a target over real seconds: setTargetColor starts the fade, and
 * Update steps it until the time is used up.
 */
using UnityEngine;

public class AlphaSprite : MonoBehaviour {

    private Color fromColor_;
    private Color targetColor_;
    private float duration_;
    private float elapsed_;

    void Update() {
        if (elapsed_ >= duration_) {
            return;
        }
        // Real time, since the texts fade while time is slowed.
        elapsed_ += Time.unscaledDeltaTime;
        // On the last frame elapsed_/duration_ passes 1; Lerp clamps it, so the colour lands
        // exactly on the target.
        GetComponent<SpriteRenderer>().color = Color.Lerp(fromColor_, targetColor_, elapsed_ / duration_);
    }

    public void setTargetColor(Color color, float seconds) {
        fromColor_ = GetComponent<SpriteRenderer>().color;
        targetColor_ = color;
        duration_ = seconds;
        elapsed_ = 0;
    }
}
