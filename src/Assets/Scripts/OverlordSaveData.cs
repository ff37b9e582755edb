/*
 * Plain data holder pairing a level with a dictionary from integer keys to levels.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class OverlordSaveData
{

    public int Overlord_Level;
    public Dictionary<int, int> Project_Level_list;

}
