// The host's stand-in for the scene files: builds "Loading" and "MainScene" in code, with the objects,
// names, child order and components that the scripts look up (CODE-FACTS section 6).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>The first scene: PlayerDataManager with the table readers (kept across scenes), and the loading screen.</summary>
    public static void BuildLoading()
    {
        PlayerLoop.BeginScene();
        GameObject data = Obj("PlayerDataManager", null,
            typeof(ReadTextConfig), typeof(ReadAirshipData), typeof(ReadGalaxyMapData), typeof(ReadChestData),
            typeof(ReadDFData), typeof(ReadBuffData), typeof(ReadOverlordData), typeof(ReadOverlordProjectData),
            typeof(ReadSkillData), typeof(PlanentDataMaganer), typeof(LoadLogInRewardData), typeof(WriteReadDJsonData),
            typeof(CAdsManager), typeof(PlayerDataManager));
        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        Obj("EventSystem", null, typeof(EventSystem));
        UI("Loading", canvas.transform, typeof(Loading));
        Fill(data, canvas);
        PlayerLoop.EndScene();
    }

    /// <summary>The main scene: camera, planet, launchers, ships, managers and the HUD with its popups.</summary>
    public static void BuildMain()
    {
        PlayerLoop.BeginScene();
        List<GameObject> roots = new List<GameObject>();
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -30);
        roots.Add(cam);
        roots.Add(Obj("EventSystem", null, typeof(EventSystem)));

        roots.Add(World.Build());
        roots.Add(Hud.Build());
        Fill(roots.ToArray());
        PlayerLoop.EndScene();
    }
}
