using UnityEngine;

/// <summary>
/// Base of the movers that probe with rays: it keeps the collider, the ray counts and their
/// spacing, and the ray origins at the corners of the collider's bounds shrunk by SkinWidth.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class RaycastController : MonoBehaviour
{
    public LayerMask CollisionMask;

    protected const float SkinWidth = .015f;

    public int HorizontalRayCount = 4;
    public int VerticalRayCount = 4;

    protected float _horizontalRaySpacing;
    protected float _verticalRaySpacing;

    // Taken in Awake, because Camera2DFollow reads its bounds in its own Start.
    [HideInInspector] public BoxCollider2D MyCollider;

    protected RaycastOrigins _myRaycastOrigins;

    void Awake()
    {
        MyCollider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start()
    {
        // Rays start SkinWidth inside the bounds, so the spacing spreads them over the shrunk box.
        Bounds bounds = MyCollider.bounds;
        bounds.Expand(SkinWidth * -2);

        _horizontalRaySpacing = bounds.size.y / (HorizontalRayCount - 1);
        _verticalRaySpacing = bounds.size.x / (VerticalRayCount - 1);
    }

    public void UpdateRaycastOrigins()
    {
        Bounds bounds = MyCollider.bounds;
        bounds.Expand(SkinWidth * -2);

        _myRaycastOrigins.BottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        _myRaycastOrigins.BottomRight = new Vector2(bounds.max.x, bounds.min.y);
        _myRaycastOrigins.TopLeft = new Vector2(bounds.min.x, bounds.max.y);
    }

    protected struct RaycastOrigins
    {
        public Vector2 BottomLeft, BottomRight;
        public Vector2 TopLeft;
    }
}
