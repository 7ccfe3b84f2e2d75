using UnityEngine;

/// <summary>
/// A pointer of this touch-only game: one for each touch, at its screen position.
/// </summary>
public class Hinter {

    // A lifting finger is still there for one frame, but not Active, so the button under it sees the release.
    public enum State { Active, Inactive };

    public Vector2 position;
    public State state;

    public static Hinter[] getHinters() {
        Hinter[] hinters = new Hinter[Input.touchCount];
        for (int i = 0; hinters.Length > i; i++) {
            Touch touch = Input.GetTouch(i);
            hinters[i] = new Hinter();
            hinters[i].position = touch.position;
            bool isLifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            hinters[i].state = isLifted ? State.Inactive : State.Active;
        }
        return hinters;
    }
}
