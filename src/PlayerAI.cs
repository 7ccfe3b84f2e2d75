using UnityEngine;

public class PlayerAI : MonoBehaviour {

    public enum State { colliding, jumping, ragdolling };

    // Horizontal distance between the ball and the body within which the AI kicks.
    public float reach = 3f;

    private Player player_;
    private GameObject ball_;
    private State state_;

    private Controls controls_;
    private int playerIndex_;
    private int buttonIndex_;

    void Update() {
        // A player whose Player component is gone is dead and left alone.
        if (!player_) {
            return;
        }

        bool isBallNear = reach > Mathf.Abs(ball_.transform.position.x - player_.body.transform.position.x);
        if (state_ == State.jumping || (state_ == State.colliding && isBallNear)) {
            controls_.forcePress(playerIndex_, buttonIndex_);
        } else {
            controls_.forceRelease(playerIndex_, buttonIndex_);
        }
    }

    public void setPlayer(Player player) {
        player_ = player;
    }

    public void setBall(GameObject ball) {
        ball_ = ball;
    }

    public void setState(State state) {
        state_ = state;
    }

    public void setControls(Controls ctrl, int plrIdx, int btnIdx) {
        controls_ = ctrl;
        playerIndex_ = plrIdx;
        buttonIndex_ = btnIdx;
    }
}
