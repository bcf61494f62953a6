// Stand-in for the Unity engine: 2D bodies and box colliders, moved and touched each physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box of that size centred on its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics2D
    {
        const float touchMargin = 1e-4f;

        internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Moves each body by its velocity and out of the solid boxes it entered, then sends the
        /// collision and trigger messages of the boxes that touch.
        /// </summary>
        internal static void Simulate(float step)
        {
            List<BoxCollider2D> boxes = PlayerLoop.Active<BoxCollider2D>();
            foreach (Rigidbody2D body in PlayerLoop.Active<Rigidbody2D>())
            {
                Transform moved = body.transform;
                moved.position = moved.position + new Vector3(body.velocity.x * step, body.velocity.y * step);
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (own == null || own.isTrigger)
                    continue;
                foreach (BoxCollider2D wall in boxes.Where(box => box != own && !box.isTrigger && box.GetComponent<Rigidbody2D>() == null))
                {
                    PushOut(own, wall);
                }
            }

            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Touch(boxes[i], boxes[j]);
                }
            }
            contacts.RemoveWhere(pair => !boxes.Contains(pair.Item1) || !boxes.Contains(pair.Item2));
        }

        static Vector2 Gap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position;
            Vector3 pb = b.transform.position;
            return new Vector2(System.Math.Abs(pa.x - pb.x) - (a.size.x + b.size.x) / 2, System.Math.Abs(pa.y - pb.y) - (a.size.y + b.size.y) / 2);
        }

        static void PushOut(BoxCollider2D mover, BoxCollider2D wall)
        {
            Vector2 gap = Gap(mover, wall);
            if (gap.x >= 0 || gap.y >= 0)
                return;
            Vector3 position = mover.transform.position;
            Vector3 wallPosition = wall.transform.position;
            if (gap.x > gap.y)
                position.x += position.x < wallPosition.x ? gap.x : -gap.x;
            else
                position.y += position.y < wallPosition.y ? gap.y : -gap.y;
            mover.transform.position = position;
        }

        static void Touch(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 gap = Gap(a, b);
            // Here collision and trigger messages go out even where neither box has a Rigidbody2D,
            // unlike Unity, which needs one on at least one side; this stub never sends
            // OnCollisionStay2D or OnCollisionExit2D, which Unity does send.
            bool touching = gap.x <= touchMargin && gap.y <= touchMargin;
            bool trigger = a.isTrigger || b.isTrigger;
            if (!touching)
            {
                if (contacts.Remove((a, b)) && trigger)
                    Tell(a, b, "OnTriggerExit2D");
                return;
            }
            if (contacts.Add((a, b)))
                Tell(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            if (trigger)
                Tell(a, b, "OnTriggerStay2D");
        }

        static void Tell(BoxCollider2D a, BoxCollider2D b, string message)
        {
            bool collision = message == "OnCollisionEnter2D";
            foreach ((BoxCollider2D receiver, BoxCollider2D other) in new[] { (a, b), (b, a) })
            {
                object argument = collision ? new Collision2D { gameObject = other.gameObject } : (object)other;
                foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    PlayerLoop.Send(behaviour, message, argument);
                }
            }
        }
    }
}
