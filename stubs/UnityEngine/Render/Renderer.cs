// Stand-in for the Unity engine: renderers, mesh filter and mesh (they keep their values and draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Owned<Material[]> slots;

		Material[] mats
		{
			get { return Owned<Material[]>.Get(ref slots, this, () => new Material[0], a => (Material[])a.Clone()); }
			set { Owned<Material[]>.Set(ref slots, this, value); }
		}

		public bool enabled { get; set; } = true;
		bool visible = true;

		// Host side: a change is sent to the object's scripts as OnBecameVisible / OnBecameInvisible.
		public bool isVisible
		{
			get { return visible; }
			set
			{
				if (visible == value) return;
				visible = value;
				gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				Material[] m = mats;
				if (m.Length == 0)
				{
					mats = m = new Material[1];
				}
				m[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// As in Unity, reading material(s) gives this renderer its own copies on first read.
		public Material material
		{
			get
			{
				if (mats.Length == 0)
				{
					mats = new Material[1];
				}
				return Own(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[mats.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = Own(i);
				}
				return result;
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			Material[] all = mats;
			Material m = all[i];
			if (m == null || m.owner != this)
			{
				m = m == null ? new Material((Shader)null) : new Material(m);
				m.name = (all[i] == null ? "Default-Material" : all[i].name) + " (Instance)";
				m.owner = this;
				all[i] = m;
			}
			return m;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Owned<List<Vector3>> slots;

		List<Vector3> positions
		{
			get { return Owned<List<Vector3>>.Get(ref slots, this, () => new List<Vector3>(), l => new List<Vector3>(l)); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			List<Vector3> positions = this.positions;
			// The list grows with zero points up to the index, where Unity needs the position
			// count set first and rejects an index beyond it.
			while (positions.Count <= index)
			{
				positions.Add(Vector3.zero);
			}
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}

	public sealed class Mesh : Object
	{
		internal MeshFilter owner;
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// As in Unity, reading mesh gives this filter its own copy on first read.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.owner != this)
				{
					// The copy starts with the default bounds rather than those of the shared
					// mesh, unlike Unity, whose instance keeps the mesh data.
					Mesh copy = new Mesh();
					if (sharedMesh != null)
					{
						copy.name = sharedMesh.name + " Instance";
					}
					copy.owner = this;
					sharedMesh = copy;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
