// The Benchmark, TestPhoton, TestRot and Prototype scenes: the test and prototype layouts with blank placeholders for art.
using UnityEngine;
using UnityEngine.UI;

public static class OtherScenes
{
    public static void Benchmark()
    {
        Transform canvas = Build.Canvas("Canvas").transform;
        // The benchmark script gets the two texts it writes into and a BanchMarkTime of 10.
        BanchMark bench = Build.Object("BanchMark").AddComponent<BanchMark>();
        bench.Fps = Build.Text(canvas, "Fps", "Fps:");
        bench.Timer = Build.Text(canvas, "Timer", "Time left:");
        bench.BanchMarkTime = 10;
    }

    /// <summary>
    /// The view, the instantiate script and a child carrying TestPhotonChild go onto the object
    /// that Engine.Prefab returns for photonTest. A separate TestPhoton object is made at the root.
    /// </summary>
    public static void TestPhoton()
    {
        GameObject prefab = Engine.Prefab("photonTest");
        prefab.AddComponent<PhotonView>();
        prefab.AddComponent<TestPhotonInstatiate>();
        Build.Object("Child", prefab.transform, typeof(TestPhotonChild));
        Build.Object("TestPhoton", null, typeof(TestPhoton));
    }

    /// <summary>
    /// The flag sits at (60, 0, 80) and the client ship at (-50, 0, -50). The ship and the client
    /// share Speed 10 and RotationSpeed 30, and the ship holds the flag, the client and a delay of
    /// 1.
    /// </summary>
    public static void TestRot()
    {
        GameObject flag = Build.Object("DirFlag");
        flag.transform.position = new Vector3(60, 0, 80);
        TestRotClient client = Build.Object("ClientShip").AddComponent<TestRotClient>();
        client.transform.position = new Vector3(-50, 0, -50);
        client.Speed = 10;
        client.RotationSpeed = 30;
        TestRot ship = Build.Object("Ship").AddComponent<TestRot>();
        ship.Speed = 10;
        ship.RotationSpeed = 30;
        ship.DirFlag = flag.transform;
        ship.delay = 1;
        ship.testRotClient = client;
    }

    /// <summary>
    /// The AI prefab is set up exactly like the scene's AI ships. One human ship sits at (0, 1, 0)
    /// with heading 0, two AI ships sit further along z with heading 180, and a NavMeshAgent bot
    /// sits at (0, 1, -200).
    /// </summary>
    public static void Prototype()
    {
        GameObject aiPrefab = Engine.Prefab("AiShip");
        Ship(aiPrefab, "ShipAI");
        GameController controller = Build.Object("GameController").AddComponent<GameController>();
        controller.Score = Build.Object("Score").AddComponent<TextMesh>();
        controller.Score.text = "Score 0";
        controller.AiShip = aiPrefab.transform;
        controller.HumanShip = Ship(Build.Object("HumanShip"), "ShipHuman", new Vector3(0, 1, 0)).transform;
        // i = 0 gives (-150, 1, 250) and i = 1 gives (150, 1, 250).
        for (int i = 0; i < 2; i++)
            Ship(Build.Object("AiShip" + i), "ShipAI", new Vector3(-150 + 300 * i, 1, 250), 180);

        GameObject bot = Build.Object("AiNavigation", null, typeof(NavMeshAgent));
        bot.transform.position = new Vector3(0, 1, -200);
        bot.GetComponent<NavMeshAgent>().speed = 10;
        bot.AddComponent<AiNavigation>().choseDirectionSpeed = 1;

        Vector3[] mountains = { new Vector3(90, 0, 100), new Vector3(-120, 0, -100), new Vector3(100, 0, -150) };
        for (int i = 0; i < mountains.Length; i++)
        {
            GameObject mountain = Build.Object("Mountain" + i);
            mountain.tag = "Mountain";
            mountain.layer = Maps.MountainLayer;
            mountain.transform.position = mountains[i];
            // These boxes are solid colliders, whereas the mountains that Maps builds are
            // triggers.
            Build.Box(mountain, new Vector3(40, 60, 40));
        }

        Transform canvas = Build.Canvas("Canvas").transform;
        GameObject finger = Build.Ui(canvas, "Finger", 40, 40);
        // The finger image starts hidden, and ChangeCursor gets its RectTransform.
        finger.AddComponent<Image>().enabled = false;
        Build.Object("Cursor").AddComponent<ChangeCursor>().Finger = (RectTransform)finger.transform;
        Build.Object("LevelController", null, typeof(LevelController));
    }

    // A prototype ship: its TargetPoint, and for AI ships AiOffline steering by a DirectionForward point ahead.
    private static GameObject Ship(GameObject ship, string tag, Vector3 position = default, float heading = 0)
    {
        ship.tag = tag;
        ship.transform.position = position;
        ship.transform.rotation = Quaternion.Euler(0, heading, 0);
        Build.Object("TargetPoint", ship.transform).tag = "TargetPoint";
        // Only ships tagged ShipAI get AiOffline; a ShipHuman keeps only its position, heading and
        // TargetPoint.
        if (tag == "ShipAI")
        {
            AiOffline ai = ship.AddComponent<AiOffline>();
            ai.Speed = 5;
            ai.RotationSpeed = 20;
            ai.choseDirectionSpeed = 1;
            ai.collisionDistance = 40;
            // MountainsLayer is a bit mask, not a layer index: 1 << 8 = 256 selects layer 8 alone.
            ai.MountainsLayer = 1 << Maps.MountainLayer;
            ai.DirectionForward = Build.Object("DirectionForward", ship.transform).transform;
            // The point sits 20 units ahead along the ship's own forward axis and moves and turns
            // with the ship.
            ai.DirectionForward.localPosition = new Vector3(0, 0, 20);
        }
        return ship;
    }
}
