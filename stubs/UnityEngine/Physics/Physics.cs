// Stand-in for the Unity engine: Physics, the fixed step (bodies, joints, contact messages) and queries against collider shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps static lists of colliders, rigidbodies and joints that register themselves, and
	/// Simulate advances one fixed step: joints pull or hold their bodies, other active bodies
	/// integrate, then UpdateContacts compares touching pairs with the previous step's contacts to
	/// send Enter, Stay and Exit messages. Raycasts and sphere overlaps walk the same collider list
	/// through Queryable, which applies the layer mask and the trigger setting.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		public static float bounceThreshold = 2f;
		public static float sleepThreshold = 0.005f;
		public static int solverIterationCount = 6;

		static readonly List<Collider> s_Colliders = new List<Collider>();
		static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		static readonly List<Joint> s_Joints = new List<Joint>();
		static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
		static readonly int[] s_LayerIgnore = new int[32];
		static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

		class Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		internal static void Register(Collider c) { if (!s_Colliders.Contains(c)) s_Colliders.Add(c); }
		internal static void Unregister(Collider c) { s_Colliders.Remove(c); }
		internal static void Register(Rigidbody r) { if (!s_Bodies.Contains(r)) s_Bodies.Add(r); }
		internal static void Unregister(Rigidbody r) { s_Bodies.Remove(r); }
		internal static void Register(Joint j) { if (!s_Joints.Contains(j)) s_Joints.Add(j); }
		internal static void Unregister(Joint j) { s_Joints.Remove(j); }

		// For the host's reset: forget bodies, contacts and ignore settings; gravity back to its default.
		internal static void ResetState()
		{
			s_Colliders.Clear();
			s_Bodies.Clear();
			s_Joints.Clear();
			s_IgnoredPairs.Clear();
			Array.Clear(s_LayerIgnore, 0, s_LayerIgnore.Length);
			s_Contacts = new Dictionary<long, Contact>();
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
		}

		static long PairKey(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y)
			{
				int t = x;
				x = y;
				y = t;
			}
			return ((long)x << 32) ^ (uint)y;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null)
			{
				return;
			}
			if (!collider1.gameObject.activeInHierarchy || !collider2.gameObject.activeInHierarchy)
			{
				Debug.LogError("Ignore collision failed. Both colliders need to be activated when calling this IgnoreCollision");
				return;
			}
			if (ignore)
			{
				s_IgnoredPairs.Add(PairKey(collider1, collider2));
			}
			else
			{
				s_IgnoredPairs.Remove(PairKey(collider1, collider2));
			}
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return s_IgnoredPairs.Contains(PairKey(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				s_LayerIgnore[layer1] |= 1 << layer2;
				s_LayerIgnore[layer2] |= 1 << layer1;
			}
			else
			{
				s_LayerIgnore[layer1] &= ~(1 << layer2);
				s_LayerIgnore[layer2] &= ~(1 << layer1);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (s_LayerIgnore[layer1] & (1 << layer2)) != 0;
		}

		// One fixed step: spring joints pull, free bodies move, held bodies follow, then contacts are reported.
		public static void Simulate(float step)
		{
			if (step <= 0f)
			{
				return;
			}
			HashSet<Rigidbody> held = new HashSet<Rigidbody>();
			List<Joint> joints = new List<Joint>();
			foreach (Joint j in s_Joints.ToArray())
			{
				if (j == null || !j.gameObject.activeInHierarchy)
				{
					continue;
				}
				Rigidbody body = j.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic)
				{
					continue;
				}
				if (!j.m_Bound || j.m_BoundTo != j.connectedBody)
				{
					j.Bind(body);
				}
				joints.Add(j);
				if (j.HoldsBody)
				{
					held.Add(body);
				}
				else
				{
					j.ApplyForces(body);
				}
			}
			foreach (Rigidbody rb in s_Bodies.ToArray())
			{
				if (rb != null && !held.Contains(rb) && rb.gameObject.activeInHierarchy)
				{
					rb.Integrate(step);
				}
			}
			foreach (Joint j in joints)
			{
				if (j.HoldsBody)
				{
					Rigidbody body = j.GetComponent<Rigidbody>();
					body.Integrate(0f);
					j.Hold(body);
				}
			}
			UpdateContacts();
		}

		static void UpdateContacts()
		{
			List<Collider> live = new List<Collider>();
			List<Rigidbody> owners = new List<Rigidbody>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in s_Colliders.ToArray())
			{
				if (c != null && c.IsLive && c.IsSolidShape)
				{
					live.Add(c);
					owners.Add(c.attachedRigidbody);
					boxes.Add(c.bounds);
				}
			}
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<KeyValuePair<Contact, string>> messages = new List<KeyValuePair<Contact, string>>();
			for (int i = 0; i < live.Count; i++)
			{
				Rigidbody ri = owners[i];
				if (ri == null || !ri.detectCollisions)
				{
					continue;
				}
				for (int k = 0; k < live.Count; k++)
				{
					Rigidbody rk = owners[k];
					if (k == i || (rk != null && k < i) || rk == ri || (rk != null && !rk.detectCollisions))
					{
						continue;
					}
					Collider a = live[i], b = live[k];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ri.isKinematic && (rk == null || rk.isKinematic))
					{
						continue;
					}
					if (!boxes[i].Intersects(boxes[k]) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Touch(a, b))
					{
						continue;
					}
					long key = PairKey(a, b);
					if (s_IgnoredPairs.Contains(key))
					{
						continue;
					}
					Contact old;
					Contact c;
					if (s_Contacts.TryGetValue(key, out old) && old.trigger == trigger)
					{
						c = old;
						messages.Add(new KeyValuePair<Contact, string>(c, "Stay"));
					}
					else
					{
						c = new Contact { a = a, b = b, trigger = trigger };
						messages.Add(new KeyValuePair<Contact, string>(c, "Enter"));
					}
					now[key] = c;
				}
			}
			foreach (KeyValuePair<long, Contact> gone in s_Contacts)
			{
				Contact c = gone.Value;
				if (!now.ContainsKey(gone.Key) && c.a != null && c.b != null && c.a.IsLive && c.b.IsLive)
				{
					messages.Add(new KeyValuePair<Contact, string>(c, "Exit"));
				}
			}
			s_Contacts = now;
			foreach (KeyValuePair<Contact, string> m in messages)
			{
				Contact c = m.Key;
				if (c.trigger)
				{
					Deliver(c.a, "OnTrigger" + m.Value, c.b);
					Deliver(c.b, "OnTrigger" + m.Value, c.a);
				}
				else
				{
					Deliver(c.a, "OnCollision" + m.Value, MakeCollision(c.a, c.b, m.Value == "Exit"));
					Deliver(c.b, "OnCollision" + m.Value, MakeCollision(c.b, c.a, m.Value == "Exit"));
				}
			}
		}

		// Bounds already overlap; spheres are tested against the other shape.
		static bool Touch(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null)
			{
				return b.TouchesSphere(a.transform.TransformPoint(sa.center), sa.WorldRadius);
			}
			if (sb != null)
			{
				return a.TouchesSphere(b.transform.TransformPoint(sb.center), sb.WorldRadius);
			}
			// When neither collider is a sphere, this stub counts the pair as touching whenever
			// their bounding boxes overlap. Unity instead tests the actual shapes, so two rotated
			// boxes whose bounds overlap but whose faces are apart touch here and not in Unity.
			return true;
		}

		// What self's object is told about other: the contact sits at the middle of the overlapping boxes (none on exit).
		static Collision MakeCollision(Collider self, Collider other, bool exit)
		{
			Bounds bs = self.bounds, bo = other.bounds;
			Vector3 lo = Vector3.Max(bs.min, bo.min), hi = Vector3.Min(bs.max, bo.max);
			Vector3 point = (lo + hi) * 0.5f;
			Vector3 overlap = hi - lo;
			// The normal lies along the axis where the two bounding boxes overlap least, and the
			// point is the middle of that overlap. Unity takes both from the shapes' real
			// geometry, so contact points and normals differ for shapes that are not axis-aligned
			// boxes.
			int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : (overlap.y <= overlap.z ? 1 : 2);
			Vector3 normal = Vector3.zero;
			normal[axis] = bs.center[axis] >= bo.center[axis] ? 1f : -1f;
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.GetPointVelocity(point) : Vector3.zero;
			Vector3 vo = ro != null ? ro.GetPointVelocity(point) : Vector3.zero;
			ContactPoint cp = new ContactPoint { m_Point = point, m_Normal = normal, m_This = self, m_Other = other, m_Separation = -overlap[axis] };
			return new Collision { m_Collider = other, m_RelativeVelocity = vo - vs, m_Contacts = exit ? new ContactPoint[0] : new ContactPoint[] { cp } };
		}

		static void Deliver(Collider c, string message, object arg)
		{
			if (c == null)
			{
				return;
			}
			GameObject go = c.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
			{
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Queryable(Collider c, int layerMask, QueryTriggerInteraction q)
		{
			if (c == null || !c.IsLive || !c.IsSolidShape || (layerMask & (1 << c.gameObject.layer)) == 0)
			{
				return false;
			}
			if (c.isTrigger)
			{
				return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			}
			return true;
		}

		static List<RaycastHit> CastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q, Component ignore)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Rigidbody ignoreBody = ignore as Rigidbody;
			foreach (Collider c in s_Colliders.ToArray())
			{
				if (!Queryable(c, layerMask, q) || (ignore != null && (c == ignore || (ignoreBody != null && c.attachedRigidbody == ignoreBody))))
				{
					continue;
				}
				RaycastHit hit;
				if (c.CastRay(ray, maxDistance, out hit))
				{
					hits.Add(hit);
				}
			}
			return hits;
		}

		static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q, Component ignore)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in CastAll(ray, maxDistance, layerMask, q, ignore))
			{
				if (!found || h.distance < hitInfo.distance)
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		// A raycast that skips one collider, or every collider of one rigidbody.
		internal static bool RaycastIgnoring(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Component ignore)
		{
			return Cast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.Ignore, ignore);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Cast(new Ray(origin, direction), out hit, maxDistance, layerMask, queryTriggerInteraction, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Cast(ray, out hit, maxDistance, layerMask, queryTriggerInteraction, null);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CastAll(ray, maxDistance, layerMask, queryTriggerInteraction, null).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction, null).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 d = end - start;
			return Cast(new Ray(start, d), out hitInfo, d.magnitude, layerMask, queryTriggerInteraction, null);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in s_Colliders.ToArray())
			{
				if (Queryable(c, layerMask, queryTriggerInteraction) && c.bounds.SqrDistance(position) <= radius * radius && c.TouchesSphere(position, radius))
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
		}
	}
}
