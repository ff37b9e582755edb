/*
 * Declares the inspector-editable planet entry listed by PlanetMaterialConfig: an ID, a mesh,
 * materials and a move-area radius.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlanetConfigStruct : MonoBehaviour
{
    /// <summary>
    /// 星球配置
    /// </summary>
    [System.Serializable]
    public struct PlanetConfig
    {
        public string PlanetID;
        public float MoveAreaRadius;
        public Mesh PlanetMesh;
        public List<Material> Materials;
    }
}
