// The BattleMap and Tutorial scenes: "_Scripts", the battle canvas, camera, water and pool, and the Resources prefabs of the
// six player ships and their AI twins, with balls, explosion and effects as blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using B = global::Build;

public static class BattleScene
{
    /// <summary>
    /// The position in this list is the index Ship uses to scale stats, so reordering changes every
    /// ship's numbers.
    /// </summary>
    private static readonly string[] Ships = { "Etruscan", "Greek_Scout", "Chinese_Junk", "Nina", "Hms_Surprise", "Black_Pearl" };
    /// <summary>
    /// A layer mask with only the water layer's bit set, shared by the HUD, camera and long-range
    /// aim.
    /// </summary>
    private const int water = 1 << Maps.WaterLayer;

    public static void Build(bool tutorial)
    {
        // Prefabs. UI prefabs need a RectTransform root, so they sit under a holder prefab.
        Transform holder = Engine.Prefab("BattleUiPrefabs").transform;
        GameObject splash = Effect("WaterSplash"), explosion = Effect("Explosion"), fire = Engine.Prefab("Fire");
        GameObject emitter = Engine.Prefab("AudioEmiter");
        B.Sound(emitter);
        GameObject longBall = Ball("BallLongRange"), shortBall = Ball("BallShortRange");
        GameObject hitIndicator = Engine.Prefab("HitIndicator");
        hitIndicator.SetActive(false);
        hitIndicator.AddComponent<MeshRenderer>();
        // The wreck is built after the splash so its ExplosionShip can point at the same splash
        // prefab.
        GameObject wreck = ShipExplosion(splash);
        // One health bar prefab, inactive, shared by every ship's GuiFollow: a 60×8 bar image with
        // the name text 15 units above it.
        GameObject bar = new GameObject("UI_HealthBar", typeof(RectTransform));
        bar.transform.SetParent(holder, false);
        bar.SetActive(false);
        bar.AddComponent<CanvasGroup>();
        B.Ui(bar.transform, "HealthBar", 60, 8).AddComponent<Image>();
        B.Text(bar.transform, "ShipName").transform.localPosition = new Vector3(0, 15, 0);
        // Each ship gets a player prefab and an "AI_" prefab, so six names give twelve prefabs.
        for (int i = 0; i < Ships.Length; i++)
        {
            Ship(Ships[i], i, false, bar, wreck, longBall, shortBall, hitIndicator);
            Ship(Ships[i], i, true, bar, wreck, longBall, shortBall, hitIndicator);
        }

        // The scene.
        GameObject scripts = B.Object("_Scripts");
        scripts.tag = "_Scripts";
        // The scripts object's PhotonView is given view ID 1 explicitly. The ship and gun
        // PhotonViews are added without setting one.
        scripts.AddComponent<PhotonView>().viewID = 1;
        PhotonController photon = scripts.AddComponent<PhotonController>();
        UI_Battle ui = scripts.AddComponent<UI_Battle>();
        BattleMap map = scripts.AddComponent<BattleMap>();
        ParticleEfects effects = scripts.AddComponent<ParticleEfects>();
        Tips tips = scripts.AddComponent<Tips>();
        AudioController audio = scripts.AddComponent<AudioController>();
        PlayerStats stats = scripts.AddComponent<PlayerStats>();
        photon.IsTutorial = tutorial;
        // SpawnTime is 3; PhotonController uses it, and its unit isn't shown here.
        photon.SpawnTime = 3;
        photon.MapEndSound = B.Sound(scripts);
        audio.AudioEmiter = emitter;
        audio.EnemyGuns = B.Clips();
        audio.LongRangeGuns = B.Clips();
        audio.ShortRangeGuns = B.Clips();
        audio.ShipHits = B.Clips();
        audio.ShipDestroyed = B.Clips(3);

        GameObject cam = B.Object("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 80, -450);
        cam.transform.LookAt(Vector3.zero);
        // The crosshair is a camera child 60 units ahead and 4 below the view centre, so it moves
        // with the camera.
        B.Object("Croshair", cam.transform, typeof(MeshRenderer)).transform.localPosition = new Vector3(0, -4, 60);

        GameObject sea = B.Object("WaterProDaytime", null, typeof(Water), typeof(MeshRenderer));
        sea.tag = "Water";
        sea.layer = Maps.WaterLayer;
        // A 5000×1×5000 box centred at −0.5 puts its top face at the water object's local height
        // 0. This is the collider the water mask hits.
        B.Box(sea, new Vector3(5000, 1, 5000)).center = new Vector3(0, -0.5f, 0);
        map.WaterGO = sea;
        map.Maps = Maps.Build();
        // Maps last 300 seconds, with 20 seconds before the next one starts.
        map.MapTimeInSeconds = 300;
        map.RestartMapTimeInSeconds = 20;

        effects.Pool = B.Object("Pool").transform;
        effects.Explosion = explosion.transform;
        effects.WaterSplash = splash.transform;
        effects.Fire = fire.transform;
        effects.BallLongRange = longBall;
        effects.BallShortRange = shortBall;

        // The battle canvas.
        Transform canvas = B.Canvas("BattleCanvas").transform;
        ui.GameInfo = B.Ui(canvas, "GameInfo", 600, 500);
        ui.GameInfo.SetActive(false);
        string[] columns = { "Name", "Score", "Kills", "Deaths" };
        // Ten score rows, each 40 high, run from y 200 down to −160. The four columns sit at x
        // −220, −70, 80 and 230.
        for (int i = 0; i < 10; i++)
        {
            Transform row = B.Ui(ui.GameInfo.transform, i.ToString(), 600, 40).transform;
            row.localPosition = new Vector3(0, 200 - 40 * i, 0);
            for (int c = 0; c < columns.Length; c++)
                B.Text(row, columns[c]).transform.localPosition = new Vector3(-220 + 150 * c, 0, 0);
        }
        ui.GameInfoNextMapTime = B.Text(ui.GameInfo.transform, "NextMapTime");
        ui.GameInfoNextMapTime.transform.localPosition = new Vector3(0, -230, 0);
        ui.MapTimeValue = Hud(canvas, "MapTimeValue", 0, 330);
        ui.MapTimeValue.gameObject.SetActive(false);

        // The order fixes the fields below: index 0 is the shoot button, 1 the long-range button,
        // and 2 and 3 the left and right broadsides. The names match the drag buttons placed in
        // the main menu's GameButtonsPanel.
        string[] buttons = { "ButtonLongRange", "LongRangBtn", "ShortRangeLeftBtn", "ShortRangeRightBtn" };
        GameObject[] made = new GameObject[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            made[i] = B.Ui(canvas, buttons[i], 120, 120);
            BattleButtons battleButton = made[i].AddComponent<BattleButtons>();
            // Build.Button is given the canvas and the same name as the object just made, and
            // wires its click to that object's BattleButtons.
            B.Button(canvas, buttons[i], battleButton.ClickBattleButton);
            made[i].SetActive(false);
        }
        ui.ShootBtn = made[0];
        ui.LongRangBtn = made[1];
        ui.ShortRangeLeftBtn = made[2];
        ui.ShortRangeRightBtn = made[3];
        // Each reload indicator is a full-size image child of its button, so it is hidden and
        // shown with the button.
        ui.LongRangShootIndicator = B.Ui(made[1].transform, "LongRangeReload", 120, 120).AddComponent<Image>();
        ui.ShortRangeLeftShootIndicator = B.Ui(made[2].transform, "LeftReload", 120, 120).AddComponent<Image>();
        ui.ShortRangeRightShootIndicator = B.Ui(made[3].transform, "RightReload", 120, 120).AddComponent<Image>();

        B.Ui(canvas, "Health", 300, 20).AddComponent<Image>().transform.localPosition = new Vector3(-480, 330, 0);
        Hud(canvas, "MyName", -480, 300);
        stats.ZlatoTxt = Hud(canvas, "Gold", 560, 330);
        // The gold text's Animator is shared by all ten gold pop-ups below as MyGoldAnim.
        Animator goldAnim = stats.ZlatoTxt.gameObject.AddComponent<Animator>();
        stats.NivoTxt = Hud(canvas, "Level", 560, 300);
        GameObject nameInput = B.Ui(canvas, "NameInput");
        nameInput.SetActive(false);
        stats.ImeInput = nameInput.AddComponent<InputField>();

        GameObject msgPanel = B.Ui(canvas, "PhotonMsgPanel", 600, 100);
        msgPanel.SetActive(false);
        photon.PhotonMsg = B.Text(msgPanel.transform, "PhotonMsg");
        photon.PhotonMsg.gameObject.SetActive(false);
        Hud(canvas, "PingLbl", 480, -330).text = "PING";
        ui.PhotonPing = Hud(canvas, "Ping", 560, -330);
        ui.PingIsToHigh = Hud(canvas, "PingIsToHigh", 0, 250).gameObject;
        ui.PingIsToHigh.GetComponent<Text>().text = "PING IS TOO HIGH";
        ui.PingIsToHigh.SetActive(false);
        tips.TipsTxt = Hud(canvas, "Tip", 0, -250);
        tips.TipsList = new[] { "TAP ON THE WATER TO STEER YOUR SHIP", "SWIPE TO AIM YOUR GUNS", "USE THE BROADSIDES AT SHORT RANGE" };

        // A pool of ten inactive gold pop-ups, each with its own text.
        effects.GoldsToGet = new List<GameObject>();
        for (int i = 0; i < 10; i++)
        {
            GameObject gold = B.Ui(canvas, "GoldToGet" + i, 60, 30);
            gold.SetActive(false);
            EarnedGold earned = gold.AddComponent<EarnedGold>();
            earned.GoldTxt = B.Text(gold.transform, "GoldTxt");
            earned.MyGoldAnim = goldAnim;
            effects.GoldsToGet.Add(gold);
        }

        if (tutorial)
        {
            photon.TutorialSpawnPoint = B.Object("TutorialSpawnPoint").transform;
            // The tutorial spawn point is 150 units behind the origin, facing along +z by default.
            photon.TutorialSpawnPoint.position = new Vector3(0, 0, -150);
            Tutorial lesson = scripts.AddComponent<Tutorial>();
            // This must match the prefab name Ship builds for the AI Etruscan ("AI_" + name).
            lesson.AiShipPrefab = "AI_Etruscan";
            lesson.TargetPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                Transform point = B.Object("TutorialTarget" + i).transform;
                // The three targets alternate sides and step 60 forward: (−120,0,0) yawed 90,
                // (120,0,60) yawed −90, (−120,0,120) yawed 90. Each faces in toward x = 0.
                point.position = new Vector3(i % 2 == 0 ? -120 : 120, 0, 60 * i);
                point.rotation = Quaternion.Euler(0, i % 2 == 0 ? 90 : -90, 0);
                lesson.TargetPoints[i] = point;
            }
        }
    }

