// Stand-in for the Unity engine: joints. They keep their values; a fixed or hinge joint carries its body with the connected one, a spring joint pulls.
using System;

namespace UnityEngine
{
	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public Vector3 axis = Vector3.right;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		public bool enableCollision;
		public bool enablePreprocessing = true;
		internal bool m_Bound;
		internal Rigidbody m_BoundTo;
		internal Vector3 m_RelPosition;
		internal Quaternion m_RelRotation;

		internal virtual bool HoldsBody { get { return true; } }

		// Records where the body sits relative to the connected body (or the world) when first seen.
		internal void Bind(Rigidbody body)
		{
			Transform t = body.transform;
			if (connectedBody != null)
			{
				Quaternion inv = Quaternion.Inverse(connectedBody.rotation);
				m_RelPosition = inv * (t.position - connectedBody.position);
				m_RelRotation = inv * t.rotation;
				if (autoConfigureConnectedAnchor)
				{
					connectedAnchor = connectedBody.transform.InverseTransformPoint(t.TransformPoint(anchor));
				}
			}
			else
			{
				m_RelPosition = t.position;
				m_RelRotation = t.rotation;
				if (autoConfigureConnectedAnchor)
				{
					connectedAnchor = t.TransformPoint(anchor);
				}
			}
			m_Bound = true;
			m_BoundTo = connectedBody;
		}

		internal virtual void Hold(Rigidbody body)
		{
			Transform t = body.transform;
			if (connectedBody != null)
			{
				Quaternion rot = connectedBody.rotation;
				t.rotation = rot * m_RelRotation;
				t.position = connectedBody.position + rot * m_RelPosition;
				body.velocity = connectedBody.GetPointVelocity(t.position);
				body.angularVelocity = connectedBody.angularVelocity;
			}
			else
			{
				t.rotation = m_RelRotation;
				t.position = m_RelPosition;
				body.velocity = Vector3.zero;
				body.angularVelocity = Vector3.zero;
			}
		}

		internal virtual void ApplyForces(Rigidbody body)
		{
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

	public class FixedJoint : Joint
	{
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public JointLimits limits;
		public JointSpring spring;
		public bool useMotor;
		public bool useLimits;
		public bool useSpring;

		// Angle about the axis between the body and where it was bound, in degrees.
		public float angle
		{
			get
			{
				if (!m_Bound)
				{
					return 0f;
				}
				Quaternion now = connectedBody != null ? Quaternion.Inverse(connectedBody.rotation) * transform.rotation : transform.rotation;
				Quaternion d = Quaternion.Inverse(m_RelRotation) * now;
				float a;
				Vector3 ax;
				d.ToAngleAxis(out a, out ax);
				if (a > 180f)
				{
					a -= 360f;
				}
				return Vector3.Dot(ax, axis.normalized) < 0f ? -a : a;
			}
		}

		public float velocity
		{
			get
			{
				Rigidbody rb = GetComponent<Rigidbody>();
				if (rb == null)
				{
					return 0f;
				}
				Vector3 w = rb.angularVelocity - (connectedBody != null ? connectedBody.angularVelocity : Vector3.zero);
				return Vector3.Dot(w, transform.TransformDirection(axis).normalized) * Mathf.Rad2Deg;
			}
		}
	}

	public class SpringJoint : Joint
	{
		public float spring = 10f;
		public float damper = 0.2f;
		public float minDistance;
		public float maxDistance;
		public float tolerance = 0.025f;

		internal override bool HoldsBody { get { return false; } }

		// Pulls the anchors together once they are farther apart than maxDistance (or pushes below minDistance).
		internal override void ApplyForces(Rigidbody body)
		{
			Vector3 a = transform.TransformPoint(anchor);
			Vector3 b = connectedBody != null ? connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor;
			Vector3 d = a - b;
			float dist = d.magnitude;
			if (dist < 1e-6f)
			{
				return;
			}
			float stretch = dist > maxDistance ? dist - maxDistance : (dist < minDistance ? dist - minDistance : 0f);
			if (stretch == 0f)
			{
				return;
			}
			Vector3 dir = d / dist;
			Vector3 vb = connectedBody != null ? connectedBody.GetPointVelocity(b) : Vector3.zero;
			float closing = Vector3.Dot(body.GetPointVelocity(a) - vb, dir);
			Vector3 f = -dir * (spring * stretch + damper * closing);
			body.AddForceAtPosition(f, a);
			if (connectedBody != null)
			{
				connectedBody.AddForceAtPosition(-f, b);
			}
		}
	}
}
