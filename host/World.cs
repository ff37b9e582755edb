// MainScene's world: the managers, the planet, the launchers, the ships' parent and formations, the
// decorative planets and the iTween paths; and the world's prefabs (the planet that flies in, its
// aliens' spawn point, the ships' formation root, the decorative planets and stones).
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class World
{
    public const int PlanetLayer = 10, AlienLayer = 9;

    /// <summary>The tap launcher (DF_28Controller): the fight HUD gives it its effect prefabs and their canvas parent.</summary>
    public static DF_28Controller Launcher;

    private static GameObject planetPrefab, spawnPoint, groupRoot;
    private static readonly List<GameObject> decoPlanets = new List<GameObject>(), decoStones = new List<GameObject>();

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
        managers.GetComponent<PlanetMaterialConfig>()._create_planet = planetPrefab;

        // Launch points: the launchers' children, below the screen's bottom edge.
        GameObject launchers = Obj("UnlockDFManager", w, typeof(UnlockDFManager));
        for (int i = 0; i < 3; i++) Obj("LaunchPoint_" + i, launchers.transform).transform.position = new Vector3(-6 + 6 * i, -14, -8);
        GameObject node = Obj("PF_Rocket_Node", w, typeof(DF_28Controller));
        for (int i = 0; i < 2; i++) Obj("RocketPoint_" + i, node.transform).transform.position = new Vector3(-3 + 6 * i, -14, -10);
        Launcher = node.GetComponent<DF_28Controller>();
        Obj("DF_28Parent", w);
        Obj("AirShip_Parent", w, typeof(AirShipController));
        Formations(Obj("AirShipGroupConfig", w, typeof(AirShipGroupConfig)).GetComponent<AirShipGroupConfig>());

        GameObject planet = Planet(w);
        planet.name = "当前星球对象";
        Transform star = planet.transform.Find("星球");
        Set(star.GetComponent<SphereRandomSurfacePostion>(), "AIRolesModelPrefab", Resources.Load<GameObject>("Prefab/Alien/1"));

        GameObject deco = Obj("DecorativePlanetController", w, typeof(DecorativePlanetController));
        for (int i = 0; i < 4; i++) Obj("Point_" + i, deco.transform).transform.position = DecoStart(i);
        Set(deco.GetComponent<DecorativePlanetController>(), "DecorativePlanetParent", Obj("DecorativePlanetParent", w).transform);
        Set(deco.GetComponent<DecorativePlanetController>(), "DecorativePlanetPrafab", new List<GameObject>(decoPlanets));
        Set(deco.GetComponent<DecorativePlanetController>(), "DecorativeStonePrafab", new List<GameObject>(decoStones));
        Paths(w);
        return world;
    }

    /// <summary>A planet root with its "星球": PlanetView, skin, collider (tag "Plant", layer 10), aliens' spawn.</summary>
    private static GameObject Planet(Transform parent)
    {
        GameObject root = Obj("Planet", parent);
        GameObject star = Obj("星球", root.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider),
            typeof(PlanetView), typeof(ChangePlanet), typeof(SphereRandomSurfacePostion));
        star.tag = "Plant";
        star.layer = PlanetLayer;
        star.GetComponent<SphereCollider>().radius = 5;
        Set(star.GetComponent<SphereRandomSurfacePostion>(), "Cube", spawnPoint);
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

    /// <summary>Formations for ship groups: nodes trailing the group's root in a V, each node's localScale.x its ship size (1 small, 2 middle, 3 large).</summary>
    private static void Formations(AirShipGroupConfig config)
    {
        int[][] sizes = { new[] { 1, 1, 1 }, new[] { 2, 1, 1, 1, 1 }, new[] { 2, 2, 1, 1, 1, 1, 1, 1, 3, 1 } };
        config._config_list = new List<GameObject>();
        for (int f = 0; f < sizes.Length; f++)
        {
            GameObject formation = Obj("Formation_" + f, config.transform);
            for (int i = 0; i < sizes[f].Length; i++)
            {
                Transform n = Obj("Node_" + i, formation.transform).transform;
                int k = (i + 1) / 2;
                n.localPosition = new Vector3(0, (i % 2 == 1 ? 0.9f : -0.9f) * k, -1.5f * k);
                n.localScale = Vector3.one * sizes[f][i];
            }
            config._config_list.Add(formation);
        }
        config._move_obj = groupRoot;
    }

    private static Vector3 DecoStart(int i) { return new Vector3(-24 + 16 * i, 26, 30); }

    /// <summary>The world's prefabs: the planet that flies in, the aliens' spawn point, the group root, decorative planets and stones.</summary>
    public static void RegisterPrefabs()
    {
        spawnPoint = Obj("SpawnPoint", null);
        groupRoot = Obj("AirShipGroup", null);
        planetPrefab = Planet(null);
        decoPlanets.Clear();
        decoStones.Clear();
        for (int i = 0; i < 2; i++)
        {
            decoPlanets.Add(Obj("DecorativePlanet_" + i, null, typeof(MeshFilter), typeof(MeshRenderer)));
            decoStones.Add(Obj("DecorativeStone_" + i, null, typeof(MeshFilter), typeof(MeshRenderer)));
        }
    }

    private static void Path(Transform parent, string name, params Vector3[] nodes)
    {
        iTweenPath p = Obj(name, parent, typeof(iTweenPath)).GetComponent<iTweenPath>();
        p.pathName = name;
        p.nodes = new List<Vector3>(nodes);
    }

    /// <summary>The iTween paths that the scripts name, laid out around the planet at the origin
    /// (camera at z -30: at z 0 the screen shows x ±9.7, y ±17.3).</summary>
    private static void Paths(Transform w)
    {
        Transform paths = Obj("Paths", w).transform;
        for (int i = 0; i < 3; i++)
            Path(paths, "PlanetIn_" + i, new Vector3(-30 + 30 * i, 40, 40), new Vector3(-10 + 10 * i, 15, 15), Vector3.zero);
        for (int i = 0; i < 3; i++)
            Path(paths, "PlanetOut_" + i, Vector3.zero, new Vector3(12 - 12 * i, -18, 10), new Vector3(40 - 40 * i, -50, 30));
        for (int i = 0; i < 4; i++)
        {
            Vector3 rest = new Vector3(-15 + 10 * i, 13 - 3 * (i % 2), 25);
            Path(paths, "PlanetIn_Decorate_" + (i + 1), DecoStart(i), rest);
            Path(paths, "PlanetOut_Decorate_" + (i + 1), rest, new Vector3(-45 + 30 * i, -40, 25));
        }
        // Ships cross the screen from just off one side to just off the other, in front of the planet
        // (near, middle, distant: nearer the planet), so that rockets from below reach them.
        for (int i = 1; i <= 10; i++)
        {
            float y = -8 + 1.8f * (i - 1);
            Path(paths, "AS_Path_Near_" + i, new Vector3(-8, y, -12), new Vector3(0, y + 1, -13), new Vector3(8, y, -12));
        }
        for (int i = 1; i <= 12; i++)
        {
            float y = -9 + 1.6f * (i - 1);
            Path(paths, "AS_Path_Middle_" + i, new Vector3(-10, y, -8), new Vector3(0, y - 1, -9), new Vector3(10, y, -8));
        }
        for (int i = 1; i <= 11; i++)
        {
            float y = -10 + 2 * (i - 1);
            Path(paths, "AS_Path_Distant_" + i, new Vector3(-11, y, -6), new Vector3(0, y + 1, -6.5f), new Vector3(11, y, -6));
        }
        for (int i = 1; i <= 6; i++)
        {
            float y = -6 + 2.4f * (i - 1);
            Path(paths, "AS_Path_Boss_" + i, new Vector3(-11, y, -9), new Vector3(-4, y + 1, -10), new Vector3(4, y + 1, -10), new Vector3(11, y, -9));
        }
        // Transports come in from a side and land on the planet's near face.
        for (int i = 1; i <= 5; i++)
        {
            Vector3 surface = new Vector3(-3 + 1.5f * (i - 1), 2 - (i % 3), -4).normalized * 5.3f;
            float side = i % 2 == 0 ? 1 : -1;
            Path(paths, "AS_Path_Land_" + i, new Vector3(18 * side, surface.y + 6, -12), new Vector3(8 * side, surface.y + 2, -10), surface);
        }
        Path(paths, "Path_TransportShip_Out", new Vector3(0, 5, -6), new Vector3(4, 14, -9), new Vector3(10, 28, -12));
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
