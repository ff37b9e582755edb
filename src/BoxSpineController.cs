/*
 * Shows one of three Spine UI skeletons for a box and swaps the image in its "wupin" slot for a
 * sprite loaded by ID. InitSource hides all three skeletons and records boxType: 1, 2 or 3 picks
 * Small, Middle or Max, and 0 shows nothing. For the chosen skeleton it takes the first atlas
 * material, starts an empty custom skin and calls ChangeSkin. ChangeSkin plays an animation on
 * track 1 and passes the sprite to Apply. Apply clones the default attachment onto the sprite,
 * repacks the default and custom skins into one runtime texture and makes the graphic draw that
 * texture. boxType, Sprite_t1, sourceMaterial and customSkin are shared state, so InitSource must
 * run before ChangeSkin or Apply.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Spine.Unity.Modules.AttachmentTools;


public class BoxSpineController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so it is still null for any caller that runs before this
    /// component's first frame.
    /// </summary>
    public static BoxSpineController _instance;
    public SkeletonGraphic SkeletonGraphic_Small;
    public SkeletonGraphic SkeletonGraphic_Middle;
    public SkeletonGraphic SkeletonGraphic_Max;
    /// <summary>
    /// The sprite placed in the slot. ChangeSkin keeps the last loaded sprite when it finds no DF
    /// data for an ID.
    /// </summary>
    Sprite Sprite_t1;
    /// <summary>
    /// The active skeleton's first atlas material. It is the source material for remapped clones
    /// and the property source when repacking.
    /// </summary>
    Material sourceMaterial;
    /// <summary>
    /// Holds the custom attachments. InitSource replaces it with a new empty skin for each box, and
    /// Apply creates one if it is still null.
    /// </summary>
    Skin customSkin;

    [Header("Do not assign")]
    Texture2D runtimeAtlas;
    Material runtimeMaterial;

    /// <summary>
    /// Selects the skeleton: 1 Small, 2 Middle, 3 Max, 0 none. With any other value, ChangeSkin and
    /// Apply change nothing.
    /// </summary>
    int boxType = 1;

    void Start()
    {
        _instance = this;
        Resources.UnloadUnusedAssets();
    }

    public void DisableBoxSpine()
    {
        // Unloads assets that nothing references any more, then hides each skeleton.
        Resources.UnloadUnusedAssets();
        // Each graphic is optional and a null one is skipped. Clearing track 1 removes the "dakai"
        // or "dianji" animation that ChangeSkin set there.
        if (SkeletonGraphic_Small != null)
        {
            SkeletonGraphic_Small.gameObject.SetActive(false);
            SkeletonGraphic_Small.AnimationState.ClearTrack(1);
        }

        if (SkeletonGraphic_Middle != null)
        {
            SkeletonGraphic_Middle.gameObject.SetActive(false);
            SkeletonGraphic_Middle.AnimationState.ClearTrack(1);
        }

        if (SkeletonGraphic_Max != null)
        {
            SkeletonGraphic_Max.gameObject.SetActive(false);
            SkeletonGraphic_Max.AnimationState.ClearTrack(1);
        }
    }

    /// <summary>
    /// With the defaults 0/0, every skeleton stays hidden and the method returns before ChangeSkin.
    /// DisableBoxSpine runs first, so only the chosen skeleton is active afterwards.
    /// </summary>
    public void InitSource(int boxType_t = 0 ,int sourceID = 0)
    {
        DisableBoxSpine();
        // The sprite is loaded here every time, while ChangeSkin reloads it only when the ID has
        // DF data.
        Sprite_t1 = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + sourceID);
        boxType = boxType_t;
        switch (boxType)
        {
            case 0:
                // Type 0 leaves everything hidden and plays no animation.
                return;
            case 1:
                SkeletonGraphic_Small.gameObject.SetActive(true);
                // Only the first material of the first atlas asset is used. Apply's clones and
                // repack depend on it.
                sourceMaterial = SkeletonGraphic_Small.SkeletonDataAsset.atlasAssets[0].materials[0];
                customSkin = null;
                // A new skin for each call, so attachments from a previous box do not carry into
                // the repack.
                customSkin = new Skin("custom skin");
                break;
            case 2:
                SkeletonGraphic_Middle.gameObject.SetActive(true);
                sourceMaterial = SkeletonGraphic_Middle.SkeletonDataAsset.atlasAssets[0].materials[0];
                customSkin = null;
                customSkin = new Skin("custom skin");
                break;
            case 3:
                SkeletonGraphic_Max.gameObject.SetActive(true);
                sourceMaterial = SkeletonGraphic_Max.SkeletonDataAsset.atlasAssets[0].materials[0];
                customSkin = null;
                customSkin = new Skin("custom skin");
                break;
        }

        // true plays "dakai" with no sound. A boxType outside 0–3 also reaches this call, but no
        // case in ChangeSkin matches it.
        ChangeSkin(sourceID, true);
    }

    void Update()
    {

    }


    /// <summary>
    /// With bFirst false it plays "dianji" and the box sound instead of "dakai". The sprite is
    /// reloaded only when ReadDFData has an entry for the ID; otherwise the previously loaded
    /// Sprite_t1 is applied again.
    /// </summary>
    public void ChangeSkin(int sourceID = 0, bool bFirst = false)
    {
        
        // ReadDFData._instance must already exist. The result only decides whether the sprite is
        // reloaded.
        DataStruct.DFDataStruct mData1 = ReadDFData._instance.GetData(sourceID);
        if (mData1 != null)
        {
            Sprite_t1 = Resources.Load<Sprite>("TreasureBox_UI/Missile/" + sourceID);
        }

        switch (boxType)
        {
            case 0:
                return;
            case 1:
                if (bFirst)
                {
                    // Uses track 1 with no looping, the same track DisableBoxSpine clears.
                    SkeletonGraphic_Small.AnimationState.SetAnimation(1, "dakai", false);
                }
                else
                {
                    SkeletonGraphic_Small.AnimationState.SetAnimation(1, "dianji", false);
                    //播放音效
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBOXADDCARD,2,false);
                }
                // Apply chooses the skeleton from boxType itself and finds "wupin" by name.
                Apply(SkeletonGraphic_Small.Skeleton.FindSlot("wupin"), Sprite_t1);
                break;
            case 2:
                if (bFirst)
                {
                    SkeletonGraphic_Middle.AnimationState.SetAnimation(1, "dakai", false);
                }
                else
                {
                    SkeletonGraphic_Middle.AnimationState.SetAnimation(1, "dianji", false);
                    //播放音效
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBOXADDCARD,2,false);
                }
                Apply(SkeletonGraphic_Middle.Skeleton.FindSlot("wupin"), Sprite_t1);
                break;
            case 3:
                if (bFirst)
                {
                    SkeletonGraphic_Max.AnimationState.SetAnimation(1, "dakai", false);
                }
                else
                {
                    SkeletonGraphic_Max.AnimationState.SetAnimation(1, "dianji", false);
                    //播放音效
                    EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBOXADDCARD,2,false);
                }
                Apply(SkeletonGraphic_Max.Skeleton.FindSlot("wupin"), Sprite_t1);
                break;
        }
    }

    /// <summary>
    /// Replaces the slot's region attachment with one that shows the whole texture at the old
    /// attachment's size, offset, position, rotation and scale. Returns null and changes nothing
    /// when the slot is null, the slot holds no RegionAttachment, or the texture is null. Each call
    /// creates a new material and returns it.
    /// </summary>
    public Material CreateRegionAttachmentByTexture(Slot slot, UnityEngine.Texture2D texture)
    {
        if (slot == null)
        {
            return null;
        }

        RegionAttachment oldAttachment = slot.Attachment as RegionAttachment;
        if (oldAttachment == null || texture == null)
        {
            return null;
        }

        RegionAttachment new_regionAttachment = new RegionAttachment(oldAttachment.Name);
        new_regionAttachment.RendererObject = CreateRegion(texture);
        new_regionAttachment.Width = oldAttachment.Width;
        new_regionAttachment.Height = oldAttachment.Height;
        new_regionAttachment.offset = oldAttachment.offset;
        new_regionAttachment.Path = oldAttachment.Path;
        new_regionAttachment.regionHeight = oldAttachment.regionHeight;
        new_regionAttachment.regionOriginalHeight = oldAttachment.regionOriginalHeight;
        new_regionAttachment.RegionOriginalWidth = oldAttachment.RegionOriginalWidth;
        new_regionAttachment.RegionWidth = oldAttachment.RegionWidth;
        new_regionAttachment.X = oldAttachment.X;
        new_regionAttachment.y = oldAttachment.Y;
        new_regionAttachment.Rotation = oldAttachment.Rotation;
        new_regionAttachment.ScaleX = oldAttachment.ScaleX;
        new_regionAttachment.ScaleY = oldAttachment.ScaleY;
        // u=0,v=1 to u2=1,v2=0 spans the full texture, matching the single full-size region that
        // CreateRegion builds.
        new_regionAttachment.SetUVs(0, 1, 1, 0, false);

        // The renderer reaches this material through the region's page, which is why it is
        // assigned to page.rendererObject below.
        Material mtl = new Material(Shader.Find("Spine/Skeleton"));
        mtl.mainTexture = texture;

        (new_regionAttachment.RendererObject as AtlasRegion).page.rendererObject = mtl;
        // Only this slot's current attachment changes; skins and other slots stay as they were.
        slot.Attachment = new_regionAttachment;
        return mtl;
    }


    /// <summary>
    /// Clones the slot's current attachment onto Sprite_t1 with sourceMaterial and stores the clone
    /// in customSkin under both the old name and "wupin". Sets customSkin only on the Small
    /// skeleton. customSkin must be non-null, so InitSource must have run with a type from 1 to 3.
    /// </summary>
    public void CreateRegionAttachmentByTexture2(Slot slot, UnityEngine.Texture2D texture)
    {
        int slotIndex = slot.Data.Index;
        Attachment oldAttachment = slot.Attachment;

        var newAttachment = oldAttachment.GetRemappedClone(Sprite_t1, sourceMaterial);
        customSkin.SetAttachment(slotIndex, oldAttachment.Name, newAttachment);

        SkeletonGraphic_Small.Skeleton.SetAttachment("wupin", oldAttachment.Name);
        
        // The entry is removed first because Dictionary.Add throws when the key already exists.
        customSkin.Attachments.Remove(new Skin.AttachmentKeyTuple(slot.Data.Index, "wupin"));
        customSkin.Attachments.Add(new Skin.AttachmentKeyTuple(slot.Data.Index, "wupin"), newAttachment);
        SkeletonGraphic_Small.Skeleton.SetSkin(customSkin);
    }

    /// <summary>
    /// Mesh version of the region method. It returns null under the same three conditions, copies
    /// the old mesh's geometry and maps it onto the whole texture.
    /// </summary>
    public Material CreateMeshAttachmentByTexture(Slot slot, UnityEngine.Texture2D texture)
    {
        if (slot == null)
        {
            return null;
        }

        MeshAttachment oldAttachment = slot.Attachment as MeshAttachment;
        if (oldAttachment == null || texture == null)
        {
            return null;
        }

        MeshAttachment new_regionAttachment = new MeshAttachment(oldAttachment.Name);
        new_regionAttachment.RendererObject = CreateRegion(texture);
        new_regionAttachment.Path = oldAttachment.Path;
        new_regionAttachment.Bones = oldAttachment.Bones;
        new_regionAttachment.Edges = oldAttachment.Edges;
        new_regionAttachment.Triangles = oldAttachment.triangles;
        new_regionAttachment.Vertices = oldAttachment.Vertices;
        new_regionAttachment.WorldVerticesLength = oldAttachment.WorldVerticesLength;
        new_regionAttachment.HullLength = oldAttachment.HullLength;
        // The region span 0,1 to 1,0 covers the full texture. UpdateUVs derives the final UVs from
        // the copied RegionUVs within that span, so it must run after both are set.
        new_regionAttachment.RegionRotate = false;
        new_regionAttachment.RegionU = 0;
        new_regionAttachment.RegionV = 1;
        new_regionAttachment.RegionU2 = 1;
        new_regionAttachment.RegionV2 = 0;
        new_regionAttachment.RegionUVs = oldAttachment.RegionUVs;
        new_regionAttachment.UpdateUVs();

        // Uses "Sprites/Default", where the region version uses "Spine/Skeleton".
        Material mtl = new Material(Shader.Find("Sprites/Default"));
        mtl.mainTexture = texture;

        (new_regionAttachment.RendererObject as AtlasRegion).page.rendererObject = mtl;
        slot.Attachment = new_regionAttachment;
        return mtl;
    }

    /// <summary>
    /// Treats the whole texture as one unrotated region on its own page of the same size: a 256×128
    /// texture gives a 256×128 region and page. The page's rendererObject is left for the caller to
    /// fill.
    /// </summary>
    AtlasRegion CreateRegion(UnityEngine.Texture2D texture)
    {
        AtlasRegion newRegion = new AtlasRegion();
        newRegion.width = texture.width;
        newRegion.height = texture.height;
        newRegion.originalWidth = texture.width;
        newRegion.originalHeight = texture.height;
        newRegion.rotate = false;
        newRegion.page = new AtlasPage();
        newRegion.page.name = texture.name;
        newRegion.page.width = texture.width;
        newRegion.page.height = texture.height;
        newRegion.page.uWrap = TextureWrap.ClampToEdge;
        newRegion.page.vWrap = TextureWrap.ClampToEdge;
        return newRegion;
    }

    /// <summary>
    /// Starts from the "default" skin's "wupin" attachment, so each call begins from the original
    /// image rather than an earlier clone. Needs a skin named "default" with a "wupin" attachment,
    /// and sourceMaterial from InitSource.
    /// </summary>
    void Apply(Slot slot, Sprite Sprite_t)
    {
        // Small is only a starting value; each boxType either replaces it or returns.
        Skeleton currentSkeleton = SkeletonGraphic_Small.Skeleton;
        switch (boxType)
        {
            case 0:
                return;
            case 1:
                currentSkeleton = SkeletonGraphic_Small.Skeleton;
                break;
            case 2:
                currentSkeleton = SkeletonGraphic_Middle.Skeleton;
                break;
            case 3:
                currentSkeleton = SkeletonGraphic_Max.Skeleton;
                break;
            default: return;
        }


        // customSkin is reused, so attachments added earlier for this box stay in the repack.
        customSkin = customSkin ?? new Skin("custom skin");
        Skin defaultSkin = currentSkeleton.Data.FindSkin("default");
        int slotIndex = currentSkeleton.FindSlotIndex("wupin");
        var oldAttachment = defaultSkin.GetAttachment(slotIndex, "wupin");
        var newAttachment = oldAttachment.GetRemappedClone(Sprite_t, sourceMaterial);
        customSkin.SetAttachment(slotIndex, "wupin", newAttachment);
        Skin repackedSkin = new Skin("repacked skin");
        // The custom skin is appended after the default skin, so its "wupin" entry replaces the
        // default one under the same key.
        repackedSkin.Append(currentSkeleton.Data.DefaultSkin);
        repackedSkin.Append(customSkin);
        // Packs every attachment of the combined skin into one texture of at most 1024 pixels per
        // side, with 2 pixels of padding. The outputs overwrite runtimeMaterial and runtimeAtlas.
        repackedSkin = repackedSkin.GetRepackedSkin("repacked skin", sourceMaterial, out runtimeMaterial,
            out runtimeAtlas, 1024, 2);
        currentSkeleton.SetSkin(repackedSkin);
        // Resets bones and slots so the new skin's attachments show straight away.
        currentSkeleton.SetToSetupPose();


        switch (boxType)
        {
            case 0:
                return;
            case 1:
                // Update(0f) refreshes the graphic without advancing animations. OverrideTexture
                // then makes it draw the repacked atlas instead of the asset's own texture.
                SkeletonGraphic_Small.Update(0f);
                SkeletonGraphic_Small.OverrideTexture = runtimeAtlas;
                break;
            case 2:
                SkeletonGraphic_Middle.Update(0f);
                SkeletonGraphic_Middle.OverrideTexture = runtimeAtlas;
                break;
            case 3:
                SkeletonGraphic_Max.Update(0f);
                SkeletonGraphic_Max.OverrideTexture = runtimeAtlas;
                break;
            default: return;
        }
    }

    /// <summary>
    /// The same unload DisableBoxSpine starts with, but nothing is hidden.
    /// </summary>
    public void ClearResource()
    {
        Resources.UnloadUnusedAssets();
    }

}
