/*
 * Manages the battle map. It applies the stored quality level to the water, loads map prefabs by
 * name from Resources with their water material and skybox, and picks spawn points away from
 * active ships. It also runs two countdowns: one ends the current map and one starts the next.
 * StartMapTimer and StartNextMap each stop every coroutine on this component first, so only one
 * countdown runs at a time, and an expired countdown hands over to PhotonController's MapEnd or
 * ChangeMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMap : MonoBehaviour
{
    public Map[] Maps;
    public int MapsIndex;
    public GameObject CurrentMap;

    public List<Transform> SpawnPlaces;
    public GameObject WaterGO;

    public int MapTimeInSeconds;
    public int RestartMapTimeInSeconds;

    public System.TimeSpan MapNextTimeLeft;
    public System.TimeSpan MapTimeLeft;
    public System.DateTime MapTime;
    public bool IsMapRestarting;
    private UI_Battle ui_Battle;

    private void Awake()
    {
        ui_Battle = GetComponent<UI_Battle>();
        setQualitySettings();
    }
    private void setQualitySettings()
    {
        // Level 1 sets simple water and levels 2 and 3 set reflective water; any other level keeps
        // the current water mode. The level is then applied with expensive changes allowed.
        int qualityLevel = SecurePlayerPrefs.GetInt("Quality", 2);
        if (qualityLevel == 1)
            WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Simple;
        if (qualityLevel == 2)
            WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
        if (qualityLevel == 3)
            WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
        QualitySettings.SetQualityLevel(qualityLevel, true);
    }

    public int GetNextMapIndex()
    {
        // Advances the stored index and wraps it: with three maps, 2 becomes 0.
        MapsIndex++;
        if (MapsIndex >= Maps.Length)
            MapsIndex = 0;
        return MapsIndex;
    }

    public void CreateRandomMap()
    {
        MapsIndex = Random.Range(0, Maps.Length);
        createMap(Maps[MapsIndex]);
    }
    public void CreateMap(int mapIndex)
    {
        MapsIndex = mapIndex;
        createMap(Maps[MapsIndex]);
    }

    /// <summary>
    /// Tries spawn points in random order and returns the first whose nearest active ship is
    /// between 200 and 500 units away; a rejected point is removed so each is tried once. With no
    /// active ships the distance stays 10000 and every point fails, so a random point is returned.
    /// </summary>
    public Transform GetEmtySpawnPoint()
    {
        float smalestDistance = 10000;

        List<Transform> places = new List<Transform>(SpawnPlaces);
        while (places.Count > 0)
        {
            int randomIndex = Random.Range(0, places.Count);
            smalestDistance = 10000;
            for (int j = 0; j < PhotonController.ALL_SHIPS.Count; j++)
            {
                if (PhotonController.ALL_SHIPS[j].activeSelf)
                {
                    float distanceToShips = Vector3.Distance(places[randomIndex].position, PhotonController.ALL_SHIPS[j].transform.position);
                    if (distanceToShips < smalestDistance)
                        smalestDistance = distanceToShips;
                }
            }
            if (smalestDistance > 200 && smalestDistance < 500)
                return places[randomIndex];
            else
                places.RemoveAt(randomIndex);
        }
        return SpawnPlaces[Random.Range(0, SpawnPlaces.Count)];
    }

    public void SetMapTime(System.DateTime time)
    {
        MapTime = time;
    }
    public void StartMapTimer(System.DateTime mapTime)
    {
        StopAllCoroutines();
        MapTime = mapTime;
        StartCoroutine("mapTimerCor");
    }
    private IEnumerator mapTimerCor()
    {
        ui_Battle.ShowMapTime();
        // Computed before the loop, so an end time already in the past goes straight to MapEnd.
        MapTimeLeft = MapTime - System.DateTime.UtcNow;
        while (MapTimeLeft.TotalSeconds > 0)
        {
            MapTimeLeft = MapTime - System.DateTime.UtcNow;
            // The colour shifts from green toward red over the last ten minutes: 300 seconds left
            // gives (0.5, 0.5, 0).
            ui_Battle.MapTimeValue.color = new Color((float)(1 - (MapTimeLeft.TotalSeconds / 600d)), (float)(MapTimeLeft.TotalSeconds / 600d), 0);
            ui_Battle.MapTimeValue.text = string.Format("{0:0}:{1:00}", MapTimeLeft.Minutes, MapTimeLeft.Seconds);
            yield return new WaitForSeconds(1);
        }
        GetComponent<PhotonController>().MapEnd();
    }

    public void StartNextMap(System.DateTime nextMapTime)
    {
        StopAllCoroutines();
        MapTime = nextMapTime;
        StartCoroutine("startNextMapCor");
    }
    private IEnumerator startNextMapCor()
    {
        bool isHideAllShipsDone = false;
        MapNextTimeLeft = MapTime - System.DateTime.UtcNow;
        while (MapNextTimeLeft.TotalSeconds > 0)
        {
            MapNextTimeLeft = MapTime - System.DateTime.UtcNow;
            ui_Battle.GameInfoNextMapTime.text = "NEXT MAP IN: " + string.Format("{0:0}:{1:00}", MapNextTimeLeft.Minutes, MapNextTimeLeft.Seconds);
            // Once, less than five seconds before the next map, every ship is deactivated; the
            // local ship switches to its death camera first.
            if (!isHideAllShipsDone && MapNextTimeLeft.TotalSeconds < 5)
            {
                isHideAllShipsDone = true;
                foreach (GameObject ship in PhotonController.ALL_SHIPS)
                {
                    if (PhotonController.MY_SHIP == ship)
                        PhotonController.MY_SHIP.GetComponent<HUDController>().DeathCamera();
                    ship.SetActive(false);
                }
            }
            yield return new WaitForSeconds(1);
        }
        GetComponent<PhotonController>().ChangeMap();
    }

    public int GetMapTimeInSeconds()
    {
        // The result is negative once MapTime has passed.
        return (int)(MapTime - System.DateTime.UtcNow).TotalSeconds;
    }

    private void createMap(Map map)
    {
        // Destroy takes effect at the end of the frame, so the old map briefly exists alongside
        // the new one.
        if (CurrentMap != null)
            Destroy(CurrentMap);

        WaterGO.SetActive(true);
        WaterGO.GetComponent<Renderer>().material = map.WaterMaterial;
        RenderSettings.skybox = map.SkyBoxMaterial;

        CurrentMap = Instantiate(Resources.Load(map.MapName)) as GameObject;
        CurrentMap.name = map.MapName;

        // Spawn points are rebuilt from the direct children of the new map's "SpawnPositions"
        // object.
        SpawnPlaces = new List<Transform>();
        Transform spawnPos = CurrentMap.transform.FindChild("SpawnPositions");
        foreach (Transform item in spawnPos)
            SpawnPlaces.Add(item);
    }
}
