using UnityEngine;

public class Collidable : MonoBehaviour {

    private Collider2D collider_;
    private int contactCount_;

    void Awake() {
        collider_ = GetComponent<Collider2D>();
    }

    void OnCollisionEnter2D() {
        ++contactCount_;
    }

    void OnCollisionExit2D() {
        // Disabling forgets the contacts, so an exit that arrives afterwards has nothing to take away.
        if (0 < contactCount_) {
            --contactCount_;
        }
    }

    public bool isColliding() {
        return 0 < contactCount_ && collider_.enabled;
    }

    public bool isCollisionEnabled() {
        return collider_.enabled;
    }

    public void enable() {
        collider_.enabled = true;
    }

    public void disable() {
        collider_.enabled = false;
        contactCount_ = 0;
    }
}
