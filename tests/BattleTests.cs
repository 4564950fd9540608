// The BattleMap and Tutorial scenes as the host plays them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a scene with Game.Start and advances it by seconds with Game.Run. It feeds
/// touches and button presses through Game.Command and ends by requiring Engine.Errors to be empty.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Read on every use, so it follows the ship through respawns and rejoins. While the ship is
    /// destroyed after a pause, it tests as false.
    /// </summary>
    internal static GameObject Me => PhotonController.MY_SHIP;
    /// <summary>
    /// Scene scripts are components on the object tagged _Scripts.
    /// </summary>
    internal static T S<T>() => GameObject.FindGameObjectWithTag("_Scripts").GetComponent<T>();
    /// <summary>
    /// Rebuilt on each use from ALL_SHIPS, and it includes inactive AI ships.
    /// </summary>
    internal static List<GameObject> Ai => PhotonController.ALL_SHIPS.Where(s => s.GetComponent<ShipController>().IsAi).ToList();
    private static ShipController Ship => Me.GetComponent<ShipController>();
    private static ShipGameStats Stats(GameObject ship) => ship.GetComponent<ShipGameStats>();
    private static int Id(GameObject ship) => ship.GetComponent<PhotonView>().viewID;
    /// <summary>
    /// The dot is clamped because rounding can push a normalized dot just past ±1, where Acos gives
    /// NaN. A zero vector normalizes to zero, so it measures 90°.
    /// </summary>
    private static float Angle(Vector3 a, Vector3 b) => Mathf.Acos(Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;

    /// <summary>
    /// Game.Screen gives lines of the form path: text. For example, BattleCanvas/Ping: 50 yields
    /// 50. The result is null when no line has that path, which the tests use to check that
    /// something is gone.
    /// </summary>
    internal static string Text(string path)
    {
        return Game.Screen().Where(l => l.StartsWith(path + ": ")).Select(l => l.Substring(path.Length + 2)).FirstOrDefault();
    }

    internal static void Battle(float settle = 5)
    {
        // A fixed seed makes the scene's UnityEngine.Random draws repeat from run to run.
        UnityEngine.Random.InitState(7);
        Game.Start("BattleMap", settle);
    }

    private static List<GameObject> Balls(bool longRange)
    {
        ParticleEfects fx = S<ParticleEfects>();
        // Only active balls fired through this player's PhotonView count. The two pools keep the
        // shooter's view on different ball components.
        return (longRange ? fx.LongRangeBalls : fx.ShortRangeBalls).Where(b => b.activeSelf && (longRange
            ? b.GetComponent<BallLongRange>().ShootersPhotonView : b.GetComponent<BallShortRange>().ShootersPhotonView) == Me.GetComponent<PhotonView>()).ToList();
    }

    // Keeps one AI ship still and the others out of the way.
    private static GameObject Target(Vector3 at)
    {
        // First throws if no AI ship is active. The other AI ships are deactivated, not destroyed,
        // so Ai still lists them.
        GameObject target = Ai.First(a => a.activeSelf);
        foreach (GameObject other in Ai.Where(a => a != target))
            other.SetActive(false);
        target.GetComponent<AI>().MapEnd();
        target.GetComponent<ShipController>().Speed = 0;
        target.transform.position = at;
        return target;
    }

    [Fact]
    public void JoinBattle()
    {
        // With no settling time, the saved speed upgrade and bonus are in place before the join
        // runs.
        Battle(0);
        SecurePlayerPrefs.SetFloat("SpeedUpgrade", 27);
        SecurePlayerPrefs.SetInt("Bonus", 2);
        Game.Run(0.04f);
        // The messages change over these short runs: connected after 0.04 s, joining after 0.02 s
        // more, and the tip gone 0.04 s after that.
        Assert.NotEmpty(Text("BattleCanvas/Tip"));
        Assert.Equal("CONNECTED TO THE SERVER", Text("BattleCanvas/PhotonMsgPanel/PhotonMsg"));
        Game.Run(0.02f);
        Assert.Equal("JOINING BATTLE", Text("BattleCanvas/PhotonMsgPanel/PhotonMsg"));
        Game.Run(0.04f);
        Assert.Null(Text("BattleCanvas/Tip"));
        Assert.True(PhotonNetwork.isMasterClient);
        BattleMap map = S<BattleMap>();
        Assert.Equal(map.Maps[map.MapsIndex].MapName, map.CurrentMap.name);
        Assert.InRange(map.GetMapTimeInSeconds(), 58, 600);
        Assert.InRange(Ai.Count, 4, 8);
        Assert.All(Ai, a => Assert.Matches("^GUEST_[0-9]{6}$", Stats(a).Name));
        Assert.True(S<UI_Battle>().GameInfo.activeSelf);
        Game.Run(3.1f);
        Assert.Equal("Etruscan(Clone)", Me.name);
        // The saved upgrade of 27 becomes a speed of 27 / 3.6 = 7.5.
        Assert.Equal(27 / 3.6f, Ship.Speed, 3);
        Assert.Equal(200, Ship.CurentHealth);
        Assert.Contains(map.SpawnPlaces, p => Vector3.Distance(p.position, Me.transform.position) < 2);
        Assert.Equal(PhotonController.MY_SHIP_NAME, Stats(Me).Name);
        Assert.Equal(PhotonController.MY_SHIP_NAME, Text("BattleCanvas/MyName"));
        Assert.False(S<UI_Battle>().GameInfo.activeSelf);
        Assert.True(S<UI_Battle>().ShootBtn.activeSelf && S<UI_Battle>().ShortRangeRightBtn.activeSelf);
        Assert.Equal("50", Text("BattleCanvas/Ping"));
        int ai = Ai.Count;
        Game.Run(25);
        // After 25 more seconds there must be more AI ships, unless the count already stood at 8,
        // the top of the allowed 4 to 8.
        Assert.True(Ai.Count > ai || ai == 8);
        // Pausing removes the player's ship, so Me tests false. Resuming and then 3.2 s bring it
        // back, with this client the master again.
        Engine.SendToAll("OnApplicationPause", true);
        Game.Run(0.1f);
        Assert.False(Me);
        Engine.SendToAll("OnApplicationPause", false);
        Game.Run(3.2f);
        Assert.True(Me && Me.activeSelf && PhotonNetwork.isMasterClient);
        Assert.InRange(Ai.Count, 4, 8);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Steer()
    {
        Battle();
        Gun deck = Me.GetComponent<HUDController>().DeckGun;
        // A 500-pixel sideways swipe on the 1280-wide screen must turn the deck gun's camera pivot
        // and its second gun to 60°, within 1°.
        Game.Command("swipe 640 300 1140 300");
        Game.Run(0.5f);
        Assert.Equal(60, deck.GunCameraPivot.localEulerAngles.y, 1);
        Assert.Equal(60, deck.Guns[1].localEulerAngles.y, 1);

        Material shadow = Me.GetComponent<ShipShadow>().ShadowPlane.GetComponent<Renderer>().sharedMaterial;
        Vector2 offset = shadow.textureOffsets["_MainTex"];
        // A tap on the water puts the direction flag at height 0. Because to is fixed here, after
        // 4 s the bow must point more than 10° closer to where the flag was, the flag must be
        // hidden and the shadow texture must have moved.
        Game.Command("tap 1000 300");
        Game.Run(0.02f);
        Transform flag = Ship.DirectionFlag;
        Assert.True(flag.gameObject.activeSelf);
        Assert.Equal(0, flag.position.y, 3);
        Vector3 to = flag.position - Me.transform.position;
        float off = Angle(Me.transform.forward, to);
        Game.Run(4);
        Assert.False(flag.gameObject.activeSelf);
        Assert.True(Angle(Me.transform.forward, to) < off - 10);
        Assert.NotEqual(offset, shadow.textureOffsets["_MainTex"]);
        // A cancelled swipe must leave no error behind.
        Input.QueueSwipe(640, 300, 900, 300, TouchPhase.Canceled);
        Game.Run(1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LongRangeFire()
    {
        Battle();
        // The ship is stopped before the crosshair's water point is taken, and the target is
        // placed 0.2 ahead of that point.
        Ship.Speed = 0;
        Transform cam = Camera.main.transform;
        // Casts from the camera through its Croshair child, onto the water layer only, up to a
        // distance of 1000.
        Physics.Raycast(cam.position, cam.FindChild("Croshair").position - cam.position, out RaycastHit hit, 1000, 1 << Maps.WaterLayer);
        GameObject target = Target(hit.point + Me.transform.forward * 0.2f);
        BallLongRangePath.ShootPath path = Me.GetComponentInChildren<BallLongRangePath>().SpList[0];
        Vector3 aim = hit.point - path.ShootPathTra.position;
        // The first shoot path must point within 2° of the aim, with both measured flat.
        Assert.True(Angle(path.ShootPathTra.forward, new Vector3(aim.x, 0, aim.z)) < 2);
        // Two presses with no Game.Run between them must give two live balls.
        Game.Command("press ButtonLongRange");
        Game.Command("press ButtonLongRange");
        Assert.Equal(2, Balls(true).Count);
        Assert.True(S<UI_Battle>().LongRangShootIndicator.fillAmount > 0.9f);
        Game.Run(3.2f);
        ShipController victim = target.GetComponent<ShipController>();
        Assert.True(victim.CurentHealth < victim.Health);
        Assert.True(victim.Flames.childCount > 0);
        // Points must reach at least the damage reward, and 2.5 s later PlayerStats.ZLATO must
        // equal the points.
        Assert.True(Stats(Me).Points >= victim.DamageReward);
        Game.Run(2.5f);
        Assert.Equal(Stats(Me).Points, PlayerStats.ZLATO);

        Game.Run(2);
        // After a vertical swipe from y 200 to y 600, the next ball's flat distance from the
        // cannon's SpawnBall must be 149 to 152 after 4 s.
        Game.Command("swipe 640 200 640 600");
        Game.Run(0.5f);
        Vector3 from = Me.GetComponent<HUDController>().DeckGun.Guns[0].FindChild("Cannon Holder/Cannon/SpawnBall").position;
        Game.Command("press ButtonLongRange");
        Game.Run(4);
        Vector3 end = Balls(true)[0].GetComponent<BallLongRange>().CannonBall.position - from;
        Assert.InRange(new Vector3(end.x, 0, end.z).magnitude, 149, 152);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShortRangeFire()
    {
        Battle();
        HUDController hud = Me.GetComponent<HUDController>();
        // Switching to the left gun must, within 1.1 s, move the camera onto its place, hide the
        // first of ObjectsToHide, show the shoot paths and create exactly 3 hit indicators.
        Game.Command("press ShortRangeLeftBtn");
        Game.Run(1.1f);
        Assert.Equal(hud.LeftGun.PlaceForCamera, Camera.main.transform.parent);
        Assert.False(hud.ObjectsToHide[0].activeSelf);
        Assert.All(hud.LeftGun.GetComponent<BallShortRangePath>().ShootPaths, p => Assert.True(p.activeSelf));
        Assert.Equal(3, Engine.All<Transform>().Count(t => t.name == "HitIndicator(Clone)"));
        Game.Command("press ButtonShortRange");
        Assert.Single(Balls(false));
        // The ball leaves from the left side, within 1° of the ship's -right.
        Assert.True(Angle(-Me.transform.right, Balls(false)[0].transform.forward) < 1);
        // 51 shots sent straight through the gun's RPC, without the button, must bring this
        // player's live balls to 52, with the pool's last entry among them.
        for (int shot = 0; shot < 51; shot++)
            hud.LeftGun.photonView.RpcSecure("ShootSR", PhotonTargets.All, true, Vector3.zero, Quaternion.identity, 0f, 10f, 1);
        Assert.Equal(52, Balls(false).Count);
        Assert.True(S<ParticleEfects>().ShortRangeBalls.Last().activeSelf);
        // A ball started 15 to the right of the ship and 5 up, aimed back across it, must show its
        // FireBall after 0.7 s.
        hud.LeftGun.photonView.RpcSecure("ShootSR", PhotonTargets.All, true, Me.transform.position + Me.transform.right * 15 + Vector3.up * 5,
            Quaternion.LookRotation(-Me.transform.right), 0f, 30f, 1);
        GameObject across = S<ParticleEfects>().ShortRangeBalls.Last(b => b.activeSelf);
        Game.Run(0.7f);
        Assert.True(across.GetComponent<BallShortRange>().FireBall.activeSelf);
        // Going back to the long-range gun undoes the switch: the hidden object returns, the shoot
        // button is ButtonLongRange and the paths are hidden.
        Game.Command("press LongRangBtn");
        Assert.True(hud.ObjectsToHide[0].activeSelf);
        Assert.Equal("ButtonLongRange", S<UI_Battle>().ShootBtn.name);
        Assert.All(hud.LeftGun.GetComponent<BallShortRangePath>().ShootPaths, p => Assert.False(p.activeSelf));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeathAndRespawn()
    {
        Battle();
        GameObject killer = Ai[0];
        int kills = Stats(killer).Kills;
        PhotonView view = Me.GetComponent<PhotonView>();
        // A fill of 0.7 after 30 damage fits a full health of 100. The total of 30 + 80 + 80 = 190
        // goes past it, so the killer gains one kill and this player one death.
        view.RPC("ApplyDamage", PhotonTargets.All, 30, Id(killer));
        Assert.Equal(0.7f, Ship.HealthBar.fillAmount, 3);
        // The health bar must be the Image on the scene object named Health.
        Assert.Same(Ship.HealthBar, GameObject.Find("Health").GetComponent<Image>());
        view.RPC("ApplyDamage", PhotonTargets.All, 80, Id(killer));
        view.RPC("ApplyDamage", PhotonTargets.All, 80, Id(killer));
        Assert.Equal(kills + 1, Stats(killer).Kills);
        Assert.Equal(1, Stats(Me).Deaths);
        Assert.False(Me.activeSelf);
        Assert.Null(Camera.main.transform.parent);
        // The newest ExplosionShip is this ship's wreck.
        GameObject wreck = Engine.All<ExplosionShip>().Last().gameObject;
        Game.Run(0.6f);
        Assert.All(wreck.transform.FindChild("Parts").Cast<Transform>(), p => Assert.NotNull(p.GetComponent<ExplosionShipParts>()));
        Game.Run(3);
        // After 3 more seconds no collider may remain under the wreck. Part0 must have sunk below
        // 0, and Flying5 below 0.5.
        Assert.All(wreck.GetComponentsInChildren<Collider>(), c => Assert.Fail("part still flying: " + c.name));
        Assert.True(wreck.transform.FindChild("Parts/Part0").position.y < 0 && wreck.transform.FindChild("Flying5").position.y < 0.5f);
        // 6.5 s later the ship must be back at full health on a spawn place.
        Game.Run(6.5f);
        Assert.True(Me.activeSelf);
        Assert.Equal(Ship.Health, Ship.CurentHealth);
        Assert.Contains(S<BattleMap>().SpawnPlaces, p => Vector3.Distance(p.position, Me.transform.position) < 2);

        // An AI ship 10 ahead is rammed within one step. It loses as much health as this ship's
        // full health, and this ship dies a second time.
        GameObject ram = Target(Me.transform.position + Me.transform.forward * 10);
        int health = ram.GetComponent<ShipController>().CurentHealth;
        Game.Run(0.02f);
        Assert.Equal(health - Ship.Health, ram.GetComponent<ShipController>().CurentHealth);
        Assert.Equal(2, Stats(Me).Deaths);
        // After 10.1 s, moving onto the map's Mountain must count a third death within one step.
        Game.Run(10.1f);
        Me.transform.position = S<BattleMap>().CurrentMap.transform.FindChild("Mountain").position;
        Game.Run(0.02f);
        Assert.Equal(3, Stats(Me).Deaths);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AiShips()
    {
        Battle();
        // An AI ship 120 to the right is held still, with a long-range reach of 250 so that this
        // ship is within it.
        GameObject ai = Target(Me.transform.position + Me.transform.right * 120);
        ai.GetComponent<ShipController>().RespawnShip(ai.transform);
        ai.GetComponent<ShipController>().Speed = 0;
        ai.transform.FindChild("TurnOnLevelOfDetails/LongRangeGun").GetComponent<Gun>().MaxRange = 250;
        Game.Run(10.5f);
        Transform aim = Me.transform.FindChild("TargetPoint");
        // TargetPoint leads this ship by three times its speed plus 5, within 2; at a speed of
        // 7.5, that is 27.5.
        Assert.InRange(aim.localPosition.z, Ship.Speed * 3 + 5 - 2, Ship.Speed * 3 + 5 + 2);
        // The AI must have fired at least one long-range ball, and its direction flag must lie
        // within 80 of this ship.
        Assert.Contains(S<ParticleEfects>().LongRangeBalls, b => b.GetComponent<BallLongRange>().ShootersPhotonView == ai.GetComponent<PhotonView>());
        Assert.True(Vector3.Distance(ai.GetComponent<ShipController>().DirectionFlag.position, Me.transform.position) < 80);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Scoreboard()
    {
        Battle(0.2f);
        // A second player named BOB, with 9999 points, must take the scoreboard's first row,
        // showing 7 kills.
        PhotonPlayer bob = PhotonServer.AddPlayer();
        GameObject bobShip = PhotonServer.InstantiateFor(bob, "Nina", Vector3.zero, Quaternion.identity);
        bobShip.GetComponent<PhotonView>().RPC("sincMyStats", PhotonTargets.All, "BOB", 9999, 7, 1);
        Assert.Equal("BOB", Text("BattleCanvas/GameInfo/0/Name"));
        Assert.Equal("7", Text("BattleCanvas/GameInfo/0/Kills"));
        // Adding points must send sincPoints to BOB with this ship's view id.
        Stats(Me).AddPoints(5);
        Assert.Contains(PhotonServer.Sent, m => m.Target == bob && m.Method == "sincPoints" && m.ViewID == Id(Me));
        Game.Run(4);
        Transform bar = bobShip.GetComponent<GuiFollow>().HealthBar.transform.parent;
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("BOB", bobShip.GetComponent<GuiFollow>().PlayerNameTxt.text);
        Vector3 screen = Camera.main.WorldToScreenPoint(bobShip.GetComponent<GuiFollow>().ParentP.position);
        // The floating bar's anchored x is its screen x minus 640, half of the 1280-wide screen.
        Assert.Equal(screen.x - 640, ((RectTransform)bar).anchoredPosition.x, 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MapRound()
    {
        Battle();
        BattleMap map = S<BattleMap>();
        int index = map.MapsIndex;
        // Three kills, a 6 s restart time and a timer started now end the round on the next step.
        // The end sound plays, the countdown shows, the shoot button hides and every ship goes
        // inactive.
        Stats(Me).Kills = 3;
        map.RestartMapTimeInSeconds = 6;
        map.StartMapTimer(DateTime.UtcNow);
        Game.Run(0.02f);
        Assert.True(S<PhotonController>().MapEndSound.isPlaying);
        Assert.StartsWith("NEXT MAP IN: 0:0", Text("BattleCanvas/GameInfo/NextMapTime"));
        Assert.False(S<UI_Battle>().ShootBtn.activeSelf);
        Assert.All(PhotonController.ALL_SHIPS, s => Assert.False(s.activeSelf));
        Game.Run(5.1f);
        // After 5.1 s, PlayerStats.ZLATO must be 60.
        Assert.Equal(60, PlayerStats.ZLATO);
        // Setting the map time to now lets the next map come. The loop stops once MapsIndex moves,
        // or after 150 steps of 0.02 s.
        map.SetMapTime(DateTime.UtcNow);
        for (int i = 0; i < 150 && map.MapsIndex == index; i++)
            Game.Run(0.02f);
        Game.Run(0.04f);
        // The index advances by one and wraps after the last map. Kills reset to 0, the ships
        // return and this ship starts at the first spawn place.
        Assert.Equal((index + 1) % map.Maps.Length, map.MapsIndex);
        Assert.False(map.IsMapRestarting);
        Assert.Equal(0, Stats(Me).Kills);
        Assert.All(PhotonController.ALL_SHIPS, s => Assert.True(s.activeSelf));
        Assert.True(Vector3.Distance(map.SpawnPlaces[0].position, Me.transform.position) < 1);
        Assert.NotNull(Text("BattleCanvas/MapTimeValue"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OtherPlayers()
    {
        Battle();
        // Waits up to 90 s for 9 ships to be in play.
        for (int i = 0; i < 90 && PhotonController.ALL_SHIPS.Count < 9; i++)
            Game.Run(1);
        int ai = Ai.Count;
        // A joining player takes the place of one AI ship. That player must be sent the map and
        // time, the guns and the spawn call, plus as many sincMyStats calls as there were AI ships
        // before the join.
        Game.Command("join");
        PhotonPlayer other = PhotonNetwork.otherPlayers[0];
        Assert.Equal(ai - 1, Ai.Count);
        string[] sent = PhotonServer.Sent.Where(m => m.Target == other).Select(m => m.Method).ToArray();
        Assert.Contains("updateMapAndTime", sent);
        Assert.Contains("sincGuns", sent);
        Assert.Equal(ai, sent.Count(m => m == "sincMyStats"));
        Assert.Contains("spawnMyShip", sent);

        GameObject ship = PhotonServer.InstantiateFor(other, "Nina", Vector3.zero, Quaternion.identity);
        Stats(ship).ShowGameStats();
        // A ping of 1500 shows the warning and hands master to the other player. Removing that
        // player destroys its ship and returns master to this client.
        PhotonServer.Ping = 1500;
        Game.Run(1);
        Assert.Equal("PING IS TOO HIGH", Text("BattleCanvas/PingIsToHigh"));
        Assert.False(PhotonNetwork.isMasterClient);
        PhotonServer.Ping = 50;
        PhotonServer.RemovePlayer(other);
        Game.Run(0.02f);
        Assert.False(ship);
        Assert.True(PhotonNetwork.isMasterClient);
        // The scoreboard then fills ai of its 10 name rows.
        Assert.Equal(ai, Enumerable.Range(0, 10).Count(i => S<UI_Battle>().GameInfo.transform.FindChild(i + "/Name").GetComponent<Text>().text != ""));
        // A disconnect shows DISCONNECTED, and a fresh start against a full server shows SERVER IS
        // FULL.
        PhotonServer.Disconnect();
        Game.Run(0.02f);
        Assert.Equal("DISCONNECTED", Text("BattleCanvas/PhotonMsgPanel/PhotonMsg"));

        Game.Start("BattleMap", 0);
        PhotonServer.Full = true;
        Game.Run(0.1f);
        Assert.Equal("SERVER IS FULL", Text("BattleCanvas/PhotonMsgPanel/PhotonMsg"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BattleSounds()
    {
        Battle();
        AudioController audio = S<AudioController>();
        // A ship hit spawns an emitter at the given point, playing one of ShipHits. The emitter
        // must be gone one 0.02 s step after its clip ends.
        audio.PlayShipHit(new Vector3(1, 2, 3));
        AudioSource emitter = Engine.All<AudioSource>().Last(a => a.name == "AudioEmiter(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), emitter.transform.position);
        Assert.Contains(emitter.clip, audio.ShipHits);
        Assert.True(emitter.isPlaying);
        Game.Run(emitter.clip.length + 0.02f);
        Assert.False(emitter);

        // A water splash must play one of its own Clips after one step.
        Transform splash = UnityEngine.Object.Instantiate(ParticleEfects.WATERSPLASH);
        Game.Run(0.02f);
        Assert.True(splash.GetComponent<AudioSource>().isPlaying);
        Assert.Contains(splash.GetComponent<AudioSource>().clip, splash.GetComponent<ParticlePlayRandomSound>().Clips);

        AudioSource ropes = Me.GetComponent<AudioSource>();
        Gun deck = Me.GetComponent<HUDController>().DeckGun;
        // The rope sound's volume depends on the camera distance d relative to max, the deck gun's
        // camera-to-pivot span: (1 - d / max · 0.5) · 0.2. That gives 0.2 at d = 0 and 0.1 at d =
        // max.
        float max = Vector3.Distance(deck.PlaceForCamera.position, deck.GunCameraPivot.position);
        Assert.True(ropes.isPlaying);
        Assert.Equal((1 - Vector3.Distance(Me.transform.position, Camera.main.transform.position) / max * 0.5f) * 0.2f, ropes.volume, 2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialRound()
    {
        Game.Start("Tutorial", 0.5f);
        // A pause and resume must leave the tutorial offline, with the ship at (0, -100, 0), and
        // then placed at (0, 0, -150) 1.1 s later.
        Engine.SendToAll("OnApplicationPause", true);
        Game.Run(0.1f);
        Engine.SendToAll("OnApplicationPause", false);
        Assert.True(PhotonNetwork.offlineMode);
        Assert.Equal(new Vector3(0, -100, 0), Me.transform.position);
        Game.Run(1.1f);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -150), Me.transform.position) < 1);
        // There are three AI targets, each moving more than 3 in a second. Sinking the first keeps
        // the Tutorial scene; sinking the other two ends it, saving Tutorial as 1 and loading
        // MainMenu.
        List<GameObject> targets = Ai;
        Assert.Equal(3, targets.Count);
        Vector3 start = targets[0].transform.position;
        Game.Run(1);
        Assert.True(Vector3.Distance(start, targets[0].transform.position) > 3);
        targets[0].GetComponent<PhotonView>().RPC("ApplyDamage", PhotonTargets.All, 999, Id(Me));
        Game.Run(5.1f);
        Assert.False(targets[0]);
        Assert.Equal("Tutorial", Engine.CurrentScene);
        foreach (GameObject target in targets.Skip(1))
            target.GetComponent<PhotonView>().RPC("ApplyDamage", PhotonTargets.All, 999, Id(Me));
        Game.Run(5.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Equal("MainMenu", Engine.CurrentScene);
        Assert.Empty(Engine.Errors);
    }
}