    private static Text Hud(Transform canvas, string name, float x, float y)
    {
        Text text = B.Text(canvas, name);
        text.transform.localPosition = new Vector3(x, y, 0);
        return text;
    }

    private static GameObject At(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = B.Object(name, parent, components);
        go.transform.localPosition = position;
        return go;
    }

    private static GameObject Effect(string name)
    {
        GameObject go = Engine.Prefab(name);
        B.Sound(go);
        // Each effect plays one of three clips picked by ParticlePlayRandomSound through its own
        // sound source.
        go.AddComponent<ParticlePlayRandomSound>().Clips = B.Clips(3);
        return go;
    }

    private static GameObject Ball(string name)
    {
        GameObject go = Engine.Prefab(name);
        // Ball prefabs are inactive. Under CannonBall sit the smoke trail and fire ball, and the
        // close and far sounds sit beside it under the root.
        go.SetActive(false);
        Transform cannonBall = B.Object("CannonBall", go.transform, typeof(MeshRenderer)).transform;
        B.Object("Smoke Trail", cannonBall, typeof(ParticleEmitter));
        GameObject fireBall = B.Object("FireBall", cannonBall, typeof(MeshRenderer));
        AudioSource close = B.Sound(B.Object("CloseSound", go.transform)), far = B.Sound(B.Object("FarSound", go.transform));
        if (name == "BallLongRange")
        {
            BallLongRange ball = go.AddComponent<BallLongRange>();
            ball.FlightTime = 3;
            // The mask has only bit 2 set, meaning layer 2 alone.
            ball.IgnoreRaycast = 1 << 2;
            ball.CannonBall = cannonBall;
            ball.FireBall = fireBall;
            ball.CloseSound = close;
            ball.FarSound = far;
            ball.CloseSounds = B.Clips();
            ball.FarSounds = B.Clips();
        }
        else
        {
            BallShortRange ball = go.AddComponent<BallShortRange>();
            ball.IgnoreRaycast = 1 << 2;
            ball.CannonBall = cannonBall;
            ball.FireBall = fireBall;
            ball.CloseSound = close;
            ball.FarSound = far;
            ball.CloseSounds = B.Clips();
            ball.FarSounds = B.Clips();
        }
        return go;
    }

