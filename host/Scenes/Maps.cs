// The battle maps (Resources prefabs) that BattleMap instantiates: spawn positions around the centre and a mountain.
using UnityEngine;

public static class Maps
{
    public const int WaterLayer = 4;
    public const int MountainLayer = 8;

    /// <summary>
    /// Each map gets ten spawn points on a circle of radius 350 round the origin, 36 degrees apart,
    /// each turned a further 180 degrees to face the centre. For example, point 1 is at about (206,
    /// 0, 283) with heading 216.
    /// </summary>
    public static Map[] Build()
    {
        string[] names = { "Map_Islands", "Map_Rocks", "Map_Bay" };
        Map[] maps = new Map[names.Length];
        for (int m = 0; m < names.Length; m++)
        {
            GameObject map = Engine.Prefab(names[m]);
            // global:: is needed because the Build method of this class would otherwise hide the
            // Build class.
            Transform spawns = global::Build.Object("SpawnPositions", map.transform).transform;
            for (int i = 0; i < 10; i++)
            {
                GameObject point = global::Build.Object("SpawnPoint" + i, spawns, typeof(SpawnPoint));
                float angle = i * 36f;
                point.transform.position = Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, 350);
                point.transform.rotation = Quaternion.Euler(0, angle + 180, 0);
                global::Build.Box(point, new Vector3(20, 10, 20), true);
            }
            GameObject mountain = global::Build.Object("Mountain", map.transform);
            mountain.tag = "Mountain";
            mountain.layer = MountainLayer;
            // The mountain moves 50 units along x per map: (150, 0, -150), (200, 0, -150), (250,
            // 0, -150). Its box is a trigger.
            mountain.transform.position = new Vector3(150 + 50 * m, 0, -150);
            global::Build.Box(mountain, new Vector3(60, 80, 60), true);
            maps[m] = new Map { MapName = names[m], WaterMaterial = new Material(), SkyBoxMaterial = new Material() };
        }
        return maps;
    }
}
