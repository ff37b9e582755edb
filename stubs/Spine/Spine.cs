// Stand-in for the Spine runtime (spine-csharp: Skeleton, Skin, Slot, attachments, atlas regions,
// AnimationState) and spine-unity (SkeletonGraphic, SkeletonDataAsset, AtlasAsset, the AttachmentTools
// skin/attachment extensions), as BoxSpineController uses them for the box-opening animation.
// Plain values: skins and attachments are kept, animations are only recorded, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public enum TextureWrap { ClampToEdge }

    public class AtlasPage
    {
        public string name;
        public int width;
        public int height;
        public TextureWrap uWrap;
        public TextureWrap vWrap;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width;
        public int height;
        public int originalWidth;
        public int originalHeight;
        public bool rotate;
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }

        public float X { get; set; }
        public float y;
        public float Y { get { return y; } set { y = value; } }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Width { get; set; }
        public float Height { get; set; }
        public string Path { get; set; }
        public object RendererObject { get; set; }
        public float RegionWidth { get; set; }
        public float regionHeight;
        public float RegionOriginalWidth { get; set; }
        public float regionOriginalHeight;
        public float[] offset = new float[8];

        internal readonly float[] m_UVs = new float[8];

        // The texture corners (u, v) to (u2, v2), a quarter turn if rotate.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            if (rotate)
            {
                m_UVs[0] = u; m_UVs[1] = v2; m_UVs[2] = u; m_UVs[3] = v;
                m_UVs[4] = u2; m_UVs[5] = v; m_UVs[6] = u2; m_UVs[7] = v2;
            }
            else
            {
                m_UVs[0] = u; m_UVs[1] = v2; m_UVs[2] = u2; m_UVs[3] = v2;
                m_UVs[4] = u2; m_UVs[5] = v; m_UVs[6] = u; m_UVs[7] = v;
            }
        }
    }

    public class MeshAttachment : Attachment
    {
        public MeshAttachment(string name) : base(name) { }

        public object RendererObject { get; set; }
        public string Path { get; set; }
        public int[] Bones { get; set; }
        public float[] Vertices { get; set; }
        public int WorldVerticesLength { get; set; }
        public int[] Edges { get; set; }
        public int[] triangles;
        public int[] Triangles { get { return triangles; } set { triangles = value; } }
        public int HullLength { get; set; }
        public bool RegionRotate { get; set; }
        public float RegionU { get; set; }
        public float RegionV { get; set; }
        public float RegionU2 { get; set; }
        public float RegionV2 { get; set; }
        public float[] RegionUVs { get; set; }

        internal float[] m_UVs;

        // Maps RegionUVs (0..1 within the region) into the region's place on its page.
        public void UpdateUVs()
        {
            float[] regionUVs = RegionUVs ?? new float[0];
            m_UVs = new float[regionUVs.Length];
            float w = RegionU2 - RegionU, h = RegionV2 - RegionV;
            for (int i = 0; i + 1 < regionUVs.Length; i += 2)
            {
                if (RegionRotate)
                {
                    m_UVs[i] = RegionU + regionUVs[i + 1] * w;
                    m_UVs[i + 1] = RegionV + h - regionUVs[i] * h;
                }
                else
                {
                    m_UVs[i] = RegionU + regionUVs[i] * w;
                    m_UVs[i + 1] = RegionV + regionUVs[i + 1] * h;
                }
            }
        }
    }

    public class Skin
    {
        public struct AttachmentKeyTuple : IEquatable<AttachmentKeyTuple>
        {
            public readonly int slotIndex;
            public readonly string name;

            public AttachmentKeyTuple(int slotIndex, string name)
            {
                this.slotIndex = slotIndex;
                this.name = name;
            }

            public bool Equals(AttachmentKeyTuple other) { return slotIndex == other.slotIndex && string.Equals(name, other.name); }
            public override bool Equals(object obj) { return obj is AttachmentKeyTuple && Equals((AttachmentKeyTuple)obj); }
            public override int GetHashCode() { return HashCode.Combine(slotIndex, name); }
        }

        private readonly Dictionary<AttachmentKeyTuple, Attachment> m_Attachments = new Dictionary<AttachmentKeyTuple, Attachment>();

        public Skin(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }

        public Dictionary<AttachmentKeyTuple, Attachment> Attachments { get { return m_Attachments; } }

        // The attachment of that name for the slot, or null.
        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            m_Attachments.TryGetValue(new AttachmentKeyTuple(slotIndex, name), out attachment);
            return attachment;
        }
    }

    // The setup data of one slot: its index, name and the attachment it shows in the setup pose.
    public class SlotData
    {
        public SlotData(int index, string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Index = index;
            Name = name;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public string AttachmentName { get; set; }
    }

    public class Slot
    {
        internal Slot(SlotData data) { Data = data; }

        public SlotData Data { get; private set; }
        public Attachment Attachment { get; set; }
    }

    // A skeleton's setup data: its slots (index = position in Slots) and skins.
    public class SkeletonData
    {
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<Skin> Skins { get; } = new List<Skin>();
        public Skin DefaultSkin { get; set; }

        /// <summary>
        /// A null name returns null here, whereas spine-csharp throws ArgumentNullException.
        /// </summary>
        public Skin FindSkin(string skinName)
        {
            foreach (Skin skin in Skins)
                if (skin.Name == skinName) return skin;
            if (DefaultSkin != null && DefaultSkin.Name == skinName) return DefaultSkin;
            return null;
        }
    }

    public class Skeleton
    {
        private readonly List<Slot> m_Slots = new List<Slot>();

        internal Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            foreach (SlotData slotData in data.Slots)
                m_Slots.Add(new Slot(slotData));
            SetToSetupPose();
        }

        public SkeletonData Data { get; private set; }
        public Skin Skin { get; private set; }

        public Slot FindSlot(string slotName)
        {
            foreach (Slot slot in m_Slots)
                if (slot.Data.Name == slotName) return slot;
            return null;
        }

        public int FindSlotIndex(string slotName)
        {
            for (int i = 0; i < m_Slots.Count; i++)
                if (m_Slots[i].Data.Name == slotName) return i;
            return -1;
        }

        // From the skeleton's skin, else the default skin; null if neither has it.
        private Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            Attachment attachment = Skin != null ? Skin.GetAttachment(slotIndex, attachmentName) : null;
            if (attachment == null && Data.DefaultSkin != null) attachment = Data.DefaultSkin.GetAttachment(slotIndex, attachmentName);
            return attachment;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            int index = FindSlotIndex(slotName);
            if (index < 0) throw new ArgumentException("Slot not found: " + slotName, "slotName");
            Attachment attachment = null;
            if (attachmentName != null)
            {
                attachment = GetAttachment(index, attachmentName);
                if (attachment == null) throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot: " + slotName);
            }
            m_Slots[index].Attachment = attachment;
        }

        // Uses the skin; slots showing their setup attachment take the new skin's one of that name.
        public void SetSkin(Skin newSkin)
        {
            // This stub always maps setup attachment names into the new skin. spine-csharp does
            // that only when no skin was set before. Otherwise it swaps in the new skin's
            // attachments for those the old skin had attached.
            if (newSkin != null)
            {
                for (int i = 0; i < m_Slots.Count; i++)
                {
                    string name = m_Slots[i].Data.AttachmentName;
                    if (name == null) continue;
                    Attachment attachment = newSkin.GetAttachment(i, name);
                    if (attachment != null) m_Slots[i].Attachment = attachment;
                }
            }
            Skin = newSkin;
        }

        // Every slot shows its setup attachment again.
        public void SetToSetupPose()
        {
            for (int i = 0; i < m_Slots.Count; i++)
            {
                string name = m_Slots[i].Data.AttachmentName;
                m_Slots[i].Attachment = name == null ? null : GetAttachment(i, name);
            }
        }
    }

    // Which animation each track plays; nothing is animated.
    public class AnimationState
    {
        private readonly Dictionary<int, string> m_Tracks = new Dictionary<int, string>();

        internal AnimationState() { }

        /// <summary>
        /// Returns nothing and accepts any name here. spine-csharp returns the TrackEntry and
        /// throws when the skeleton data has no animation of that name.
        /// </summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            m_Tracks[trackIndex] = animationName;
        }

        public void ClearTrack(int trackIndex)
        {
            m_Tracks.Remove(trackIndex);
        }
    }
}

