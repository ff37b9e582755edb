// MainScene's world: the managers, the planet, the launchers, the ships' parent and the iTween paths.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class World
{
    public const int PlanetLayer = 10, AlienLayer = 9;

    public static GameObject Build()
    {
        GameObject world = Obj("World", null);
        Transform w = world.transform;
        // Managers whose Start loads saves or tables come first: the others read them in their Start.
        GameObject managers = Obj("GameManager", w,
            typeof(EffectSoundManager), typeof(BackGroundMusic), typeof(AudioSource),
            typeof(ReadChestManage), typeof(OverlordDataManage), typeof(GalaxyMapManage), typeof(EventDataManage),
            typeof(ReadSkillManage), typeof(LoadPassedPlanetRecord), typeof(PlanetMaterialConfig));
        EffectSounds(managers.GetComponent<EffectSoundManager>());
        PlanetSkins(managers.GetComponent<PlanetMaterialConfig>());

        GameObject launchers = Obj("UnlockDFManager", w, typeof(UnlockDFManager));
        for (int i = 0; i < 3; i++) Obj("LaunchPoint_" + i, launchers.transform).transform.position = new Vector3(-6 + 6 * i, -14, -8);
        GameObject node = Obj("PF_Rocket_Node", w, typeof(DF_28Controller));
        for (int i = 0; i < 2; i++) Obj("RocketPoint_" + i, node.transform).transform.position = new Vector3(-3 + 6 * i, -14, -10);
        Obj("DF_28Parent", w);
        Obj("AirShip_Parent", w, typeof(AirShipController), typeof(AirShipGroupConfig));

        GameObject planet = Planet(w);
        planet.name = "当前星球对象";
        GameObject deco = Obj("DecorativePlanetController", w, typeof(DecorativePlanetController));
        for (int i = 0; i < 4; i++) Obj("Point_" + i, deco.transform).transform.position = new Vector3(-20 + 13 * i, 25, 20);
        Obj("DecorativePlanetParent", w);
        Paths(w);
        return world;
    }

    /// <summary>The planet root ("当前星球对象") with its "星球": PlanetView, skin, aliens' spawn.</summary>
    public static GameObject Planet(Transform parent)
    {
        GameObject root = Obj("Planet", parent);
        GameObject star = Obj("星球", root.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider),
            typeof(PlanetView), typeof(ChangePlanet), typeof(SphereRandomSurfacePostion));
        star.tag = "Plant";
        star.layer = PlanetLayer;
        star.GetComponent<SphereCollider>().radius = 5;
        Obj("AIParent", star.transform);
        Obj("AISpawn", star.transform);
        return root;
    }

    private static void EffectSounds(EffectSoundManager m)
    {
        m.effectAudioStuct = new List<EffectAudioStuct>();
        foreach (EffectSoundType t in System.Enum.GetValues(typeof(EffectSoundType)))
            m.effectAudioStuct.Add(new EffectAudioStuct { ClipType = t, audioClip = Resources.Load<AudioClip>("Sound/" + t) });
    }

    /// <summary>Planet skins "1".."32": blank meshes and materials (missing art).</summary>
    private static void PlanetSkins(PlanetMaterialConfig config)
    {
        config.PlanetConfig = new List<PlanetConfigStruct.PlanetConfig>();
        for (int i = 1; i <= 32; i++)
            config.PlanetConfig.Add(new PlanetConfigStruct.PlanetConfig
            {
                PlanetID = i.ToString(), MoveAreaRadius = 5,
                PlanetMesh = Resources.Load<Mesh>("Planet/" + i), Materials = new List<Material> { Resources.Load<Material>("Planet/" + i) }
            });
    }

    public static void RegisterPrefabs()
    {
    }

    private static void Path(Transform parent, string name, params Vector3[] nodes)
    {
        iTweenPath p = Obj(name, parent, typeof(iTweenPath)).GetComponent<iTweenPath>();
        p.pathName = name;
        p.nodes = new List<Vector3>(nodes);
    }

    /// <summary>The iTween paths that the scripts name, laid out around the planet at the origin.</summary>
    private static void Paths(Transform w)
    {
        Transform paths = Obj("Paths", w).transform;
        for (int i = 0; i < 4; i++)
            Path(paths, "PlanetIn_" + i, new Vector3(-40 + 10 * i, 40, 30), new Vector3(-10 + 5 * i, 15, 10), Vector3.zero);
        Path(paths, "PlanetIn", new Vector3(0, 40, 30), new Vector3(0, 15, 10), Vector3.zero);
        for (int i = 0; i < 4; i++)
            Path(paths, "PlanetOut_" + i, Vector3.zero, new Vector3(10 - 5 * i, -15, 10), new Vector3(40 - 10 * i, -40, 30));
        Path(paths, "PlanetOut", Vector3.zero, new Vector3(0, -15, 10), new Vector3(0, -40, 30));
        for (int i = 1; i <= 4; i++)
        {
            Path(paths, "PlanetIn_Decorate_" + i, new Vector3(-20 + 13 * (i - 1), 25, 20), new Vector3(-15 + 10 * (i - 1), 12, 25));
            Path(paths, "PlanetOut_Decorate_" + i, new Vector3(-15 + 10 * (i - 1), 12, 25), new Vector3(-30 + 20 * (i - 1), -30, 25));
        }
        for (int i = 0; i < 6; i++)
        {
            float y = -6 + 3 * i;
            Path(paths, "AS_Path_Near_" + i, new Vector3(-25, y, -8), new Vector3(0, y + 2, -8), new Vector3(25, y, -8));
            Path(paths, "AS_Path_Middle_" + i, new Vector3(-25, y, -2), new Vector3(0, y + 2, -7), new Vector3(25, y, -2));
            Path(paths, "AS_Path_Distant_" + i, new Vector3(-25, y, 8), new Vector3(0, y + 2, -7), new Vector3(25, y, 8));
            Path(paths, "AS_Path_Boss_" + i, new Vector3(-25, y, -6), new Vector3(-6, y, -9), new Vector3(6, y, -9), new Vector3(25, y, -6));
        }
        Path(paths, "Path_TransportShip_Out", new Vector3(0, 6, -2), new Vector3(5, 15, -2), new Vector3(20, 30, -2));
        Path(paths, "Path_Boom", new Vector3(0, -20, -10), new Vector3(0, -5, -8));
        Path(paths, "Path_MissileRain_in", new Vector3(-20, 20, -10), new Vector3(0, 10, -10));
        Path(paths, "Path_MissileRain_Out", new Vector3(0, 10, -10), new Vector3(20, 20, -10));
        Path(paths, "Path_NuclearBoom", new Vector3(0, -20, -10), new Vector3(0, -6, -8));
        Path(paths, "Path_Laser_in", new Vector3(-20, 12, -10), new Vector3(0, 10, -10));
        Path(paths, "Path_Laser_0", new Vector3(-3, 1, -4), new Vector3(3, -1, -4));
        Path(paths, "Path_Laser_out", new Vector3(0, 10, -10), new Vector3(20, 12, -10));
        Path(paths, "Path_SkillShouIn", new Vector3(0, -20, -15), new Vector3(0, -4, -15));
        Path(paths, "Path_SkillShouOut", new Vector3(0, -4, -15), new Vector3(0, -20, -15));
    }
}
