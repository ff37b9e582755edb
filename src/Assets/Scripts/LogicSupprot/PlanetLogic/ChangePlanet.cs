/*
 * Sets this planet's mesh and materials from PlanetMaterialConfig entries and records each newly
 * chosen planet in LoadPassedPlanetRecord. On an empty record Start picks a random unvisited
 * entry. Otherwise it restores the last visited planet, and it does so only for the first instance
 * to start, because of the static IsInit flag. Change picks a new unvisited entry, and each choice
 * also sets PlanetView's current skin ID. The record's list must be loaded before Start runs.
 */
using UnityEngine;

public class ChangePlanet : MonoBehaviour
{
    MeshRenderer this_meshRenderer;

    MeshFilter this_meshFilter;

    MeshFilter moveAreaMeshFilter;

    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        if (LoadPassedPlanetRecord._instance.passedPlanetList.Count <= 0)
        {
            this_meshRenderer = this.GetComponent<MeshRenderer>();
            this_meshFilter = this.GetComponent<MeshFilter>();

            int RandomIndex = Random.Range(0, PlanetMaterialConfig._Instance.PlanetConfig.Count);
            // Draws indices until one has a PlanetID not yet recorded; Random.Range excludes the
            // upper bound, so every entry can be picked. The loop ends only while some entry is
            // still unvisited.
            while (LoadPassedPlanetRecord._instance.ContainsPassedPlanet(PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID))
            {
                RandomIndex = Random.Range(0, PlanetMaterialConfig._Instance.PlanetConfig.Count);
            }

            this_meshFilter.mesh = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetMesh;
            this_meshRenderer.materials = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].Materials.ToArray();
            LoadPassedPlanetRecord._instance.UpdatePassedPlanet(PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID);
            PlanetView._Instance.CurrentPlanetSkinID = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID;
        }
        else
        {
            // IsInit is static, so after the first restore every later instance skips this branch
            // and keeps its prefab look until Change is called.
            if (!IsInit)
            {
                return;
            }
            this_meshRenderer = this.GetComponent<MeshRenderer>();
            this_meshFilter = this.GetComponent<MeshFilter>();

            // The most recently recorded planet is the last list entry.
            var lastPlanetID = LoadPassedPlanetRecord._instance.passedPlanetList[LoadPassedPlanetRecord._instance.passedPlanetList.Count - 1];

            for (int i = 0; i < PlanetMaterialConfig._Instance.PlanetConfig.Count; i++)
            {
                if (PlanetMaterialConfig._Instance.PlanetConfig[i].PlanetID == lastPlanetID)
                {
                    this_meshFilter.mesh = PlanetMaterialConfig._Instance.PlanetConfig[i].PlanetMesh;
                    this_meshRenderer.materials = PlanetMaterialConfig._Instance.PlanetConfig[i].Materials.ToArray();
                    PlanetView._Instance.CurrentPlanetSkinID = PlanetMaterialConfig._Instance.PlanetConfig[i].PlanetID;
                    break;
                }
            }
            // Cleared even when no config entry matched, in which case nothing is applied.
            IsInit = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static bool IsInit = true;

    /// <summary>
    /// 切换星球
    /// </summary>
    public void Change()
    {
        // At 30 or more recorded planets Change logs an error and leaves the planet unchanged.
        if (LoadPassedPlanetRecord._instance.passedPlanetList.Count >= 30)
        {
            Debug.LogError("星球已经通过了30个，无法继续切换星球");
            return;
        }
        this_meshRenderer = this.GetComponent<MeshRenderer>();
        this_meshFilter = this.GetComponent<MeshFilter>();

        int RandomIndex = Random.Range(0, PlanetMaterialConfig._Instance.PlanetConfig.Count);
        while (LoadPassedPlanetRecord._instance.ContainsPassedPlanet(PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID))
        {
            RandomIndex = Random.Range(0, PlanetMaterialConfig._Instance.PlanetConfig.Count);
        }

        this_meshFilter.mesh = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetMesh;
        this_meshRenderer.materials = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].Materials.ToArray();
        LoadPassedPlanetRecord._instance.UpdatePassedPlanet(PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID);
        PlanetView._Instance.CurrentPlanetSkinID = PlanetMaterialConfig._Instance.PlanetConfig[RandomIndex].PlanetID;
    }
}
