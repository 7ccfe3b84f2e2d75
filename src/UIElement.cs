/*
 * Places and scales a sprite on screen as a fraction of a container, which is either another
 * UIElement or the whole camera view. Awake puts the object on the UI layer, requires an
 * orthographic camera and a SpriteRenderer, and sets depth from the sorting order. Start and every
 * Update then recompute position and size in pixel space and convert back to world space. Other
 * elements read getPixelPosition and getPixelSize to nest inside this one.
 */
using UnityEngine;

public class UIElement : MonoBehaviour {

    public Camera view;
    public Transform relativeTo;
    public UIElement containedBy;

    public enum Unit { Factor };
    public enum HorizontalAlign { Left, Center, Right };
    public enum VerticalAlign { Top, Middle, Bottom };

    public Unit positionUnit;
    /// <summary>
    /// Fraction of the container measured from its lower-left corner: (0,0) is that corner and
    /// (0.5,0.5) is its center.
    /// </summary>
    public Vector2 position = new Vector2(0, 0);
    public HorizontalAlign horizontalAlign = HorizontalAlign.Center;
    public VerticalAlign verticalAlign = VerticalAlign.Middle;

    public bool autoMove = true;
    public bool autoResize = true;
    /// <summary>
    /// Largest allowed width as a fraction of the container width; updateSize_ only shrinks, never
    /// above scale 1.
    /// </summary>
    public float maxHorizontalSize = 1;

    protected SpriteRenderer spriteRenderer_;

    protected virtual void Awake() {
        gameObject.layer = LayerMask.NameToLayer("UI");

        if (!view) {
            view = Camera.main;
        }
        if (!view.orthographic) {
            throw new System.Exception("View is not orthographic");
        }

        spriteRenderer_ = gameObject.GetComponent<SpriteRenderer>();
        if (!spriteRenderer_) {
            // Removes the component before throwing, since every sizing step reads
            // spriteRenderer_.
            Destroy(this);
            throw new System.Exception("No sprite renderer attached to UI element");
        }
        // Depth drops by 0.01 per sorting order: order 0 sits at z 10 and order 5 at z 9.95.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 10 - spriteRenderer_.sortingOrder * 0.01f);
    }

    protected virtual void Start() {
        updatePosition_();
        updateSize_();
    }

    protected virtual void Update() {
        updatePosition_();
        updateSize_();
    }

    private void updatePosition_() {
        if (!autoMove) {
            return;
        }

        switch (positionUnit) {
        case Unit.Factor:
            updatePositionFactor_();
            break;

        default:
            throw new System.Exception("Unknown position unit " + positionUnit);
        }
    }

    private void updatePositionFactor_() {
        Vector3 absPosition;
        
        Vector2 containerPixelCenter = getContainerPixelPosition_();
        Vector2 containerPixelSize = getContainerPixelSize_();
        // For example, with no container on an 800×600 view and position (0.25, 1): x = 400 - 400
        // + 200 = 200, and y = 300 - 300 + 600 = 600, the top edge.
        absPosition = new Vector3(
                containerPixelCenter.x - containerPixelSize.x / 2 + position.x * containerPixelSize.x,
                containerPixelCenter.y - containerPixelSize.y / 2 + position.y * containerPixelSize.y,
                gameObject.transform.position.z
            );

        if (relativeTo) {
            // relativeTo adds that transform's screen point, turning the fractions into an offset
            // from it.
            absPosition += view.WorldToScreenPoint(relativeTo.position);
        }

        Vector2 pixelSize = getPixelSize();
        // Alignment moves the center so the named edge lands on the anchor: Left shifts right by
        // half the width and Top shifts down by half the height.
        if (horizontalAlign == HorizontalAlign.Left) {
            absPosition.x += pixelSize.x / 2;
        } else if (horizontalAlign == HorizontalAlign.Right) {
            absPosition.x -= pixelSize.x / 2;
        }

        if (verticalAlign == VerticalAlign.Top) {
            absPosition.y -= pixelSize.y / 2;
        } else if(verticalAlign == VerticalAlign.Bottom) {
            absPosition.y += pixelSize.y / 2;
        }

        Vector3 newPosition = view.ScreenToWorldPoint(absPosition);
        newPosition.z = gameObject.transform.position.z;

        gameObject.transform.position = newPosition;
    }

    private void updateSize_() {
        if (!autoResize) {
            return;
        }

        // Dividing by the current x scale recovers the unscaled width, so last frame's scale does
        // not skew the choice. For example, a container of 800 px with maxHorizontalSize 0.5 and a
        // natural width of 500 px gives 400 < 500, so the scale becomes 0.8.
        Vector2 pixelSize = getPixelSize() / gameObject.transform.localScale.x;
        Vector2 containerPixelSize = getContainerPixelSize_();
        
        if (containerPixelSize.x * maxHorizontalSize > pixelSize.x) {
            gameObject.transform.localScale = new Vector3(1, 1, gameObject.transform.localScale.z);
        } else {
            float scale = (containerPixelSize.x * maxHorizontalSize) / pixelSize.x;
            gameObject.transform.localScale = new Vector3(scale, scale, gameObject.transform.localScale.z);
        }
    }

    public Vector2 getPixelPosition() {
        return view.WorldToScreenPoint(gameObject.transform.position);
    }

    public Vector2 getPixelSize() {
        // An orthographic camera maps world to screen linearly, so this difference is the bounds
        // size in pixels, current scale included.
        return view.WorldToScreenPoint(new Vector3(spriteRenderer_.bounds.size.x, spriteRenderer_.bounds.size.y, 0)) - view.WorldToScreenPoint(new Vector3(0, 0, 0));
    }

    public Vector2 getPixelBoxSize() {
        BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
        if (!collider) {
            return Vector2.zero;
        }
        return view.WorldToScreenPoint(new Vector3(collider.size.x, collider.size.y, 10)) - view.WorldToScreenPoint(new Vector3(0, 0, 10));
    }

    private Vector2 getContainerPixelPosition_() {
        if (containedBy) {
            return containedBy.getPixelPosition();
        }
        // Without a container, the camera's pixel rectangle serves, with its center as the anchor.
        return new Vector2(view.pixelWidth / 2f, view.pixelHeight / 2f);
    }

    private Vector2 getContainerPixelSize_() {
        if (containedBy) {
            return containedBy.getPixelSize();
        }
        return new Vector2(view.pixelWidth, view.pixelHeight);
    }
}
