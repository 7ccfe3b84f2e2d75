using UnityEngine;

public class LegHinge : MonoBehaviour {

    // In ° of the leg's local rotation; maxAngle may lie below minAngle, so the leg swings the other way.
    public float minAngle = 0;
    public float maxAngle = 80;
    // In ° a second, toward maxAngle while active and back toward minAngle while inactive.
    public float motorForce = 650;
    public float reverseMotorForce = 350;

    private bool isActive_;
    private float angle_;

    void FixedUpdate() {
        if (isActive_) {
            angle_ = Mathf.MoveTowards(angle_, maxAngle, motorForce * Time.deltaTime);
        } else {
            angle_ = Mathf.MoveTowards(angle_, minAngle, reverseMotorForce * Time.deltaTime);
        }
        transform.localEulerAngles = new Vector3(0, 0, angle_);
    }

    public void setActive() {
        isActive_ = true;
    }

    public void setInactive() {
        isActive_ = false;
    }

    // The motor keeps running after setInactive until the leg is back at rest.
    public bool isMotorized() {
        return isActive_ || minAngle != angle_;
    }
}
