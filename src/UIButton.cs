/*
 * Turns a sprite UI element into a button driven by Hinter pointers and by a keyboard key. Each
 * frame, Update derives a state from whether a hinter's ray reaches this button first among
 * UI-layer hits and whether that hinter is active. It then swaps the sprite, plays the click sound
 * on entry and calls one overridable hook for the state. Holding activationKey forces the press
 * path and releasing it forces an exit, each taking effect on the next frame.
 */
using UnityEngine;

public class UIButton : UIElement {

    public Sprite hoverSprite;
    public Sprite activeSprite;
    public KeyCode activationKey;
    public AudioClip clickSound;
    public float clickSoundVolume = 0.15f;

    private Sprite normalSprite_;
    /// <summary>
    /// ActiveStart and ActiveEnd each last a single frame before moving on, so the enter and exit
    /// hooks fire once per press.
    /// </summary>
    private State state_;
    private enum State {
        Normal, Hover, ActiveStart, Active, ActiveEnd
    }
    /// <summary>
    /// Set at the end of Update from the key; while either is true, the hinter logic is skipped on
    /// the next frame.
    /// </summary>
    private bool isForcedActive_;
    private bool isForcedInactive_;

    private SoundController soundController_;

    protected override void Awake() {
        base.Awake();

        // Keeps a copy of the starting sprite to restore after hover or press; missing hover or
        // active sprites fall back to it.
        normalSprite_ = Instantiate(spriteRenderer_.sprite) as Sprite;
        if (!hoverSprite) {
            hoverSprite = normalSprite_;
        }
        if (!activeSprite) {
            activeSprite = normalSprite_;
        }

        // Hinter rays only hit colliders, so a box collider is added when the object has none.
        if (!gameObject.GetComponent<Collider2D>()) {
            gameObject.AddComponent<BoxCollider2D>();
        }

        // Requires an object named SoundController to exist in the scene at Awake.
        soundController_ = GameObject.Find("SoundController").GetComponent<SoundController>();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void Update() {
        base.Update();

        Hinter raycastedHinter = raycastByHinter_();
        
        if (!isForcedActive_ && !isForcedInactive_) {
            if (raycastedHinter != null) {
                bool isHinterActive = Hinter.State.Active == raycastedHinter.state;
                if (isHinterActive) { //hinter active
                    if (state_ == State.ActiveStart || state_ == State.Active) {
                        state_ = State.Active;
                    } else {
                        state_ = State.ActiveStart;
                    }
                } else if (state_ == State.ActiveStart || state_ == State.Active) { //hinter not active and state IS active
                    state_ = State.ActiveEnd;
                } else { //hinter not active and state is NOT active
                    state_ = State.Hover;
                }
            } else {
                if (state_ == State.ActiveStart || state_ == State.Active) { //no hinter and state IS active
                    state_ = State.ActiveEnd;
                } else { //no hinter and state is NOT active
                    state_ = State.Normal;
                }
            }
        }

        // Active sets no sprite, so it keeps the active sprite set on ActiveStart.
        if (state_ == State.ActiveStart) {
            spriteRenderer_.sprite = activeSprite;
        } else if (state_ == State.Hover) { 
            spriteRenderer_.sprite = hoverSprite;
        } else if (state_ == State.ActiveEnd || state_ == State.Normal) {
            spriteRenderer_.sprite = normalSprite_;
        }

        // Exactly one hook runs per frame for the current state; Normal runs none.
        switch (state_) {
        case State.Hover:
            onHover();
            break;

        case State.ActiveStart:
            if (clickSound) {
                soundController_.playSound(SoundController.Slot.ui, clickSound, Vector3.zero, clickSoundVolume);
            }
            onActiveEnter();

            break;

        case State.Active:
            onActive();
            break;

        case State.ActiveEnd:
            onActiveExit();
            break;

        default:
            break;
        }

        //check if is forced at the end since it changes state but we want to check for animation
        if (isForcedActive_ && state_ == State.ActiveStart) {
            state_ = State.Active;
        } else if (isForcedInactive_ && state_ == State.ActiveEnd) {
            state_ = State.Normal;
        }

        // Key handling comes last, so a press or release shapes the next frame. A frame where the
        // key is neither held nor just released clears both flags and hands control back to the
        // hinters.
        if (Input.GetKey(activationKey)) {
            forceActive_();

        } else if (Input.GetKeyUp(activationKey)) {
            forceInactive_();

        } else {
            unforce_();
        }
    }

    /// <summary>
    /// For each hinter, a zero-length ray is cast at its world point, and only the first hit on
    /// this button's layer is considered. If that hit is this collider the hinter is returned;
    /// otherwise that hinter is skipped, so a UI element on top blocks the button. The first
    /// matching hinter wins, and the result is null when none matches.
    /// </summary>
    private Hinter raycastByHinter_() {
        Hinter[] hinters = Hinter.getHinters();

        for (int i = 0; hinters.Length > i; i++) {
            RaycastHit2D[] hits = Physics2D.RaycastAll(view.ScreenToWorldPoint(hinters[i].position), Vector2.zero);
            bool hasHitUI = false;

            for (int j = 0; !hasHitUI && hits.Length > j; j++) {
                if (gameObject.layer == hits[j].transform.gameObject.layer) { //Strange but not uncommon looks like there are two hits one where layer is ...
                    hasHitUI = true;                                                  //... somehow two hits and the second last one always has UI layer
                                                                                      //In any case no conflicts expected

                    if (gameObject.GetComponent<Collider2D>() == hits[j].collider) { //Watch out for overlapping buttons and sequence bugs (take first for now)
                        return hinters[i];
                    }
                    break;
                }
            }
        }

        return null;
    }

    private void forceActive_() {
        isForcedInactive_ = false;
        isForcedActive_ = true;

        // Starts a press only from a non-pressed state, so holding the key does not restart it
        // each frame.
        if (state_ == State.Hover || state_ == State.ActiveEnd || state_ == State.Normal) {
            state_ = State.ActiveStart;
        }
    }

    private void forceInactive_() {
        isForcedActive_ = false;
        isForcedInactive_ = true;

        // Ends only a press that is under way.
        if (state_ == State.ActiveStart || state_ == State.Active) {
            state_ = State.ActiveEnd;
        }
    }

    private void unforce_() {
        isForcedActive_ = false;
        isForcedInactive_ = false;
    }

    protected virtual void onHover() { }
    protected virtual void onActive() { }
    protected virtual void onActiveEnter() { }
    protected virtual void onActiveExit() { }
}
