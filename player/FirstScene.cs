// The start: builds the first scene's objects the way Unity's scene would hold them, with their serialized fields set.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class FirstScene
{
    public static void Create()
    {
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

        Root(roots, "EventSystem").AddComponent<EventSystem>();
        Root(roots, "SoundManager").AddComponent<SoundManager>();
        Root(roots, "TouchManager").AddComponent<TouchManager>();
        Root(roots, "AdsManager").AddComponent<AdsManager>();
        Root(roots, "PurchaseManager").AddComponent<PurchaseManager>();
        Root(roots, "App").AddComponent<App>();

        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    private static GameObject Root(List<GameObject> roots, string name)
    {
        GameObject root = new GameObject(name, typeof(RectTransform));
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
