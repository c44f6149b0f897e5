/*
 * Recreates the GamePlay and CharacterSelection scenes in code once Unity has loaded them, with an
 * object behind every field the scripts read. Open subscribes Build to SceneManager.sceneLoaded,
 * turns a level number into the GamePlay scene and loads it. Build then adds the ads manager and
 * the scene's own objects through Make. Every made or spawned object goes into the shared built
 * list, which Find, Named, FindComponent and Spawn search before the engine does, so inactive
 * objects stay reachable. Open has to come first for each scene, because it empties that list and
 * subscribes Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as Unity would load them with the references set in the
/// inspector: one object for each field that the scripts read.
/// </summary>
public static class Scenes
{
    public const string GamePlay = "GamePlay";

    /// <summary>
    /// Objects of the current scene in creation order, filled by Make and Spawn and emptied only by
    /// Open. Destroyed ones stay listed, so every search below skips them by their bool value.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();

    /// <summary>How many scenes have been built; a command that changes it has loaded a scene.</summary>
    public static int Loads { get; private set; }

    /// <summary>Opens the level to play, or the CharacterSelection scene, as the game's menus would.</summary>
    public static void Open(string argument)
    {
        // Without this, Find could hand back objects of the scene loaded before.
        built.Clear();
        // Removing before adding keeps exactly one subscription, so calling Open again does not
        // build each scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // A number picks a level and always loads GamePlay: "3" sets activeLevel to 3. Any other
        // text is loaded as the scene name, e.g. "CharacterSelection".
        if (int.TryParse(argument, out int level))
        {
            GameConstants.activeLevel = level;
            argument = GamePlay;
        }
        SceneManager.LoadScene(argument);
    }

    /// <summary>The object built under that name, active or not, or an active one of the game's.</summary>
    public static GameObject Find(string name)
    {
        // Searches from the end, so a Spawn copy or a later object of the same name wins over an
        // earlier one. Only when built has no live match does GameObject.Find search the engine,
        // and that finds active objects alone.
        return built.LastOrDefault(o => o && o.name == name) ?? GameObject.Find(name);
    }

    /// <summary>The object of that name, as Find gives it; a name that stands for none is refused.</summary>
    public static GameObject Named(string name)
    {
        // Throws instead of giving null, so a wrong name fails where it is asked for rather than
        // at a later use.
        return Find(name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>The scene's component of that type, on an active object if there is one.</summary>
    public static Component FindComponent(Type type)
    {
        // The type is known only at run time, so the generic GetComponent is closed over it by
        // reflection and invoked on each object.
        MethodInfo getComponent = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
        // Active objects rank first, and OrderBy keeps creation order among equals. So the first
        // active carrier wins, else the first inactive one, else null.
        return built.Where(o => o).OrderBy(o => o.activeInHierarchy ? 0 : 1)
            .Select(o => (Component)getComponent.Invoke(o, null)).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// Copies the object named prefab to the position and rotation of the object named at; an
    /// unknown name throws. The copy has no parent, so a prefab kept active under the inactive
    /// Prefabs holder comes out active. Adding it to built lets Find return it ahead of the prefab.
    /// </summary>
    public static GameObject Spawn(string prefab, string at)
    {
        Transform place = Named(at).transform;
        GameObject copy = UnityEngine.Object.Instantiate(Named(prefab), place.position, place.rotation);
        built.Add(copy);
        return copy;
    }

    /// <summary>
    /// Runs for every load while subscribed. Scenes other than the two built here stay empty and
    /// leave Loads unchanged. Both built scenes get the ads manager first, then their own objects.
    /// </summary>
    static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != GamePlay && scene.name != "CharacterSelection")
        {
            Debug.Log(scene.name + " holds no script of this project: it loads empty.");
            return;
        }
        Loads++;
        TsAdsManager ads = Make("AdsManager").AddComponent<TsAdsManager>();
        ads.PSBannerID = "YOUR_ADMOB_ANDROID_BANNER_ID";
        ads.PSInterstitialID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
        ads.PSUnityID = GameConstants.UnityAndroidAdID;
        if (scene.name == GamePlay) BuildGamePlay();
        else BuildCharacterSelection();
    }

    /// <summary>
    /// The single maker of scene objects, so each one lands in built. The parent is set before the
    /// position, which is a world one with y always 0. Passing active false hides the object and
    /// everything made under it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float z = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, 0, z);
        o.SetActive(active);
        built.Add(o);
        return o;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Button(string name, GameObject parent, Sprite sprite)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// Adds a box collider, a rigidbody (kinematic only when asked) and then the script T, which is
    /// returned so its fields can be set.
    /// </summary>
    static T Body<T>(GameObject o, bool kinematic = false) where T : Component, new()
    {
        o.AddComponent<BoxCollider>();
        o.AddComponent<Rigidbody>().isKinematic = kinematic;
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Exactly one mover is enabled: the spline mover by default, StraightTraffic when straight is
    /// set. The car controller starts disabled, and Traffic gets the shared manager and both flags.
    /// The car itself is always made active.
    /// </summary>
    static GameObject Car(string name, GameObject parent, GamePlayManager gpm, float x, float z, bool levelCar = false, bool helpCar = false, bool straight = false)
    {
        GameObject car = Make(name, parent, tag: "Traffic", x: x, z: z);
        car.AddComponent<BoxCollider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<SWS.splineMove>().enabled = !straight;
        car.AddComponent<StraightTraffic>().enabled = straight;
        car.AddComponent<RCC_CarControllerV3>().enabled = false;
        Traffic traffic = car.AddComponent<Traffic>();
        traffic.gpm = gpm;
        traffic.isLevelCar = levelCar;
        traffic.isHelpCar = helpCar;
        Make("wheels", car).AddComponent<AutoMoveAndRotate>();
        return car;
    }

    /// <summary>
    /// Objects are made so that each exists before its reference is handed over: manager scripts,
    /// then screen, prefabs, cameras, world and mission. Those made with active false start hidden.
    /// </summary>
    static void BuildGamePlay()
    {
        GameObject music = Make("Music", tag: "Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<BgSoundController>();
        RewardedVideo rewardedVideo = Make("RewardedVideo").AddComponent<RewardedVideo>();

        GameObject manager = Make("GameManager");
        GamePlayManager gpm = manager.AddComponent<GamePlayManager>();
        LevelManager lm = manager.AddComponent<LevelManager>();
        Timer timer = manager.AddComponent<Timer>();
        DialogScript dialog = manager.AddComponent<DialogScript>();
        // One GamePlayManager is shared by all four scripts and in turn holds the level manager,
        // timer and dialog, so these references run both ways.
        rewardedVideo.gpm = lm.gpm = timer.gpm = gpm;
        gpm.lm = lm;
        gpm.time = timer;
        gpm.dialogScript = dialog;
        // Four AudioSources sit on one object, so each sound is reached only through its field;
        // GetComponent<AudioSource> would always give the first.
        gpm.BtnSound = manager.AddComponent<AudioSource>();
        gpm.copDeathSound = manager.AddComponent<AudioSource>();
        gpm.civilianDeathSound = manager.AddComponent<AudioSource>();
        gpm.typeWriterSound = manager.AddComponent<AudioSource>();

        // The screen: the HUD (mainCanvas), the boxes and the panels.
        GameObject canvas = Make("Canvas");
        GameObject hud = gpm.mainCanvas = Make("HUD", canvas);
        gpm.playerCash = Label("cash", hud);
        timer.text = Label("timer", hud);
        gpm.kills = Label("kills", hud, "0");
        gpm.killbar = Make("killbar", hud);
        // Five inactive stars, star1 at index 0 through star5 at index 4.
        gpm.stars = Enumerable.Range(1, 5).Select(i => Make("star" + i, hud, false)).ToArray();
        // These get no field. UserHealth takes them by name below, which works because Make put
        // them in built.
        for (int i = 1; i <= 5; i++) Make("health" + i, hud);
        gpm.playerControls = Make("playerControls", hud);
        // Order matters: pistol 0, smg 1, shotgun 2, rifle 3, fists 4. So gunBtn starts on the
        // fists sprite, and attackBtn starts on punch.
        gpm.gunImg = new[] { "pistol", "smg", "shotgun", "rifle", "fists" }.Select(n => new Sprite { name = n }).ToArray();
        gpm.punch = new Sprite { name = "punch" };
        gpm.shoot = new Sprite { name = "shoot" };
        gpm.gunBtn = Button("gunBtn", gpm.playerControls, gpm.gunImg[4]).gameObject;
        gpm.attackBtn = Button("attackBtn", gpm.playerControls, gpm.punch).gameObject;
        gpm.ammoCount = Make("ammoCount", hud);
        gpm.carControls = Make("carControls", hud, false);
        gpm.enterCarBtn = Make("enterCarBtn", hud, false);
        gpm.exitCarBtn = Make("exitCarBtn", hud, false);
        gpm.health = Make("healthBar", hud).AddComponent<Slider>();
        gpm.health.value = 100;
        gpm.minimap = Make("minimap", canvas);
        dialog.dialogBox = Make("dialogBox", canvas, false);
        dialog.dialogText = Label("dialogText", dialog.dialogBox);
        dialog.objectiveBox = Make("objectiveBox", canvas, false);
        dialog.objectiveText = Label("objectiveText", dialog.objectiveBox);
        gpm.tutorial = Make("tutorial", canvas);
        gpm.rewardText = Label("rewardText", canvas);
        gpm.pausePanel = Make("pausePanel", canvas, false);
        gpm.levelFailPanel = Make("levelFailPanel", canvas, false);
        gpm.levelCompletePanel = Make("levelCompletePanel", canvas, false);
        gpm.nextBtn = Make("nextBtn", gpm.levelCompletePanel);
        gpm.confirmPanel = Make("confirmPanel", canvas, false);
        gpm.rateUsPanel = Make("rateUsPanel", canvas, false);
        gpm.unlockPanel = Make("unlockPanel", canvas, false);
        gpm.storePanel = Make("storePanel", canvas, false);
        gpm.notEnoughPanel = Make("notEnoughPanel", canvas, false);
        gpm.questionPanel = Make("questionPanel", canvas, false);
        gpm.gunStorePanel = Make("gunStorePanel", canvas, false);
        gpm.bulletStorePanel = Make("bulletStorePanel", canvas, false);
        gpm.inAppPanel = Make("inAppPanel", canvas, false);
        gpm.radialProgressBar = Make("radialProgressBar", canvas, false);
        gpm.loadingBar = Make("loadingBar", canvas, false);

        // Prefabs: active objects under an inactive holder, so that their copies come out active.
        GameObject prefabs = Make("Prefabs", active: false);
        // Both cars are tagged Police and handed to CreateAI as its prefabs further down.
        GameObject policeCar = Make("policeCar", prefabs, tag: "Police");
        GameObject swatCar = Make("swatCar", prefabs, tag: "Police");
        GameObject explosion = Make("explosion", prefabs);
        // explosionEffect points at the sibling explosion object, outside the grenade, so a copied
        // grenade still points at that same object.
        Body<Grenade>(Make("grenade", prefabs)).explosionEffect = explosion;
        GameObject missile = Make("missile", prefabs);
        // The missile's rigidbody, model, smoke and explosion are its own components or children,
        // so a Spawn copy gets fields pointing at its own parts.
        HomingMissile homing = Body<HomingMissile>(missile);
        homing.homingMissile = missile.GetComponent<Rigidbody>();
        homing.missileMod = Make("missileModel", missile);
        homing.SmokePrefab = Make("smoke", missile).AddComponent<ParticleSystem>();
        // The explosion starts inactive, with a disabled AudioSource on its blastSound child.
        homing.explosion = Make("missileExplosion", missile, false);
        Make("blastSound", homing.explosion).AddComponent<AudioSource>().enabled = false;
        homing.missileClip = new AudioClip { name = "missileClip" };
        GameObject mesh = Make("mesh", prefabs);
        // A unit quad facing -z, with four corners and matching normals and uv. subMeshCount is
        // set before the SetTriangles calls, since writing submesh 1 needs the second slot.
        var shape = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) },
            normals = Enumerable.Repeat(new Vector3(0, 0, -1), 4).ToArray(),
            uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
            subMeshCount = 2,
        };
        shape.SetTriangles(new[] { 0, 1, 2, 0, 2, 3 }, 0);
        // Submesh 0 holds triangles 0,1,2 and 0,2,3; submesh 1 holds the single triangle 1,2,3,
        // drawn with the second material.
        shape.SetTriangles(new[] { 1, 2, 3 }, 1);
        mesh.AddComponent<MeshFilter>().mesh = shape;
        mesh.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "red" }, new Material { name = "blue" } };
        mesh.AddComponent<BoxCollider>();
        mesh.AddComponent<TriangleExplosion>();

        // Cameras: mainCam holds the police spawner and the third-person camera.
        GameObject cameras = Make("Cameras");
        // mainCam starts inactive and carries the police spawner, a camera script and the scene's
        // only AudioListener. carCam, also inactive, carries only a camera script.
        gpm.mainCam = Make("mainCam", cameras, false);
        CreateAI createAI = gpm.mainCam.AddComponent<CreateAI>();
        createAI.gpm = gpm;
        createAI.policeCar = policeCar;
        createAI.swatCar = swatCar;
        gpm.mainCam.AddComponent<RCC_Camera>();
        gpm.listener = gpm.mainCam.AddComponent<AudioListener>();
        gpm.carCam = Make("carCam", cameras, false);
        gpm.carCam.AddComponent<RCC_Camera>();

        // The world: levels, the player, cars, people and things to push.
        GameObject world = Make("World");
        // Thirty inactive levels, level1 at index 0. Their starting points stay active and lie 100
        // apart on x, e.g. start3 at x 300.
        lm.levels = Enumerable.Range(1, 30).Select(i => Make("level" + i, world, false)).ToArray();
        lm.startingPoints = Enumerable.Range(1, 30).Select(i => Make("start" + i, world, x: 100 * i)).ToArray();
        lm.level1CutScene = Make("level1CutScene", world);
        // The player is tagged Player and placed at z 10, with a collider and a non-kinematic body
        // beside vAmmoManager.
        GameObject player = gpm.player = Make("player", world, tag: "Player", z: 10);
        vAmmoManager ammoManager = Body<vAmmoManager>(player);
        UserHealth userHealth = player.AddComponent<UserHealth>();
        userHealth.gpm = gpm;
        userHealth.health1 = Find("health1");
        userHealth.health2 = Find("health2");
        userHealth.health3 = Find("health3");
        userHealth.health4 = Find("health4");
        userHealth.health5 = Find("health5");
        ammoManager.ammos = new[] { GameConstants.pistol, GameConstants.smg, GameConstants.shotgun, GameConstants.rifle }
            .Select(n => new Invector.Ammo { weaponName = n }).ToList();
        player.AddComponent<vShooterManager>();
        player.AddComponent<Animator>();
        // The IK target sits at world (0.5, 0, 10.5), half a unit off the player in x and z.
        player.AddComponent<IKHandling>().IKTarget = Make("ikTarget", player, x: 0.5f, z: 10.5f).transform;
        // Five inactive gun objects in gunImg's order. Only the first four get a vShooterWeapon;
        // Fists gets none.
        gpm.Guns = new[] { GameConstants.pistol, GameConstants.smg, GameConstants.shotgun, GameConstants.rifle, "Fists" }
            .Select(n => Make(n, player, false)).ToArray();
        foreach (GameObject gun in gpm.Guns.Take(4)) gun.AddComponent<vShooterWeapon>();
        gpm.mapArrow = Make("mapArrow", player);
        gpm.policeParentObj = Make("police", world);
        // Two spline cars, a help car and a StraightTraffic car, all sharing the manager.
        Car("trafficCar", world, gpm, 10, 30);
        Car("trafficCar2", world, gpm, 10, 20);
        Car("helpCar", world, gpm, 20, 30, helpCar: true);
        Car("straightCar", world, gpm, 30, 30, straight: true);
        GameObject truck = Make("garbageTruck", world, x: 80);
        // The truck's body is kinematic. The civilian is a separate world object that the truck
        // only references.
        GarbageTruck garbageTruck = Body<GarbageTruck>(truck, kinematic: true);
        truck.AddComponent<Animator>();
        garbageTruck.gpm = gpm;
        garbageTruck.hooks = Make("hooks", truck);
        garbageTruck.truckBody = Make("truckBody", truck);
        garbageTruck.trashCan = Make("trashCan", truck);
        garbageTruck.garbage = Make("garbage", truck);
        GameObject civilian = garbageTruck.civilian = Make("civilian", world, x: 85, z: 10);
        civilian.AddComponent<Animator>();
        // The civilian's waypoints lie on x 85 in the order z 0, 5, 10.
        civilian.AddComponent<MyWayPoint>().waypoints = new[] { 0, 5, 10 }.Select(z => Make("waypoint" + z, world, x: 85, z: z).transform).ToArray();
        // Five Human objects at x 30, spaced 3 apart: z 3, 6, 9, 12, 15.
        for (int i = 1; i <= 5; i++) Body<DestroyGameObject>(Make("human" + i, world, tag: "Human", x: 30, z: 3 * i)).gpm = gpm;
        float[][] enemyPlaces = { new[] { 50f, 50f }, new[] { 52f, 50f }, new[] { 50f, 53f } };
        for (int i = 1; i <= 9; i++)
        {
            // Enemies 1 to 3 take their places from enemyPlaces, e.g. enemy2 at (52, 50). Enemies
            // 4 to 9 stand at z 80 with x 50 + 10i, e.g. enemy4 at x 90.
            GameObject enemy = Make("enemy" + i, world, tag: "Enemy", x: i <= 3 ? enemyPlaces[i - 1][0] : 50 + 10 * i, z: i <= 3 ? enemyPlaces[i - 1][1] : 80);
            Body<EnemyAI>(enemy, kinematic: true);
            enemy.AddComponent<Animator>();
        }
        Make("launcher", world, x: 200);
        // Three targets near the launcher at x 200, with the lowercase tag target, and a
        // Finish-tagged wall further along z.
        Body<EnemyAI>(Make("target1", world, tag: "target", x: 204, z: 3), kinematic: true);
        Body<EnemyAI>(Make("target2", world, tag: "target", x: 200, z: 9), kinematic: true);
        Body<EnemyAI>(Make("target3", world, tag: "target", x: 200, z: 30), kinematic: true);
        Make("wall", world, tag: "Finish", x: 200, z: 50).AddComponent<BoxCollider>();
        foreach (GameObject crate in new[] { Make("crate1", world, x: 2), Make("crate2", world, z: 3) })
        {
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>().isKinematic = true;
        }

        // Mission points and objects, shown by the story.
        GameObject mission = Make("Mission");
        gpm.arrow = new[] { Make("arrow", mission, false) };
        lm.vinniePoint = Make("vinniePoint", mission, false);
        lm.donaldPoint = Make("donaldPoint", mission, false);
        lm.alphonsePoint = Make("alphonsePoint", mission, false);
        lm.vinnieGarage = Make("vinnieGarage", mission, false);
        lm.level1Phone = Make("level1Phone", mission, false);
        lm.level1Car = Car("gtaCar", mission, gpm, 40, 0, levelCar: true);
        lm.level1Car.AddComponent<GTA>().gpm = gpm;
        // Car always makes the car active, so it is switched off only after GTA is added.
        lm.level1Car.SetActive(false);
        lm.level2SUV = Make("level2SUV", mission, false);
        lm.level3Car = Make("level3Car", mission, false);
        lm.level4Obj = Make("level4Obj", mission, false);
        lm.level5Obj = Make("level5Obj", mission, false);
        lm.level6Obj = Make("level6Obj", mission, false);
        lm.level7Obj = Make("level7Obj", mission, false);
        lm.level8Obj = Make("level8Obj", mission, false);
        lm.level9Obj = Make("level9Obj", mission, false);
        garbageTruck.nextDestination = Make("nextDestination", mission, false);
    }

    /// <summary>
    /// Holds only the VehicleSelection script, its button sound, the car name label and two car
    /// objects that start inactive.
    /// </summary>
    static void BuildCharacterSelection()
    {
        GameObject menu = Make("VehicleSelection");
        VehicleSelection selection = menu.AddComponent<VehicleSelection>();
        selection.btnSound = menu.AddComponent<AudioSource>();
        GameObject canvas = Make("Canvas");
        selection.carName = Label("carName", canvas);
        selection.largeCar = Make("largeCar", canvas, false);
        selection.smallCar = Make("smallCar", canvas, false);
    }
}