    private static GameObject ShipExplosion(GameObject splash)
    {
        GameObject go = Engine.Prefab("ShipExplosion");
        B.Sound(go);
        go.AddComponent<ParticlePlayRandomSound>().Clips = B.Clips();
        ExplosionShip blast = go.AddComponent<ExplosionShip>();
        blast.Ship = B.Object("Parts", go.transform);
        blast.ExForce = 1000;
        blast.Radius = 20;
        blast.BelowDistance = 5;
        blast.WaterSplash = splash;
        // Parts 0 to 3 go under "Parts" with smoke. Items 4 and 5 (named Flying4 and Flying5) go
        // under the root with FlyingParts. Their x runs −7.5, −4.5, −1.5, 1.5, 4.5, 7.5, y
        // alternates 3 and 4, and z alternates 4 and −4.
        for (int i = 0; i < 6; i++)
        {
            GameObject part = At((i < 4 ? "Part" : "Flying") + i, i < 4 ? blast.Ship.transform : go.transform,
                new Vector3(-7.5f + 3 * i, 3 + i % 2, 4 - 8 * (i % 2)), typeof(Rigidbody), typeof(MeshRenderer));
            B.Box(part, Vector3.one);
            if (i < 4)
                B.Object("Smoke", part.transform, typeof(EllipsoidParticleEmitter));
            else
                part.AddComponent<FlyingParts>();
        }
        return go;
    }

