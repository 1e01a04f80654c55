// A plain stand-in for Unity's engine: input set by the start's typed lines, an orthographic camera
// and a 2D body that falls onto a flat floor at y = 0. That is the whole physics: no turning of the
// body and no other colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public static class Input {
        public static Vector3 mousePosition { get; internal set; }
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        // Buttons pressed since the last frame; cleared at its end.
        internal static HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    }

    // A screen of 800 x 600 pixels that shows 10 world units from bottom to top, centred on the camera.
    public class Camera : Behaviour {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float unit = 10f / 600;
            var c = transform.position;
            return new Vector3(c.x + (position.x - 400) * unit, c.y + (position.y - 300) * unit, c.z + position.z);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Collision2D { }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        float mass = 1;
        bool touching;

        // A Force acts for one physics step of 0.02 s, whatever the frame's length, so each call adds
        // force x 0.02 / mass; an Impulse adds impulse / mass.
        static float Seconds(ForceMode2D mode) => mode == ForceMode2D.Force ? 0.02f : 1;

        public void AddForce(Vector2 force, ForceMode2D mode) {
            velocity.x += force.x * Seconds(mode) / mass;
            velocity.y += force.y * Seconds(mode) / mass;
        }

        public void AddTorque(float torque, ForceMode2D mode) {
            angularVelocity += torque * Seconds(mode) / mass;
        }

        // Gravity, the move by the velocity, then the floor; touching it sends the collision messages.
        internal override void Step() {
            velocity.y -= 9.81f * Time.deltaTime;
            var p = transform.position;
            p.x += velocity.x * Time.deltaTime;
            p.y += velocity.y * Time.deltaTime;
            bool touch = p.y <= 0;
            if (touch) {
                p.y = 0;
                velocity.y = System.Math.Max(velocity.y, 0);
            }
            transform.position = p;
            string message = touch ? (touching ? "OnCollisionStay2D" : "OnCollisionEnter2D") : (touching ? "OnCollisionExit2D" : null);
            touching = touch;
            if (message != null) Engine.Broadcast(gameObject, message, new Collision2D());
        }
    }
}
