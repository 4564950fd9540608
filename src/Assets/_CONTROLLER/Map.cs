/*
 * Serializable record pairing a map's name with its water and skybox materials.
 */
using UnityEngine;

[System.Serializable]
public class Map {
    public string MapName;
    public Material WaterMaterial;
    public Material SkyBoxMaterial;
    
}
