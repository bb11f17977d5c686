// The start: builds the first scene's objects the way Unity's scene would hold them, with their serialized fields set.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class FirstScene
{
    public static void Create()
    {
        // Every root is added to this list as it is made, and all of them are switched on together
        // in the loop at the end.
        List<GameObject> roots = new List<GameObject>();

        ScenesManager scenes = Root(roots, "ScenesManager").AddComponent<ScenesManager>();
        scenes.fade = Child(scenes.gameObject, "ScenesFade").AddComponent<ScenesFade>();
        scenes.fade.image = Child(scenes.fade.gameObject, "Image").AddComponent<Image>();

        WindowsManager windows = Root(roots, "WindowsManager").AddComponent<WindowsManager>();
        windows.background = Child(windows.gameObject, "Background").AddComponent<WindowsBackground>();
        windows.background.image = Child(windows.background.gameObject, "Image").AddComponent<Image>();
        windows.background.image.color = new Color(0f, 0f, 0f, 0.5f);
        windows.windowsLayer = Child(windows.gameObject, "Windows").transform;
        windows.dialogLayer = Child(windows.gameObject, "Dialogs").transform;
        // The camera and event system are made but kept in no field.
        Child(windows.gameObject, "WindowsCamera").AddComponent<Camera>();
        Child(windows.gameObject, "EventSystem").AddComponent<EventSystem>();

        Root(roots, "SoundManager").AddComponent<SoundManager>();
        Root(roots, "TouchManager").AddComponent<TouchManager>();
        // App keeps its object across scene loads, and with it the managers that do not keep their own.
        GameObject app = Root(roots, "App");
        app.AddComponent<App>();
        app.AddComponent<AdsManager>();
        app.AddComponent<PurchaseManager>();
        // gameId is set before activation, like the other serialized fields set here.
        app.AddComponent<BrilaTor>().gameId = "traingame";
        app.AddComponent<Papercraft>();

        // Roots switch on in creation order, ScenesManager first and App last.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    private static GameObject Root(List<GameObject> roots, string name)
    {
        // RectTransform takes the place of the plain Transform on each object.
        GameObject root = new GameObject(name, typeof(RectTransform));
        // Starting inactive keeps the components' Awake and OnEnable from running until Create has
        // wired every field, as when Unity loads a scene.
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        // Children stay out of the roots list; they become active along with their root.
        GameObject child = new GameObject(name, typeof(RectTransform));
        // false keeps the child's local position, rotation and scale as given instead of
        // preserving its world placement.
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
