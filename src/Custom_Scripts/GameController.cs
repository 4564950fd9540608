/*
 * Draws a quit button in the screen's top-right corner, keeps a running score shown on a text
 * mesh, and spawns waves of AI ships that grow by one ship each time.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public TextMesh Score;
    private int score;
    public Transform HumanShip;
    public Transform AiShip;
    private int aiShipCount = 1;

    void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width - 100, 0, 100, 40), "QUIT"))
        {
            Application.Quit();
        }
    }

    public void CreateNewAiShps()
    {
        // Runs only while exactly one AI-tagged ship remains; that wave then has one more ship
        // than the last, so the first wave brings two.
        if (GameObject.FindGameObjectsWithTag("ShipAI").Length == 1)
        {
            aiShipCount++;
            Transform humanShip = GameObject.FindGameObjectWithTag("ShipHuman").transform;
            float z;
            int rot;
            // Ships spawn on the other side of z = 0: a human ship at z 50 gives z -150 facing 0°,
            // and one at z -30 gives z 170 facing 180°.
            if (humanShip.position.z > 0)
            {
                z = -200 + humanShip.position.z;
                rot = 0;
            }
            else
            {
                z = 200 + humanShip.position.z;
                rot = 180;
            }
            for (int i = 0; i < aiShipCount; i++)
            {
                Instantiate(AiShip, new Vector3(Random.Range(-200, 200), 1, z), Quaternion.Euler(0, rot, 0));
            }
        }
    }

    public void AddScore(int points)
    {
        score += points;
        Score.text = "Score " + score.ToString();
    }
}
