/*
 * Creates each scene's objects in code when Engine.Load calls Build with the scene's name. Load
 * holds back Awake and OnEnable until the whole scene exists, and an unknown name builds nothing.
 * Obj, Add, Make and Wire are shared helpers: Wire fills a component's still-empty engine-typed
 * public fields with new objects named after those fields. MainMenu builds the menu and five level
 * buttons. Gameplay builds cameras, a target building, an inactive player carrying its
 * controllers, the level spawner, the HUD, a fader and two enemies.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// Builds the three scenes with their objects and fields set, as the editor's scene files would.
/// </summary>
public static class Scenes
{
    public static void Build(string scene)
    {
        if (scene == "MainMenu") MainMenu();
        else if (scene == "LoadingScene") new GameObject("Loading").AddComponent<loadingScene>();
        else if (scene == "Gameplay") Gameplay();
    }

    static GameObject Obj(string name, bool active = true, GameObject parent = null)
    {
        // The constructor adds the object to Engine.objects, so it is in the scene at once.
        GameObject g = new GameObject(name, active);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static T Add<T>(GameObject g, bool enabled = true) where T : Behaviour
    {
        T c = g.AddComponent<T>();
        // Setting enabled syncs the component, but nothing is sent while a scene is being built.
        c.enabled = enabled;
        return c;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    // Gives each engine-typed public field still unset an object named after it; those named in hidden
    // start inactive, and an array gets two.
    static void Wire(Component c, string hidden)
    {
        // Only null public fields whose type's namespace starts with UnityEngine are filled, such
        // as GameObject, Transform or UI types. Values set before Wire are therefore kept, so Wire
        // must come after them.
        foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType.Namespace?.StartsWith("UnityEngine") == true && f.GetValue(c) == null))
            f.SetValue(c, Make(f.FieldType, f.Name, !hidden.Split(' ').Contains(f.Name)));
    }

    static object Make(Type type, string name, bool active)
    {
        if (type.IsArray)
        {
            // An array gets two elements named with 0 and 1 appended, e.g. a field named pads
            // gives pads0 and pads1.
            Array items = Array.CreateInstance(type.GetElementType(), 2);
            for (int i = 0; i < 2; i++) items.SetValue(Make(type.GetElementType(), name + i, active), i);
            return items;
        }
        GameObject g = Obj(name, active);
        // Types other than GameObject and Transform are added to the new object as a component.
        return type == typeof(GameObject) ? g : type == typeof(Transform) ? g.transform : g.AddComponent(type);
    }

    static void MainMenu()
    {
        Obj("Menu").AddComponent<menus>().btnClicked = Obj("ClickSound").AddComponent<AudioSource>();
        Obj("LevelInitializer").AddComponent<levelInitializer>().levels = Enumerable.Range(1, 5).Select(n =>
        {
            GameObject button = Obj("Level" + n);
            // Every level button starts not interactable, so Game.Click on one reports that until
            // the button is enabled.
            button.AddComponent<Button>().interactable = false;
            levelInfo info = button.AddComponent<levelInfo>();
            info.levelNumb = n;
            return info;
        }).ToArray();
    }

    static GameObject Bullet(string name)
    {
        // Once out of the scene, the prefab gets no messages and neither Find nor Show sees it,
        // but Instantiate can still copy it.
        GameObject prefab = Engine.Asset(Obj(name));
        prefab.AddComponent<BulletScript>();
        prefab.AddComponent<Rigidbody>();
        return prefab;
    }

    static GameObject Camera(string name, bool enabled)
    {
        GameObject g = Obj(name);
        Add<Camera>(g, enabled);
        return g;
    }

    static void Gameplay()
    {
        GameObject mainCamera = Camera("MainCamera", false);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = V(0, 2, -10);
        mainCamera.AddComponent<RCC_Camera>();
        mainCamera.AddComponent<CameraZoomIn>().touchToLookAround = Obj("lookAroundTouchPad");
        foreach (GameObject follow in new[] { Camera("MissionDetailsCamera", true), Camera("FlyingCamera", false) })
            follow.AddComponent<SmoothFollow>();
        // In front of the main camera, so a shot through the middle of the screen hits it.
        GameObject building = Obj("Building");
        building.transform.position = V(0, 5, 30);
        // Worked through, the box spans x -10 to 10, y 0 to 10 and z 25 to 35. The camera's
        // forward ray from (0, 2, -10) therefore enters it at z 25, 35 units ahead.
        building.AddComponent<BoxCollider>().size = V(20, 10, 10);
        GameObject crossHair = Obj("crossHair", false);
        crossHair.transform.position = V(640, 360, 0);
        GameObject zoomCam = Camera("zoomCam", false);

        Add<RCC_AICarController>(Obj("AICar"), false).gameObject.AddComponent<RCC_CarControllerV3>();
        // Player starts inactive, so neither it nor its children receive Awake or Start until it
        // is activated.
        GameObject player = Obj("Player", false);
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        player.AddComponent<RaceHandler>().wings = Obj("Wings", true, player);
        player.GetComponent<RaceHandler>().wings.transform.localScale = V(0.2f, 0.2f, 0.2f);
        player.AddComponent<RCC_CarControllerV3>();
        GameObject flyingCanvas = Obj("FlyingCanvas", false, player);
        FlyingBusScript bus = Add<FlyingBusScript>(player, false);
        bus.liftControls = Obj("LiftControls", true, flyingCanvas).AddComponent<Slider>();
        bus.liftControls.value = 0.5f;
        FlyingControl flying = player.AddComponent<FlyingControl>();
        flying.rifle = Obj("Rifle", true, player);
        // Physics.Raycast skips a disabled collider.
        Add<BoxCollider>(flying.rifle, false);
        flying.crossHair = crossHair;
        flying.ZoomedCam = zoomCam.GetComponent<Camera>();
        // This runs after rifle, crossHair and ZoomedCam are set, so it makes only zoomBtn,
        // PunchBtn, ShootBtn, KickBtn and dropRifleButton, with PunchBtn and KickBtn inactive.
        Wire(flying, "PunchBtn KickBtn");
        instantiateBullet robot = player.AddComponent<instantiateBullet>();
        robot.robotBullet = Bullet("RobotBullet");
        robot.bulletPoint = Obj("BulletPoint", true, player).transform;
        robot.crossHair = crossHair;
        robot.mainCamera = mainCamera.GetComponent<Camera>();
        player.AddComponent<Animator>();
        Obj("Trails", false, player);

        levelSpawner spawner = Obj("LevelSpawner").AddComponent<levelSpawner>();
        spawner.Players = new[] { player };
        // Find sees MissionDetailsCamera only because it was made above and is active.
        spawner.missionDetailCam = GameObject.Find("MissionDetailsCamera");
        Wire(spawner, "");

        hudscript hud = Obj("HUD").AddComponent<hudscript>();
        hud.crosshair = hud.crossHair = crossHair;
        hud.mainCamera = mainCamera.GetComponent<Camera>();
        hud.zoomCam = zoomCam;
        hud.bulletPrefab = Bullet("Bullet");
        hud.RCCCanvas = Obj("RCCCanvas");
        Add<Canvas>(hud.RCCCanvas, false);
        hud.totalTime = 60;
        Wire(hud, "panelcar1 panelcar2 panelcar3 panelcar4 pauseScreen rateScreen levelFailed timesUp levelComplete "
            + "ObjThrowBtn lookText moveText miniMap pizzaPickText moveToNextPointText ThrowBtn hitEffect SwipeHand ParkingBarBG");
        // These index the two transforms Wire has just made for bulletSpawnPoints, so they must
        // come after it.
        hud.bulletSpawnPoints[0].position = V(-1, 2, -9);
        hud.bulletSpawnPoints[1].position = V(1, 2, -9);

        GameObject fader = Obj("Fader");
        Add<Image>(fader, false);
        Add<ImageFader>(fader, false);
        Obj("Enemy").AddComponent<EnemyAI>().gameObject.AddComponent<NavMeshAgent>();
        Obj("EnemyCopter").AddComponent<enemyCopterAI>().gameObject.AddComponent<NavMeshAgent>();
    }
}
