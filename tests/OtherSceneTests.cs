// The Benchmark, TestPhoton, TestRot and Prototype scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherSceneTests
{
    [Fact]
    public void BenchmarkCountsDownThenShowsPointsAndFpsOnlyHidesTheTimer()
    {
        // Starting 4 seconds in, the timer reads 6 left, so this countdown runs 10 seconds in all
        // while the Fps label shows the live rate of 50.
        Game.Start("Benchmark", 4);
        Assert.Equal(new[] { "Canvas/Fps: Fps: 50", "Canvas/Timer: Time left: 6" }, Game.Screen());
        // Seven more seconds puts the run at 11, past the 10-second countdown, after which the Fps
        // label shows points and the Timer label shows the average rate.
        Game.Run(7);
        Assert.Equal(new[] { "Canvas/Fps: Points: 501", "Canvas/Timer: Average Fps: 50" }, Game.Screen());

        Game.Start("Benchmark", 0);
        // The flag is set after the scene starts; 12 seconds later only the Fps label is listed,
        // so the timer stays hidden and no result text replaces the rate.
        Engine.All<BanchMark>()[0].IsFpsOnly = true;
        Game.Run(12);
        Assert.Equal(new[] { "Canvas/Fps: Fps: 50" }, Game.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TestPhotonInstantiatesHidesItsCopyAndSyncsAJoiningPlayer()
    {
        // Console output is captured to check the scene's log order; restoring it in finally keeps
        // later tests from writing into this buffer if Start or Command throws.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Game.Start("TestPhoton");
            Game.Command("join");
        }
        finally
        {
            Console.SetOut(console);
        }
        // RemoveEmptyEntries drops the empty piece after the final newline, leaving load, then
        // Awake and the child's Awake, then Start for view 1001.
        Assert.Equal(new[] { "Scene loaded: TestPhoton", "awake1001", "child Awake  Child 1001", "start1001" },
            output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.False(Engine.All<TestPhoton>()[0].MyShip.activeSelf);
        // Single also asserts that joining sent exactly one message; the tuple checks method, view
        // 1001 and target player 2 in one comparison.
        PhotonServer.Message sent = PhotonServer.Sent.Single();
        Assert.Equal(("photonSinc", 1001, 2), (sent.Method, sent.ViewID, sent.Target.ID));
        // Each pause change is followed by a short run so it can take effect before connection
        // state is read.
        Engine.SendToAll("OnApplicationPause", true);
        Game.Run(0.1f);
        Assert.False(PhotonNetwork.connected);
        Engine.SendToAll("OnApplicationPause", false);
        Game.Run(0.1f);
        Assert.True(Engine.All<TestPhoton>()[0].MyShip && PhotonNetwork.connected);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TestRotClientCatchesUpAndFollowsTheSamePath()
    {
        // Starting 3.5 seconds in gives the client time to catch up before the first distance
        // check.
        Game.Start("TestRot", 3.5f);
        Transform ship = Engine.All<TestRot>()[0].transform, client = Engine.All<TestRotClient>()[0].transform;
        Assert.InRange(Vector3.Distance(ship.position, client.position), 0, 0.25f);
        Game.Run(10);
        Assert.InRange(Vector3.Distance(ship.position, client.position), 0, 0.25f);
        Assert.InRange(Quaternion.Angle(ship.rotation, client.rotation), 0, 0.1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PrototypeBotsSteerTheCursorFollowsAndQuitQuits()
    {
        Game.Start("Prototype", 5);
        Transform human = GameObject.Find("HumanShip").transform;
        Transform free = GameObject.Find("AiShip0").transform, blocked = GameObject.Find("AiShip1").transform;
        // The unblocked bot's yaw must match the direction to the human ship, to one decimal
        // place.
        Assert.Equal(Quaternion.LookRotation(human.position - free.position).eulerAngles.y, free.eulerAngles.y, 1);
        Assert.Equal(180, blocked.eulerAngles.y, 1);
        Game.Run(16);
        Assert.InRange(Vector3.Distance(human.position, GameObject.Find("AiNavigation").transform.position), 0, 0.01f);

        // Nothing in src calls these two: the test stands in for the prototype's missing caller.
        GameController controller = Engine.All<GameController>()[0];
        controller.AddScore(10);
        Assert.Equal("Score 10", controller.Score.text);
        UnityEngine.Object.Destroy(free.gameObject);
        // Destroy only takes effect at the end of a frame, so one frame runs before new ships are
        // created and counted.
        Game.Run(0.02f);
        controller.CreateNewAiShps();
        Game.Run(1);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("ShipAI").Length);

        Image finger = GameObject.Find("Finger").GetComponent<Image>();
        Game.Command("swipe 100 100 300 200");
        // At 0.12 seconds the finger is shown halfway along the swipe, (200, 150); after it ends
        // it hides at the end point.
        Game.Run(0.12f);
        Assert.True(finger.enabled);
        Assert.Equal(new Vector2(200, 150), ((RectTransform)finger.transform).anchoredPosition);
        Game.Run(0.4f);
        Assert.False(finger.enabled);
        Assert.Equal(new Vector2(300, 200), ((RectTransform)finger.transform).anchoredPosition);

        Game.Command("press QUIT");
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }
}
