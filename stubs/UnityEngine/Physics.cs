// A stand-in for the Unity engine: 2D bodies and trigger contacts, 3D raycasts against boxes and the
// orthographic camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag;
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        internal static List<(CircleCollider2D, CircleCollider2D)> contacts = new List<(CircleCollider2D, CircleCollider2D)>();

        // Bodies move and slow down, then each overlapping pair with a trigger in it is told it
        // stays, and each pair that no longer overlaps that it left.
        internal static void Step()
        {
            List<CircleCollider2D> colliders = new List<CircleCollider2D>();
            foreach (GameObject obj in Engine.objects)
            {
                if (!obj.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    obj.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.fixedDeltaTime;
                    obj.transform.Rotate(new Vector3(0, 0, body.angularVelocity * Time.fixedDeltaTime));
                    body.velocity = body.velocity * Math.Max(0, 1 - body.drag * Time.fixedDeltaTime);
                    body.angularVelocity *= Math.Max(0, 1 - body.angularDrag * Time.fixedDeltaTime);
                }
                CircleCollider2D collider = obj.GetComponent<CircleCollider2D>();
                if (collider != null && collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
            List<(CircleCollider2D, CircleCollider2D)> touching = new List<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i];
                    CircleCollider2D b = colliders[j];
                    Vector3 between = a.transform.position - b.transform.position;
                    float reach = a.radius * Math.Abs(a.transform.localScale.x) + b.radius * Math.Abs(b.transform.localScale.x);
                    // Only circle colliders with a trigger are checked. OnTriggerEnter2D is never
                    // sent, unlike Unity; a pair gets OnTriggerStay2D from its first overlapping
                    // frame.
                    if ((a.isTrigger || b.isTrigger) && new Vector3(between.x, between.y, 0).magnitude < reach)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in touching)
            {
                Engine.Send(a.gameObject, "OnTriggerStay2D", b);
                Engine.Send(b.gameObject, "OnTriggerStay2D", a);
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in contacts)
            {
                if (!touching.Contains((a, b)))
                {
                    Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                    Engine.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            contacts = touching;
        }
    }

    // A box the size of the object's scale, round its position.
    public class BoxCollider : Behaviour
    {
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject obj in Engine.objects)
            {
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !obj.activeInHierarchy)
                {
                    continue;
                }
                Vector3 centre = obj.transform.position;
                Vector3 size = obj.transform.localScale;
                // Starting at 0 makes a ray that begins inside a box hit at its own origin,
                // whereas Unity's Raycast ignores colliders the ray starts inside. Box rotation is
                // ignored.
                float enter = 0;
                float exit = nearest;
                Slab(ray.origin.x, ray.direction.x, centre.x, size.x, ref enter, ref exit);
                Slab(ray.origin.y, ray.direction.y, centre.y, size.y, ref enter, ref exit);
                Slab(ray.origin.z, ray.direction.z, centre.z, size.z, ref enter, ref exit);
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return nearest < float.MaxValue;
        }

        // Narrows the stretch of the ray that lies inside the box along one axis.
        static void Slab(float origin, float direction, float centre, float size, ref float enter, ref float exit)
        {
            float low = centre - Math.Abs(size) / 2;
            float high = centre + Math.Abs(size) / 2;
            if (direction == 0)
            {
                if (origin < low || origin > high)
                {
                    exit = -1;
                }
                return;
            }
            float first = (low - origin) / direction;
            float second = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(first, second));
            exit = Math.Min(exit, Math.Max(first, second));
        }
    }

    // Orthographic, looking along +z; orthographicSize is half the view's height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        /// <summary>
        /// Without an active MainCamera-tagged object this throws, where Unity's Camera.main
        /// returns null.
        /// </summary>
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }

        float unitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / unitsPerPixel + pixelWidth / 2f, offset.y / unitsPerPixel + pixelHeight / 2f, offset.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel, (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), direction = new Vector3(0, 0, 1) };
        }
    }
}
