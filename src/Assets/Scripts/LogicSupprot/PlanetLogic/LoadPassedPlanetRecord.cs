/*
 * Keeps the ordered list of visited planet IDs. It loads the list from PassedPlanet.json in Start
 * and rewrites the whole file on each addition. The list is null until Start runs, so readers need
 * this Start to run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadPassedPlanetRecord : MonoBehaviour
{
    public static LoadPassedPlanetRecord _instance;

    public List<string> passedPlanetList;
    private void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        passedPlanetList = new List<string>();
        string json = WriteReadDJsonData._instance.LoadJsonFromFile("PassedPlanet.json");

        if (json != null)
        {
            passedPlanetList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(json);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public bool ContainsPassedPlanet(string PlanteID)
    {
        if (passedPlanetList.Contains(PlanteID))
        {
            return true;
        }
        return false;
    }

    public void UpdatePassedPlanet(string PlanteID)
    {
        // There is no duplicate check here: callers such as ChangePlanet test ContainsPassedPlanet
        // before adding.
        passedPlanetList.Add(PlanteID);
        var temp = Newtonsoft.Json.JsonConvert.SerializeObject(passedPlanetList);
        WriteReadDJsonData._instance.ForceSaveJson(temp, "PassedPlanet.json");
    }
}
