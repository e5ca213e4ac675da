// Stand-in for Unity's 2D physics components. No physics runs: a body keeps what it is given,
// and contacts are what the engine's part (the example or a test) says.
namespace UnityEngine {
  public class Rigidbody2D : Component {
    float _rotation;
    public Vector2 velocity;
    public float angularVelocity;
    public float gravityScale = 1;
    public Vector2 centerOfMass;
    public float totalTorque;

    public float rotation {
      get => _rotation;
      set { _rotation = value; transform.rotation = Quaternion.Euler(0, 0, value); }
    }

    public void AddTorque(float torque) => totalTorque += torque;
  }

  public struct JointMotor2D {
    public float motorSpeed;
    public float maxMotorTorque;
  }

  public class HingeJoint2D : Behaviour {
    public JointMotor2D motor;
    public bool useMotor;
    public float jointSpeed { get; set; }
  }

  public class PhysicsMaterial2D : Object {
    public float friction = 0.4f;
  }

  public class Collider2D : Behaviour {
    public bool isTrigger;
    public PhysicsMaterial2D sharedMaterial;
    public bool touching;
    public bool IsTouchingLayers(int layerMask = ~0) => touching;
  }

  public class Collision2D {
    public Collider2D collider { get; set; }
    public Collider2D otherCollider { get; set; }
  }
}
