// Stand-in for the Unity engine's rendering objects: shaders, materials, textures, renderers, meshes and cameras hold values; nothing is drawn.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;

		public static Shader Find(string name)
		{
			// Unity returns null for a shader name it cannot find; this stub always returns a new
			// Shader with the given name.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size from a PNG's header; false for anything else.
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
					return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;

		// As in Unity, the first read gives this renderer its own copies of the shared materials.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < sharedMaterials.Length; i++)
					{
						if (sharedMaterials[i] != null)
							sharedMaterials[i] = new Material(sharedMaterials[i]);
					}
					instanced = true;
				}
				return (Material[])sharedMaterials.Clone();
			}
			set
			{
				sharedMaterials = (Material[])value.Clone();
				instanced = false;
			}
		}

		public Material material
		{
			get
			{
				Material[] all = materials;
				return all.Length > 0 ? all[0] : null;
			}
			set
			{
				materials = new Material[] { value };
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}

	public class Mesh : Object
	{
		public int subMeshCount = 1;

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			subMeshCount = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
	}

	public class Camera : Behaviour
	{
		public float aspect = (float)Screen.width / Screen.height;

		public static Camera main
		{
			// Unity's Camera.main is the first enabled camera tagged MainCamera; here any camera
			// found in the active scene counts, whatever its tag.
			get { return Object.FindObjectOfType<Camera>(); }
		}
	}
}