    private static void Ship(string name, int index, bool ai, GameObject bar, GameObject wreck, GameObject longBall, GameObject shortBall, GameObject hitIndicator)
    {
        GameObject go = Engine.Prefab(ai ? "AI_" + name : name);
        Transform t = go.transform;
        go.AddComponent<PhotonView>();
        ShipController ship = go.AddComponent<ShipController>();
        GuiFollow gui = go.AddComponent<GuiFollow>();
        go.AddComponent<ShipGameStats>();
        ship.IsAi = ai;
        ship.ShipExplosion = wreck;
        // Stats grow with the ship's index. Speed is (20 + index) km/h divided by 3.6 into m/s:
        // 5.56 for index 0 and 6.94 for index 5. Turn rate runs 5 to 7.5, health 100 to 200 and
        // damage reward 10 to 35.
        ship.Speed = (20 + index) / 3.6f;
        ship.RotationSpeed = 5 + index * 0.5f;
        ship.Health = ship.CurentHealth = 100 + 20 * index;
        ship.DamageReward = 10 + 5 * index;
        ship.DirectionForward = At("DirectionForward", t, new Vector3(0, 0, 100)).transform;
        GameObject flag = B.Object("DirectionFlag", t, typeof(Animation), typeof(DirectionPointer));
        flag.SetActive(false);
        ship.DirectionFlag = flag.transform;
        ship.Flames = B.Object("Flames", t).transform;
        // The hull box lengthens by 2 per index, from 24 to 34, and is centred 2 units up.
        B.Box(B.Object("Colliders", t), new Vector3(8, 8, 24 + 2 * index), true).center = new Vector3(0, 2, 0);
        B.Object("TargetPoint", t).tag = "TargetPoint";
        gui.UI_HealthBar = bar;
        gui.ParentP = At("GuiPoint", t, new Vector3(0, 15, 0)).transform;
        ShipShadow shadow = go.AddComponent<ShipShadow>();
        shadow.ShadowPlane = B.Object("Shadow", t, typeof(MeshRenderer)).transform;
        shadow.ShadowPlane.GetComponent<Renderer>().sharedMaterial = new Material();
        go.AddComponent<Rigidbody>().isKinematic = true;
        // AI ships stop here with a single long-range gun under TurnOnLevelOfDetails and no HUD,
        // camera, side guns or aim paths.
        if (ai)
        {
            AI brain = go.AddComponent<AI>();
            brain.LongRangeGun = MakeGun(B.Path(t, "TurnOnLevelOfDetails").transform, "LongRangeGun", Gun.GunType.LongRangeGun, longBall);
            brain.choseDirectionSpeed = 3;
            brain.accuracy = 2;
            brain.collisionDistance = 50;
            brain.MountainsLayer = 1 << Maps.MountainLayer;
            brain.NumbOfLongRGuns = 2;
            return;
        }
        // On the player ship, the GuiFollow, rope sound, rope script, HUD and camera all start
        // disabled.
        gui.enabled = false;
        HUDController hud = go.AddComponent<HUDController>();
        MyCamera myCamera = go.AddComponent<MyCamera>();
        AudioSource ropes = B.Sound(go, 0.2f);
        ropes.enabled = false;
        go.AddComponent<SoundShipRopes>().enabled = false;
        go.AddComponent<ShipNetworkSpliter>();
        hud.enabled = myCamera.enabled = false;
        hud.MyCameraSpeed = 1;
        hud.Water = water;
        hud.ObjectsToHide = new[] { B.Object("Sails", t, typeof(MeshRenderer)) };
        myCamera.Ship = t;
        myCamera.Water = water;
        myCamera.Sensitivity = 1;
        // The deck gun gets two cannons and one aim path per cannon. Its paths stay active because
        // their gun is named DeckGun.
        hud.DeckGun = MakeGun(t, "DeckGun", Gun.GunType.LongRangeGun, longBall);
        hud.DeckGun.MaxRangeGraphic = B.Object("MaxRange", t, typeof(MeshRenderer)).transform;
        BallLongRangePath aim = hud.DeckGun.gameObject.AddComponent<BallLongRangePath>();
        aim.WaterLayer = water;
        aim.FlightTime = 3;
        aim.TimerPlus = 0.15f;
        aim.SpList = new List<BallLongRangePath.ShootPath>();
        foreach (Transform cannon in hud.DeckGun.Guns)
            aim.SpList.Add(new BallLongRangePath.ShootPath { ShootPathTra = PathMesh(cannon) });
        hud.LeftGun = MakeGun(t, "LeftGuns", Gun.GunType.LeftGuns, shortBall);
        hud.RightGun = MakeGun(t, "RightGuns", Gun.GunType.RightGuns, shortBall);
        foreach (Gun side in new[] { hud.LeftGun, hud.RightGun })
        {
            BallShortRangePath paths = side.gameObject.AddComponent<BallShortRangePath>();
            paths.enabled = false;
            paths.ShipLayer = 1;
            // FindChild relies on MakeGun having created "Cannon Holder/Cannon" under every
            // cannon. The first cannon's is used for the short-range aim.
            paths.SR_Gun = side.Guns[0].FindChild("Cannon Holder/Cannon");
            paths.TimerPlus = 0.05f;
            paths.HitIndicator = hitIndicator;
            paths.ShootPaths = new List<GameObject>();
            foreach (Transform cannon in side.Guns)
                paths.ShootPaths.Add(PathMesh(cannon).gameObject);
        }
    }

