/*
 * Keeps one ship's name, points, kills and deaths and syncs name, points and resets to all clients
 * through RPCs. It renders a scoreboard of every ship in PhotonController.ALL_SHIPS onto ten fixed
 * text rows under the UI_Battle GameInfo object. Kills and deaths change locally, because the
 * ShipController RPCs that call them already run on every client. The board is redrawn only while
 * GameInfo is active, and at map end the owner's kills minus deaths become an animated gold
 * reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShipGameStats : Photon.MonoBehaviour
{
    private string _name;
    public int Points;
    public int Kills;
    public int Deaths;

    public int Health;
    public int CurentHealth;

    private GameObject gameInfo;
    private List<textStats> textStatsList;

    /// <summary>
    /// Holds the four text fields of one scoreboard row.
    /// </summary>
    private class textStats
    {
        public textStats(Text name, Text score, Text kills, Text deaths)
        {
            NameTxt = name;
            PointsTxt = score;
            KillsTxt = kills;
            DeathsTxt = deaths;
        }

        public Text NameTxt { get; set; }
        public Text PointsTxt { get; set; }
        public Text KillsTxt { get; set; }
        public Text DeathsTxt { get; set; }
    }

    public string Name
    {
        get { return _name; }
        set
        {
            _name = value;
            // Also updates the floating name label on GuiFollow.
            GetComponent<GuiFollow>().PlayerNameTxt.text = value;
        }
    }


    private void Awake()
    {
        gameInfo = GetComponent<ShipController>().Scripts.GetComponent<UI_Battle>().GameInfo;

        textStatsList = new List<textStats>();
        // Rows are children named "0" to "9", so the board shows at most ten ships.
        for (int i = 0; i < 10; i++)
        {
            Transform shipStats = gameInfo.transform.FindChild(i.ToString());
            textStatsList.Add(new textStats(shipStats.FindChild("Name").GetComponent<Text>(), 
                                                                                shipStats.FindChild("Score").GetComponent<Text>(), 
                                                                                shipStats.FindChild("Kills").GetComponent<Text>(),
                                                                                shipStats.FindChild("Deaths").GetComponent<Text>()));
        }

        Points = 0;
        Kills = 0;
        Deaths = 0;
    }

    private void OnDestroy()
    {
        // Redraws the board when this ship's object is destroyed.
        ShowGameStats();
    }

    public void sendMyStats(PhotonPlayer player)
    {
        // Sends the full stats to one player, such as a newcomer who missed earlier RPCs.
        photonView.RpcSecure("sincMyStats", player, true, Name, Points, Kills, Deaths);
    }

    [PunRPC]
    private void sincMyStats(string name, int points, int kills, int deaths)
    {
        Name = name;
        Points = points;
        Kills = kills;
        Deaths = deaths;

        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    public void ShowGameStats()
    {
        // A destroyed Unity object tests false, so drawing stops once the board's text objects are
        // gone.
        if (!textStatsList[0].NameTxt) return;

        List<ShipGameStats> ships = new List<ShipGameStats>();

        foreach (GameObject go in PhotonController.ALL_SHIPS)
            ships.Add(go.GetComponent<ShipGameStats>());

        // Sorted by points, highest first; rows beyond the number of ships are blanked below.
        List<ShipGameStats> sortedShips = (from o in ships orderby o.Points descending select o).ToList();


        for (int i = 0; i < textStatsList.Count; i++)
        {
            if (i < sortedShips.Count)
            {
                ShipGameStats ship = sortedShips[i];

                // The local player's row is wrapped in darkblue rich-text tags, and
                // invokeGetGoldBonus relies on exactly this markup to find it.
                if (ship.Name == PhotonController.MY_SHIP_NAME)
                {
                    textStatsList[i].NameTxt.text = "<color=darkblue>" + ship.Name + "</color>";
                    textStatsList[i].PointsTxt.text = "<color=darkblue>" + ship.Points.ToString() + "</color>";
                    textStatsList[i].KillsTxt.text = "<color=darkblue>" + ship.Kills.ToString() + "</color>";
                    textStatsList[i].DeathsTxt.text = "<color=darkblue>" + ship.Deaths.ToString() + "</color>";
                }
                else
                {
                    textStatsList[i].NameTxt.text = ship.Name;
                    textStatsList[i].PointsTxt.text = ship.Points.ToString();
                    textStatsList[i].KillsTxt.text = ship.Kills.ToString();
                    textStatsList[i].DeathsTxt.text = ship.Deaths.ToString();
                }
            }
            else
            {
                textStatsList[i].NameTxt.text = string.Empty;
                textStatsList[i].PointsTxt.text = string.Empty;
                textStatsList[i].KillsTxt.text = string.Empty;
                textStatsList[i].DeathsTxt.text = string.Empty;
            }
        }
    }


    public void SetMyName(string name)
    {
        photonView.RpcSecure("sincMyName", PhotonTargets.All, true, name);
    }

    [PunRPC]
    private void sincMyName(string sName)
    {
        Name = sName;

        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    public void AddPoints(int points)
    {
        photonView.RpcSecure("sincPoints", PhotonTargets.All, true, points);
    }

    [PunRPC]
    private void sincPoints(int points)
    {
        Points += points;

        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    /// <summary>
    /// Local only: ApplyDamage, which is an RPC, calls this on every client.
    /// </summary>
    public void AddKills()
    {
        Kills++;

        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    public void AddDeaths()
    {
        Deaths++;

        if (gameInfo.activeSelf)
            ShowGameStats();

    }

    public void ResetStats()
    {
        photonView.RpcSecure("resetStats", PhotonTargets.All, true);
    }

    [PunRPC]
    private void resetStats()
    {
        Kills = 0;
        Deaths = 0;
        Points = 0;

        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    private void OnPhotonPlayerDisconnected()
    {
        if (gameInfo.activeSelf)
            ShowGameStats();
    }

    public void GetKillsGoldBonus()
    {
        // The reward is handled three seconds later.
        Invoke("invokeGetGoldBonus", 3);
    }

    private void invokeGetGoldBonus()
    {
        // The reward is 20 per net kill, so 5 kills and 2 deaths give 60; a zero or negative net
        // gives nothing.
        int kills = Kills - Deaths;

        if (kills > 0)
            kills *= 20;
        else
            return;

        for (int i = 0; i < textStatsList.Count; i++)
        {
            // Finds the player's own row by its highlighted name and starts the gold animation
            // from that row's kills cell.
            if (textStatsList[i].NameTxt.text == "<color=darkblue>" + Name + "</color>")
            {
                GameObject gold = GetComponent<ShipController>().Scripts.GetComponent<ParticleEfects>().GetGoldToGet();
                gold.GetComponent<EarnedGold>().StartAnimation(textStatsList[i].KillsTxt.transform.position, kills);

                break;
            }
        }
    }
}
