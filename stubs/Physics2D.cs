// Stand-in for the Unity engine, not Unity's code: plain 2D physics. EngineHost moves the bodies
// each step and sends OnTriggerEnter2D when two enabled colliders begin to overlap.
namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1.0f;

        /// <summary>
        /// The body's mass is 1: an impulse adds to the velocity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity.x += force.x;
            velocity.y += force.y;
        }
    }

    /// <summary>
    /// A box of the given size around the object's position plus the offset.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1.0f, 1.0f);
    }

    public class CapsuleCollider2D : Collider2D
    {
    }
}
