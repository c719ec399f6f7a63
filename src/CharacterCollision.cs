/*
 * Moves a box-shaped object by a requested velocity and stops it against 2D colliders on the
 * chosen layers. Move rebuilds four corner ray origins from the collider bounds, shrunk by the
 * skin width, and clears the collision flags. It then casts evenly spaced rays, horizontal first
 * and then vertical, and shortens each velocity component to the nearest hit. A horizontal hit on
 * a surface whose normal is at 45 degrees turns the motion into slope climbing. Ray spacing is
 * computed once in Awake from the bounds at that moment.
 */
using UnityEngine;

public class CharacterCollision : MonoBehaviour
{
    /// <summary>
    /// Rays start this far inside the box, so a touching surface is still hit. Hit distances have
    /// it subtracted, so the box stops just short of the surface.
    /// </summary>
    const float skinwidth = .015f;

    public int horizontalRaycnt = 4;
    public int verticalRaycnt = 4;
    float horizontalRaySpacing;
    float verticalRaySpacing;
    BoxCollider collider;

    public LayerMask CollisionMask;

    RaycastOrigins raycastOrigins;

    public CollisionInfo collisions;


    // Use this for initialization
    void Awake()
    {
        collider = GetComponent<BoxCollider>();
        calculateRaySpacing();

    }

    void updateRaycastOrigins()
    {
        Bounds bounds = collider.bounds;
        bounds.Expand(skinwidth * -2);
        raycastOrigins.bottomleft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomright = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topleft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topright = new Vector2(bounds.max.x, bounds.max.y);
    }

    void calculateRaySpacing()
    {
        Bounds bounds = collider.bounds;
        bounds.Expand(skinwidth * -2);
        // Clamping to at least two keeps the divisions below from dividing by zero. For example, a
        // height of 1 with 4 rays gives a spacing of 1/3.
        horizontalRaycnt = Mathf.Clamp(horizontalRaycnt, 2, int.MaxValue);
        verticalRaycnt = Mathf.Clamp(verticalRaycnt, 2, int.MaxValue);
        horizontalRaySpacing = bounds.size.y / (horizontalRaycnt - 1);
        verticalRaySpacing = bounds.size.x / (verticalRaycnt - 1);
    }
    // Update is called once per frame
    void Update()
    {

    }

    void climbSlope(ref Vector3 velocity, float slopeangle)
    {
        float movingdist = Mathf.Abs(velocity.x);
        // This keeps the same travel length along the slope. At 45 degrees with an x speed of 1, y
        // becomes about 0.707 and x about 0.707, keeping its sign.
        velocity.y = Mathf.Sin(slopeangle * Mathf.Deg2Rad) * movingdist;
        velocity.x = Mathf.Cos(slopeangle * Mathf.Deg2Rad) * movingdist * Mathf.Sign(velocity.x);
        collisions.below = true;
    }

    void verticalCollision(ref Vector3 velocity)
    {
        float direction = Mathf.Sign(velocity.y);
        float move = Mathf.Abs(velocity.y) + skinwidth;

        for (int i = 0; i < verticalRaycnt; ++i)
        {
            Vector2 raypos = (direction == -1) ? raycastOrigins.bottomleft : raycastOrigins.topleft;
            // Adding velocity.x casts the vertical rays from where the box will be after the
            // horizontal step, which has already been clamped.
            raypos += Vector2.right * (verticalRaySpacing * i + velocity.x);
            RaycastHit2D rayResult = Physics2D.Raycast(raypos, Vector2.up * direction, move, CollisionMask);

            Debug.DrawRay(raypos, Vector2.up * direction * move, Color.green);

            if (rayResult)
            {
                velocity.y = (rayResult.distance - skinwidth) * direction;
                // Shortening the ray means later rays only count hits closer than the nearest
                // found so far. The velocity therefore ends at the closest obstacle.
                move = rayResult.distance;

                collisions.above = direction == 1;
                collisions.below = direction == -1;

            }
        }
    }

    void horizontalCollision(ref Vector3 velocity)
    {
        float direction = Mathf.Sign(velocity.x);
        float move = Mathf.Abs(velocity.x) + skinwidth;

        for (int i = 0; i < horizontalRaycnt; ++i)
        {
            Vector2 raypos = (direction == -1) ? raycastOrigins.bottomleft : raycastOrigins.bottomright;
            raypos += Vector2.up * (horizontalRaySpacing * i);
            RaycastHit2D rayResult = Physics2D.Raycast(raypos, Vector2.right * direction, move, CollisionMask);

            Debug.DrawRay(raypos, Vector2.right * direction * move, Color.green);

            if (rayResult)
            {
                float slopeangle = Vector2.Angle(rayResult.normal, Vector2.up);
                if (Mathf.Approximately(slopeangle, 45))
                {
                    climbSlope(ref velocity, slopeangle);
                    // Skipping the clamp keeps the slope velocity. A later ray in this loop can
                    // still hit and clamp x.
                    continue;
                }

                velocity.x = (rayResult.distance - skinwidth) * direction;
                move = rayResult.distance;

                collisions.left = direction == -1;
                collisions.right = direction == 1;

            }
        }
    }

    public void Move(Vector3 velocity)
    {
        updateRaycastOrigins();
        collisions.Reset();

        // Horizontal runs first because the vertical rays depend on the resulting velocity.x.
        if (velocity.x != 0)
        {
            horizontalCollision(ref velocity);
        }

        if (velocity.y != 0)
        {
            verticalCollision(ref velocity);
        }



        transform.Translate(velocity);
    }

    struct RaycastOrigins
    {
        public Vector2 topleft, topright;
        public Vector2 bottomleft, bottomright;
    }

    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;

        public void Reset()
        {
            above = below = false;
            left = right = false;
        }
    }
}