    // A gun with its cannons ("Cannon Holder/Cannon/SpawnBall" under each), camera pivot and the place for the camera.
    private static Gun MakeGun(Transform parent, string name, Gun.GunType type, GameObject ball)
    {
        bool deck = type == Gun.GunType.LongRangeGun;
        // side is −1 only for the left guns; the deck gun also gets 1, but the deck branches never
        // use it.
        float side = type == Gun.GunType.LeftGuns ? -1 : 1;
        // The deck gun sits at (0,4,6) facing forward. The side guns sit 3.5 out at height 3 and
        // are yawed ±90, so the left guns face −x and the right guns +x.
        GameObject go = At(name, parent, deck ? new Vector3(0, 4, 6) : new Vector3(3.5f * side, 3, 0), typeof(PhotonView));
        go.transform.localRotation = Quaternion.Euler(0, deck ? 0 : 90 * side, 0);
        Gun gun = go.AddComponent<Gun>();
        gun.ThisGun = type;
        // Each deck value is followed by its side value: damage 20/10, range 150/50, reload 7/4,
        // minimum range 20/0. These match the lowest values of the main menu's upgrades.
        gun.Damage = deck ? 20 : 10;
        gun.MaxRange = deck ? 150 : 50;
        gun.RateOfFire = deck ? 7 : 4;
        gun.MinRange = deck ? 20 : 0;
        gun.CannonBall = ball;
        gun.MaxRotY = deck ? 60 : 30;
        gun.MaxPosRotX = deck ? 20 : 10;
        gun.MaxNegRotX = deck ? -12 : -20;
        gun.GunCameraPivot = At(deck ? "DeckGunCamPivot" : name + "CamPivot", go.transform, new Vector3(0, 4, 0)).transform;
        gun.PlaceForCamera = At("PlaceForCamera", gun.GunCameraPivot, deck ? new Vector3(0, 10, -30) : new Vector3(0, 6, -18)).transform;
        gun.PlaceForCamera.localRotation = Quaternion.Euler(deck ? 10 : 8, 0, 0);
        gun.Guns = new List<Transform>();
        // The deck gun's two cannons run back along z at 0 and −12; each side's three cannons sit
        // across x at −8, 0 and 8. Every cannon gets a SpawnBall 2 units ahead inside Cannon
        // Holder/Cannon.
        for (int i = 0; i < (deck ? 2 : 3); i++)
        {
            Transform cannon = At("Gun" + i, go.transform, deck ? new Vector3(0, 0, -12 * i) : new Vector3(8 * i - 8, 0, 0)).transform;
            At("SpawnBall", B.Path(cannon, "Cannon Holder/Cannon").transform, new Vector3(0, 0, 2));
            gun.Guns.Add(cannon);
        }
        return gun;
    }

    // An aim path: a strip mesh of vertex pairs that the path scripts bend along the flight.
    private static Transform PathMesh(Transform cannon)
    {
        GameObject go = At("ShootPath", cannon, new Vector3(0, 0.5f, 0), typeof(MeshFilter), typeof(MeshRenderer));
        // Forty vertices make 20 left/right pairs at x −0.5 and 0.5, all starting at the origin.
        Vector3[] vertices = new Vector3[40];
        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0, 0);
        go.GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices };
        // Only paths whose cannon sits in the gun object named DeckGun start active; the side-gun
        // paths start hidden.
        go.SetActive(cannon.parent.name == "DeckGun");
        return go.transform;
    }
}