namespace Spine.Unity
{
    public class AtlasAsset : UnityEngine.Object
    {
        public Material[] materials = new Material[0];
    }

    // The start builds the skeleton data in code (the exported Spine files are missing).
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public AtlasAsset[] atlasAssets = new AtlasAsset[0];
        public SkeletonData skeletonData;
    }

    public class SkeletonGraphic : Behaviour
    {
        [SerializeField] private SkeletonDataAsset m_SkeletonDataAsset;
        [SerializeField] private Texture m_OverrideTexture;
        [NonSerialized] private Skeleton m_Skeleton;
        [NonSerialized] private AnimationState m_AnimationState;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return m_SkeletonDataAsset; }
            set
            {
                m_SkeletonDataAsset = value;
                m_Skeleton = null;
                m_AnimationState = null;
            }
        }

        // Built from SkeletonDataAsset on first use.
        public Skeleton Skeleton
        {
            get
            {
                if (m_Skeleton == null && m_SkeletonDataAsset != null && m_SkeletonDataAsset.skeletonData != null)
                    m_Skeleton = new Skeleton(m_SkeletonDataAsset.skeletonData);
                return m_Skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                if (m_AnimationState == null) m_AnimationState = new AnimationState();
                return m_AnimationState;
            }
        }

        public Texture OverrideTexture
        {
            get { return m_OverrideTexture; }
            set { m_OverrideTexture = value; }
        }

        // Applies the animation state to the skeleton; with no animation data there is nothing to apply.
        public void Update(float deltaTime)
        {
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinExtensions
    {
        public static void SetAttachment(this Skin skin, int slotIndex, string keyName, Attachment attachment)
        {
            skin.Attachments[new Skin.AttachmentKeyTuple(slotIndex, keyName)] = attachment;
        }

        // Adds (over same-named ones) every attachment of source.
        public static void Append(this Skin destination, Skin source)
        {
            if (source == null) return;
            foreach (KeyValuePair<Skin.AttachmentKeyTuple, Attachment> e in source.Attachments)
                destination.Attachments[e.Key] = e.Value;
        }

        // A skin with the same attachments, said to be packed onto one new texture (outputTexture)
        // drawn with a copy of materialPropertySource (outputMaterial).
        public static Skin GetRepackedSkin(this Skin o, string newName, Material materialPropertySource,
            out Material outputMaterial, out Texture2D outputTexture, int maxAtlasSize = 1024, int padding = 2)
        {
            // Nothing is packed here: the skin keeps the source's own attachment objects, and the
            // texture is a blank maxAtlasSize square. spine-unity instead copies the attachments'
            // images into the new texture and gives the skin remapped copies.
            Skin skin = new Skin(newName);
            skin.Append(o);
            outputTexture = new Texture2D(maxAtlasSize, maxAtlasSize);
            outputTexture.name = newName;
            outputMaterial = materialPropertySource != null ? new Material(materialPropertySource) : new Material();
            outputMaterial.name = newName;
            outputMaterial.mainTexture = outputTexture;
            return skin;
        }
    }

    public static class AttachmentExtensions
    {
        // A copy of the attachment showing `sprite` (its region's page is named after the sprite
        // and drawn with a copy of sourceMaterial).
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial)
        {
            // The region is left at zero size and no UVs are set on the copy, whereas spine-unity
            // takes the region from the sprite's texture rect and fits the copy to it.
            AtlasRegion region = new AtlasRegion();
            region.page = new AtlasPage();
            region.page.name = sprite != null ? sprite.name : null;
            Material material = sourceMaterial != null ? new Material(sourceMaterial) : new Material();
            region.page.rendererObject = material;

            RegionAttachment r = o as RegionAttachment;
            if (r != null)
            {
                RegionAttachment c = new RegionAttachment(r.Name);
                c.X = r.X; c.Y = r.Y; c.Rotation = r.Rotation; c.ScaleX = r.ScaleX; c.ScaleY = r.ScaleY;
                c.Width = r.Width; c.Height = r.Height; c.Path = r.Path;
                c.RegionWidth = r.RegionWidth; c.regionHeight = r.regionHeight;
                c.RegionOriginalWidth = r.RegionOriginalWidth; c.regionOriginalHeight = r.regionOriginalHeight;
                c.offset = (float[])r.offset.Clone();
                c.RendererObject = region;
                return c;
            }
            MeshAttachment m = o as MeshAttachment;
            if (m != null)
            {
                MeshAttachment c = new MeshAttachment(m.Name);
                c.Path = m.Path; c.Bones = m.Bones; c.Vertices = m.Vertices; c.WorldVerticesLength = m.WorldVerticesLength;
                c.Edges = m.Edges; c.Triangles = m.Triangles; c.HullLength = m.HullLength; c.RegionUVs = m.RegionUVs;
                c.RendererObject = region;
                return c;
            }
            throw new NotSupportedException("Cannot remap attachment " + o.Name);
        }
    }
}
