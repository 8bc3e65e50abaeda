/*
 * Builds each scene in code and registers it by build index. Scenes 0 and 1 are menus that open
 * game scenes 2 and 3; scene 3 is the game with a second eye camera. Each builder creates objects,
 * adds components and fills their fields directly, using small helpers for plain children, UI
 * objects, tinted images and named prefabs. Building runs inside a scene load, where Awake calls
 * are held until the whole scene exists, so no component wakes with unset fields.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, each made in code as its scene file would hold it: 0 the menu, 1 the VR
/// menu, 2 the game, 3 the VR game. Art is blank placeholders that have a name and nothing else.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each menu is given the game scene it starts: the plain menu opens 2 and the VR menu
        // opens 3.
        Add(0, () => Menu(2));
        Add(1, () => Menu(3));
        Add(2, () => Game(false));
        Add(3, () => Game(true));
    }

    static void Add(int index, Action build) => SceneManager.AddScene(index, () =>
    {
        Console.WriteLine("loading scene " + index);
        build();
    });

    static void Menu(int gameScene)
    {
        UIgeneralControl menu = new GameObject("Menu").AddComponent<UIgeneralControl>();
        menu.UiControlStart = Child(menu.transform, "UiControlStart");
        // NewGame and Options start inactive, so GameObject.Find misses them, and the option
        // buttons under Options, until something activates them.
        menu.UiControlNewGame = Child(menu.transform, "UiControlNewGame", false);
        menu.UiControlOptions = Child(menu.transform, "UiControlOptions", false);
        Transform options = menu.UiControlOptions.transform;
        menu.QualityBtnLow = Child(options, "QualityBtnLow");
        menu.QualityBtnNormal = Child(options, "QualityBtnNormal");
        menu.QualityBtnHigh = Child(options, "QualityBtnHigh");
        menu.VRon = Child(options, "VRon");
        menu.VRoff = Child(options, "VRoff");
        menu.AudioOn = Child(options, "AudioOn");
        menu.AudioOff = Child(options, "AudioOff");
        menu.menuSound = Child(menu.transform, "MenuSound").AddComponent<AudioSource>();
        menu.menuSound.Play(); // as playOnAwake does
        menu.BtnSound = Child(menu.transform, "BtnSound").AddComponent<AudioSource>();
        menu.sceneIndexGameScene = gameScene;
        menu.sceneIndexVRmenu = 1;
        menu.sceneIndexNormalMenu = 0;

        progressBar loading = Ui("Loading", null).AddComponent<progressBar>();
        // The loading pictures start at alpha 0, fully transparent, while the logo cutout below
        // starts opaque.
        loading.background = Picture(loading.transform, "Background", 0);
        loading.circularBar = Picture(loading.transform, "CircularBar", 0);
        loading.logo = Picture(loading.transform, "Logo", 0);
        loading.fadeSpeed = 2; // a fade of half a second

        UIstretchBG band = Ui("LogoBand", null).AddComponent<UIstretchBG>();
        band.LogoCutOut = Picture(band.transform, "LogoCutOut", 1);
    }

    static void Game(bool vr)
    {
        GameObject eye = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera cam = eye.AddComponent<Camera>();
        eye.AddComponent<Rigidbody>().drag = 1;
        eye.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
        flight flyer = eye.AddComponent<flight>();
        // With drag 1 the flyer cruises at forwardForce a second; Start's push and the first
        // fixed step's make up that speed at once.
        flyer.forwardForce = 1;
        flyer.startingForce = 59;
        flyer.segmentLength = 1;
        eye.AddComponent<player>();

        GameObject obstacles = new GameObject("Obstacles");
        for (int i = 0; i < 12; i++)
        {
            GameObject block = Child(obstacles.transform, "Obstacle " + i);
            block.transform.rotation = Quaternion.Euler(0, 0, i * 60);
            // Block i is turned i × 60 degrees about z and placed 0.3 from the z axis in that
            // direction, so blocks 0–5 ring z 0.15 and blocks 6–11 ring z 0.8. A body on the axis
            // misses them all: its 0.1 box and a 0.2 block meet only when both x and y lie within
            // 0.15. Block 1, for example, sits near (-0.26, 0.15).
            block.transform.position = block.transform.rotation * new Vector3(0, 0.3f, 0) + new Vector3(0, 0, i < 6 ? 0.15f : 0.8f);
            block.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.1f);
            block.AddComponent<playerCollider>();
        }

        SplineCreator tunnel = new GameObject("Tunnel").AddComponent<SplineCreator>();
        tunnel.prefab = Prefab(tunnel.transform, "ring");
        tunnel.prefab_obstacle = Prefab(tunnel.transform, "obstacle");
        tunnel.prefab_pickup = Prefab(tunnel.transform, "pickup");
        tunnel.prefab_particle = Prefab(tunnel.transform, "particle");
        // The array keeps child order, from Obstacle 0 to Obstacle 11.
        tunnel.obstacles = obstacles.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        tunnel.cam = cam;
        // Only the VR game gets a second camera, made a child of the eye so it moves with it.
        tunnel.secondCam = vr ? Child(eye.transform, "Right Eye Camera").AddComponent<Camera>() : null;
        // One ring a second, as the flyer crosses one segment a second.
        tunnel.speed = 1;

        GameObject head = new GameObject("Head");
        flightpath path = new GameObject("FlightPath").AddComponent<flightpath>();
        path.maxDistance = 3;
        path.lookHelper = head;
        path.pathIcons = Enumerable.Range(0, 3).Select(i => Child(path.transform, "PathIcon " + i)).ToArray();
        path.cam = eye;

        new GameObject("Init").AddComponent<init>().playerMaxHits = 6;

        reticuleMover reticle = Ui("Reticle", null).AddComponent<reticuleMover>();
        reticle.layers = Enumerable.Range(0, 4).Select(i => Ui("Layer " + i, reticle.transform)).ToArray();

        UINumberFromDigits score = Ui("Score", null).AddComponent<UINumberFromDigits>();
        // (1800, 1000) lies inside the default 1920 by 1080 screen, near its far corner.
        score.transform.position = new Vector3(1800, 1000, 0);
        // Ten sprites are named 0 to 9, so entry i is the sprite for digit i.
        score.numberCatalog = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
        score.imagePrefab = Picture(null, "DigitImage", 1).gameObject;
        // The template stays inactive, so it is neither shown nor found by GameObject.Find.
        score.imagePrefab.SetActive(false);
    }

    static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        // Because the world position is not kept, the new child's local position stays at zero and
        // it sits on its parent's origin.
        child.transform.SetParent(parent, false);
        child.SetActive(active);
        return child;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject ui = new GameObject(name);
        // Swapping in a RectTransform keeps the object's place and parent while giving it the
        // RectTransform that UI needs.
        ui.AddComponent<RectTransform>();
        ui.transform.SetParent(parent, false);
        return ui;
    }

    static Image Picture(Transform parent, string name, float alpha)
    {
        Image image = Ui(name, parent).AddComponent<Image>();
        // The colour is white scaled by alpha: 0 hides the image and 1 shows it fully.
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }

    static GameObject Prefab(Transform parent, string name)
    {
        GameObject prefab = Child(parent, name);
        // Each prefab gets its own mesh and material named after it, and the frames report counts
        // draws by mesh name.
        prefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
        prefab.AddComponent<Renderer>().sharedMaterial = new Material { name = name };
        return prefab;
    }
}
