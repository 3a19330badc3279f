// Stand-in for the Spine runtime (spine-csharp, Esoteric Software): skeletons, slots, skins and attachments by name; no skeleton files are loaded here.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length)
				Array.Resize(ref Items, Math.Max(4, Items.Length * 2));
			Items[Count++] = item;
		}

		public void Clear()
		{
			Array.Clear(Items, 0, Count);
			Count = 0;
		}
	}

	public class Event
	{
		public string Name;
		public int Int;
		public float Float;
		public string String;
	}

	public class AtlasPage
	{
		public string name;
		public object rendererObject;
		public int width, height;
	}

	public abstract class Attachment
	{
		public string Name { get; private set; }

		/// <summary>
		/// A null name is accepted here; spine-csharp throws ArgumentNullException for it.
		/// </summary>
		protected Attachment(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class RegionAttachment : Attachment
	{
		public string Path;
		public RegionAttachment(string name) : base(name) { }
	}

	public class MeshAttachment : Attachment
	{
		public string Path;
		public MeshAttachment(string name) : base(name) { }
	}

	public class BoundingBoxAttachment : Attachment
	{
		public BoundingBoxAttachment(string name) : base(name) { }
	}

	public class PathAttachment : Attachment
	{
		public PathAttachment(string name) : base(name) { }
	}

	public class SlotData
	{
		public string name;
		/// <summary>The attachment the slot shows in the setup pose.</summary>
		public string attachmentName;

		public SlotData(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }
	}

	/// <summary>Attachments by slot and name.</summary>
	public class Skin
	{
		public string name;
		readonly Dictionary<string, Attachment> attachments = new Dictionary<string, Attachment>();

		public Skin(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }

		public void AddAttachment(string slotName, string name, Attachment attachment)
		{
			attachments[slotName + "/" + name] = attachment;
		}

		public Attachment GetAttachment(string slotName, string name)
		{
			Attachment a;
			attachments.TryGetValue(slotName + "/" + name, out a);
			return a;
		}
	}

	public class SkeletonData
	{
		public string name;
		public ExposedList<SlotData> slots = new ExposedList<SlotData>();
		public ExposedList<Skin> skins = new ExposedList<Skin>();
		public Skin defaultSkin;

		public Skin FindSkin(string skinName)
		{
			for (int i = 0; i < skins.Count; i++)
				if (skins.Items[i].name == skinName)
					return skins.Items[i];
			return null;
		}
	}

	public class Slot
	{
		public SlotData data;
		internal Skeleton skeleton;

		public Slot(SlotData data, Skeleton skeleton)
		{
			this.data = data;
			this.skeleton = skeleton;
		}

		public SlotData Data { get { return data; } }
		public Attachment Attachment { get; set; }

		public void SetToSetupPose()
		{
			// Only the attachment is reset here; spine-csharp also restores the slot's colour from
			// its data.
			Attachment = data.attachmentName == null ? null : skeleton.GetAttachment(data.name, data.attachmentName);
		}
	}

	public class Skeleton
	{
		public SkeletonData data;
		public ExposedList<Slot> slots = new ExposedList<Slot>();
		public Skin skin;
		public float r = 1, g = 1, b = 1, a = 1;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
			for (int i = 0; i < data.slots.Count; i++)
				slots.Add(new Slot(data.slots.Items[i], this));
			SetSlotsToSetupPose();
		}

		public SkeletonData Data { get { return data; } }
		public ExposedList<Slot> Slots { get { return slots; } }
		public Skin Skin { get { return skin; } }

		public Slot FindSlot(string slotName)
		{
			for (int i = 0; i < slots.Count; i++)
				if (slots.Items[i].data.name == slotName)
					return slots.Items[i];
			return null;
		}

		/// <summary>Shows the named skin. No skeleton files are loaded here, so a skin the data
		/// lacks is added to it empty.</summary>
		public void SetSkin(string skinName)
		{
			Skin newSkin = data.FindSkin(skinName);
			if (newSkin == null)
			{
				newSkin = new Skin(skinName);
				data.skins.Add(newSkin);
			}
			// The slots keep their current attachments here. For a skin name it cannot find,
			// spine-csharp throws ArgumentException. On a change of skin it swaps in the new
			// skin's attachments for those the old skin had attached, or the setup-pose ones when
			// there was no old skin.
			skin = newSkin;
		}

		public Attachment GetAttachment(string slotName, string attachmentName)
		{
			Attachment a = skin != null ? skin.GetAttachment(slotName, attachmentName) : null;
			if (a == null && data.defaultSkin != null)
				a = data.defaultSkin.GetAttachment(slotName, attachmentName);
			return a;
		}

		public void SetSlotsToSetupPose()
		{
			for (int i = 0; i < slots.Count; i++)
				slots.Items[i].SetToSetupPose();
		}

		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}
	}
}
