// Stand-in for the Unity engine: Collider and its shapes, as boxes or spheres in the collider's local space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;
		PhysicMaterial m_Material;

		public bool isTrigger;
		public float contactOffset = 0.01f;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public PhysicMaterial sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public PhysicMaterial material
		{
			get
			{
				// When a material is already set, this returns it as is, so edits reach every
				// collider that shares it. Unity hands out a copy instead.
				if (m_Material == null)
				{
					m_Material = new PhysicMaterial("Default (Instance)");
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		// World axis-aligned box around the shape.
		public Bounds bounds
		{
			get
			{
				// This is computed even when the collider is disabled or its object inactive.
				// Unity gives an empty box then.
				Vector3 c, s;
				GetLocalBox(out c, out s);
				Transform t = transform;
				Vector3 wc = t.TransformPoint(c);
				Vector3 ax = t.TransformPoint(c + new Vector3(s.x * 0.5f, 0f, 0f)) - wc;
				Vector3 ay = t.TransformPoint(c + new Vector3(0f, s.y * 0.5f, 0f)) - wc;
				Vector3 az = t.TransformPoint(c + new Vector3(0f, 0f, s.z * 0.5f)) - wc;
				Bounds b = new Bounds(wc, Vector3.zero);
				b.extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return b;
			}
		}

		// The shape as a box in local space (the unit box unless a subclass says otherwise).
		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// Whether raycasts, overlaps and contacts see this collider (wheels only cast rays of their own).
		internal virtual bool IsSolidShape { get { return true; } }

		internal bool IsLive
		{
			get { return this != null && m_Enabled && gameObject.activeInHierarchy; }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public virtual Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 c, s;
			GetLocalBox(out c, out s);
			Transform t = transform;
			Vector3 p = t.InverseTransformPoint(position) - c;
			Vector3 h = s * 0.5f;
			p = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			return t.TransformPoint(p + c);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return CastRay(ray, maxDistance, out hitInfo);
		}

		// Slab test in local space; the ray parameter is the same in both spaces. A ray starting inside misses.
		internal virtual bool CastRay(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c, s;
			GetLocalBox(out c, out s);
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 lo = c - s * 0.5f, hi = c + s * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				float enterSign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					enterSign = 1f;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
					sign = enterSign;
				}
				tmax = Math.Min(tmax, t2);
			}
			if (axis < 0 || tmin > tmax || tmin < 0f || tmin > maxDistance)
			{
				return false;
			}
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			hit.m_Collider = this;
			hit.distance = tmin;
			hit.point = ray.GetPoint(tmin);
			hit.normal = (t.rotation * n).normalized;
			return true;
		}

		// Whether a sphere in world space touches the shape.
		internal virtual bool TouchesSphere(Vector3 center, float radius)
		{
			return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
		}

		internal override void OnEngineEnable()
		{
			Physics.Register(this);
		}

		internal override void OnEngineDisable()
		{
			Physics.Unregister(this);
		}

		internal override void OnEngineDestroy()
		{
			Physics.Unregister(this);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = Vector3.one * (radius * 2f);
		}

		public override Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 wc = transform.TransformPoint(center);
			Vector3 d = position - wc;
			float r = WorldRadius;
			return d.sqrMagnitude <= r * r ? position : wc + d.normalized * r;
		}

		internal override bool CastRay(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 wc = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - wc;
			float b = Vector3.Dot(oc, ray.direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			if (c <= 0f || disc < 0f)
			{
				return false;
			}
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance)
			{
				return false;
			}
			hit.m_Collider = this;
			hit.distance = t;
			hit.point = ray.GetPoint(t);
			hit.normal = (hit.point - wc).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = Vector3.one * (radius * 2f);
			s[direction] = Math.Max(height, radius * 2f);
		}
	}

	public class MeshCollider : Collider
	{
		Mesh m_Mesh;

		public bool convex;
		public bool smoothSphereCollisions;

		// The MeshFilter's mesh unless one was given.
		public Mesh sharedMesh
		{
			get
			{
				if (m_Mesh == null)
				{
					MeshFilter mf = GetComponent<MeshFilter>();
					if (mf != null)
					{
						m_Mesh = mf.sharedMesh;
					}
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			Mesh m = sharedMesh;
			if (m != null)
			{
				Bounds b = m.bounds;
				c = b.center;
				s = b.size;
			}
			else
			{
				c = Vector3.zero;
				s = Vector3.one;
			}
		}
	}

	// Keeps its settings; finds the ground with a ray along -up, radius plus suspension long.
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float forceAppPointDistance;
		public float mass = 20f;
		public float wheelDampingRate = 0.25f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float sprungMass;
		public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { extremumSlip = 0.4f, extremumValue = 1f, asymptoteSlip = 0.8f, asymptoteValue = 0.5f, stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f };
		float m_SubstepThreshold;
		int m_StepsBelow;
		int m_StepsAbove;

		internal override bool IsSolidShape { get { return false; } }

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(0f, radius * 2f, radius * 2f);
		}

		// Turning speed from the ground speed along the wheel's forward direction.
		public float rpm
		{
			get
			{
				WheelHit h;
				Rigidbody rb = attachedRigidbody;
				// The rpm comes only from ground speed, so it is zero in the air. Unity's wheel
				// keeps its own spin, driven by motorTorque, even off the ground.
				if (rb == null || radius <= 0f || !GetGroundHit(out h))
				{
					return 0f;
				}
				float v = Vector3.Dot(rb.GetPointVelocity(h.point), h.forwardDir);
				return v / (2f * Mathf.PI * radius) * 60f;
			}
		}

		public bool isGrounded
		{
			get
			{
				WheelHit h;
				return GetGroundHit(out h);
			}
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!IsLive)
			{
				return false;
			}
			Transform t = transform;
			Vector3 down = -t.up;
			RaycastHit rh;
			if (!Physics.RaycastIgnoring(new Ray(t.TransformPoint(center), down), out rh, suspensionDistance + radius, Physics.DefaultRaycastLayers, attachedRigidbody))
			{
				return false;
			}
			Quaternion steer = t.rotation * Quaternion.Euler(0f, steerAngle, 0f);
			// Only collider, point, normal and the two directions are set. Unity's hit also
			// reports force and slip.
			hit.collider = rh.collider;
			hit.point = rh.point;
			hit.normal = rh.normal;
			hit.forwardDir = Vector3.ProjectOnPlane(steer * Vector3.forward, rh.normal).normalized;
			hit.sidewaysDir = Vector3.Cross(rh.normal, hit.forwardDir);
			return true;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			Transform t = transform;
			WheelHit h;
			float travel = suspensionDistance;
			if (GetGroundHit(out h))
			{
				travel = Math.Max(0f, Vector3.Distance(t.TransformPoint(center), h.point) - radius);
			}
			pos = t.TransformPoint(center) - t.up * travel;
			// The pose includes steer only, with no rolling spin, unlike Unity's.
			quat = t.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}

		public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
		{
			// The values are only stored, and no substepping follows, unlike Unity.
			m_SubstepThreshold = speedThreshold;
			m_StepsBelow = stepsBelowThreshold;
			m_StepsAbove = stepsAboveThreshold;
		}
	}

	// Moves only when told to; stands on what a ray finds below its feet.
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		public float skinWidth = 0.08f;
		public bool detectCollisions = true;
		Vector3 m_Velocity;
		bool m_Grounded;
		float m_FallSpeed;
		CollisionFlags m_Flags;

		public Vector3 velocity { get { return m_Velocity; } }
		public bool isGrounded { get { return m_Grounded; } }
		public CollisionFlags collisionFlags { get { return m_Flags; } }

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			Vector3 target = start + motion;
			// Only the ground below is checked. Unlike Unity, Sides and Above are never set,
			// nothing slides, and slopeLimit and stepOffset are ignored.
			m_Flags = CollisionFlags.None;
			m_Grounded = false;
			float half = Math.Max(height * 0.5f, radius);
			Vector3 feetOffset = center - Vector3.up * half;
			RaycastHit hit;
			float reach = half + skinWidth + Math.Max(0f, -motion.y) + 0.01f;
			if (Physics.RaycastIgnoring(new Ray(start + center, Vector3.down), out hit, reach + Math.Max(0f, motion.y), Physics.DefaultRaycastLayers, this))
			{
				float groundY = hit.point.y - feetOffset.y;
				if (target.y <= groundY + skinWidth + 0.01f)
				{
					target.y = Math.Max(target.y, groundY);
					m_Grounded = true;
					m_Flags |= CollisionFlags.Below;
				}
			}
			t.position = target;
			float dt = Time.deltaTime;
			m_Velocity = dt > 0f ? (target - start) / dt : Vector3.zero;
			return m_Flags;
		}

		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			m_FallSpeed = m_Grounded ? 0f : m_FallSpeed + Physics.gravity.y * dt;
			Move(new Vector3(speed.x, m_FallSpeed, speed.z) * dt);
			return m_Grounded;
		}
	}
}
