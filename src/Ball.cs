using UnityEngine;

public class Ball : MonoBehaviour {

    // Both indexed by ProfileSetup.Profile.Ball: football, tennis, beachball, steel.
    public Sprite[] sprites;
    public float[] masses = { 1f, 0.4f, 0.2f, 4f };

    public void setType(ProfileSetup.Profile.Ball type) {
        GetComponent<SpriteRenderer>().sprite = sprites[(int)type];
        GetComponent<Rigidbody2D>().mass = masses[(int)type];
    }
}
