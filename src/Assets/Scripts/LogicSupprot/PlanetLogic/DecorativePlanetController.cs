/*
 * Spawns one or two decorative planets or stones on distinct entry lanes and flies them in along
 * named iTween paths. Later it moves them out or destroys them through messages sent to their
 * shared parent. DecorativePlanetInfo links each spawned object to its exit path name for MoveOut.
 * The O, C and D keys trigger move-out, create and clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorativePlanetController : MonoBehaviour
{
    public static DecorativePlanetController _instance;

    [SerializeField]
    Transform DecorativePlanetParent;

    [SerializeField]
    List<GameObject> DecorativePlanetPrafab;

    [SerializeField]
    List<GameObject> DecorativeStonePrafab;

    Dictionary<DecorativePlanetLogic, string> DecorativePlanetInfo;
    [SerializeField]
    List<int> UsedPathIndex;
    private void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        UsedPathIndex = new List<int>();
        DecorativePlanetInfo = new Dictionary<DecorativePlanetLogic, string>();
        CreateDecorativePlanet();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.O))
        {
            DecorativePlanetMoveOut();
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            CreateDecorativePlanet();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            ClearDecorativePlanet();
        }
    }

    /// <summary>
    /// 创建装饰小星球
    /// </summary>
    public void CreateDecorativePlanet()
    {
        UsedPathIndex.Clear();
        // Clearing forgets the exit paths of objects from an earlier call, so MoveOut no longer
        // finds those objects.
        DecorativePlanetInfo.Clear();
        // Random.Range(1, 3) gives 1 or 2 objects. The probability draw covers 0 to 100 inclusive,
        // so 21 of 101 values (about 21%) swap one slot for a planet. A draw of 15 with a count of
        // 2 gives one planet and one stone; with a count of 1 it gives only the planet.
        var RandomSatelliteNum = Random.Range(1, 3);
        var temp_RandomProbability = Random.Range(0, 101);
        if (temp_RandomProbability <= 20)
        {
            RandomSatelliteNum -= 1;
            //创建小星球
            var temp_RandomIndex = Random.Range(0, DecorativePlanetPrafab.Count);
            // Lanes 0 to 3 are picked without repeats, and at most two picks from four lanes keep
            // this loop short. Lane 2 spawns at child 2 and uses the paths PlanetIn_Decorate_3 and
            // PlanetOut_Decorate_3.
            var temp_PathIndex = Random.Range(0, 4);
            while (UsedPathIndex.Contains(temp_PathIndex))
            {
                temp_PathIndex = Random.Range(0, 4);
            }
            UsedPathIndex.Add(temp_PathIndex);
            var temp_Path_In = "PlanetIn_Decorate_" + (temp_PathIndex + 1);
            var item = Instantiate<GameObject>(DecorativePlanetPrafab[temp_RandomIndex], transform.GetChild(temp_PathIndex).position, Quaternion.identity);
            item.transform.SetParent(DecorativePlanetParent);
            var tempLogic = item.AddComponent<DecorativePlanetLogic>();
            DecorativePlanetInfo.Add(tempLogic, "PlanetOut_Decorate_" + (temp_PathIndex + 1));

            var tempPathIn = iTweenPath.GetPath(temp_Path_In);
            tempLogic.MoveIn(tempPathIn);

        }
        for (int i = 0; i < RandomSatelliteNum; i++)
        {
            //创建陨石
            var temp_RandomIndex = Random.Range(0, DecorativeStonePrafab.Count);
            var temp_PathIndex = Random.Range(0, 4);
            while (UsedPathIndex.Contains(temp_PathIndex))
            {
                temp_PathIndex = Random.Range(0, 4);
            }
            UsedPathIndex.Add(temp_PathIndex);
            var temp_Path_In = "PlanetIn_Decorate_" + (temp_PathIndex + 1);
            var stone = Instantiate<GameObject>(DecorativeStonePrafab[temp_RandomIndex], transform.GetChild(temp_PathIndex).position, Quaternion.identity);
            stone.transform.SetParent(DecorativePlanetParent);
            var tempLogic = stone.AddComponent<DecorativePlanetLogic>();
            DecorativePlanetInfo.Add(tempLogic, "PlanetOut_Decorate_" + (temp_PathIndex + 1));

            var tempPathIn = iTweenPath.GetPath(temp_Path_In);
            tempLogic.MoveIn(tempPathIn);

        }


    }

    public void ClearDecorativePlanet()
    {
        // Reaches every child's DestoryItSelf, removing all spawned objects at once.
        DecorativePlanetParent.BroadcastMessage("DestoryItSelf");
    }

    public void DecorativePlanetMoveOut()
    {
        DecorativePlanetParent.BroadcastMessage("MoveOut", DecorativePlanetInfo);
    }
}
