using UnityEngine;

public class Score : MonoBehaviour {

    // digits[n] is the sprite shown for the score n.
    public Sprite[] digits;

    private int score_;

    void Awake() {
        show_();
    }

    public void incrementScore() {
        ++score_;
        show_();
    }

    public void decrementScore() {
        // The score never goes below 0.
        if (0 < score_) {
            --score_;
        }
        show_();
    }

    public int getScore() {
        return score_;
    }

    private void show_() {
        GetComponent<SpriteRenderer>().sprite = digits[score_];
    }
}
