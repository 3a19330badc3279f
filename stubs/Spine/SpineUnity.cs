// Stand-in for the Spine runtime for Unity (spine-unity, Esoteric Software): the components holding a skeleton.
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>A skeleton's data as an asset; no skeleton file is read, so it starts with no slots.</summary>
	public class SkeletonDataAsset : ScriptableObject
	{
		SkeletonData skeletonData;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (skeletonData == null)
				skeletonData = new SkeletonData { name = name };
			return skeletonData;
		}
	}

	// As in spine-unity, the skeleton draws through the object's MeshRenderer, with its atlas's material (here blank).
	[RequireComponent(typeof(MeshRenderer))]
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		public Skeleton skeleton;

		public Skeleton Skeleton
		{
			get
			{
				Initialize(false);
				return skeleton;
			}
		}

		public virtual void Awake()
		{
			Initialize(false);
		}

		public virtual void Initialize(bool overwrite)
		{
			if (skeleton != null && !overwrite)
				return;
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
			skeleton = new Skeleton(data);
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer.sharedMaterial == null)
				meshRenderer.sharedMaterial = new Material((Shader)null);
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
				skeleton.SetSkin(initialSkinName);
		}
	}

	/// <summary>A skeleton posed by the object's Animator.</summary>
	public class SkeletonAnimator : SkeletonRenderer
	{
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Skeleton skeleton, Color color)
		{
			skeleton.r = color.r;
			skeleton.g = color.g;
			skeleton.b = color.b;
			skeleton.a = color.a;
		}

		public static Color GetColor(this Skeleton skeleton)
		{
			return new Color(skeleton.r, skeleton.g, skeleton.b, skeleton.a);
		}
	}

	public static class SpineAttachment
	{
		/// <summary>The attachment at "skin/slot/attachment" in the asset's skeleton data; null if it has none.</summary>
		public static Attachment GetAttachment(string attachmentPath, SkeletonDataAsset skeletonDataAsset)
		{
			if (skeletonDataAsset == null || string.IsNullOrEmpty(attachmentPath))
				return null;
			string[] parts = attachmentPath.Split('/');
			if (parts.Length != 3)
				return null;
			Skin skin = skeletonDataAsset.GetSkeletonData(true).FindSkin(parts[0]);
			return skin != null ? skin.GetAttachment(parts[1], parts[2]) : null;
		}
	}
}

namespace Spine.Unity.MeshGeneration
{
	public class MeshAndMaterials
	{
		public Mesh mesh;
		public Material[] materials;

		public MeshAndMaterials(Mesh mesh, Material[] materials)
		{
			this.mesh = mesh;
			this.materials = materials;
		}
	}

	public struct SubmeshInstruction
	{
		public Skeleton skeleton;
		public int startSlot;
		public int endSlot;
		public Material material;
	}

	public class SubmeshedMeshInstruction
	{
		public ExposedList<SubmeshInstruction> submeshInstructions = new ExposedList<SubmeshInstruction>();
		public ExposedList<Attachment> attachmentList = new ExposedList<Attachment>();
		public int vertexCount;
	}
}
