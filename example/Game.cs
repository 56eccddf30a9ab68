/*
 * Shared node builders for the Game partial class, plus Boot, which creates every scene's content
 * from code. Boot builds the shared assets first, then registers a builder for each scene by name,
 * and finally loads Intro. Because of that order, scene builders can rely on the tilesets, hero
 * models, game mode prefab and editor settings already existing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Game
{
    /// <summary>
    /// Portrait reference size used by CanvasNode and by the GameSystems root.
    /// </summary>
    static readonly Vector2 screenSize = new Vector2(1080, 1920);

    public static void Boot()
    {
        BuildTilesets();
        BuildHeroModels();
        BuildBrinonexDatabase();
        BuildGameModePrefab();

        SceneManager.RegisterScene("Intro", BuildIntro);
        SceneManager.RegisterScene("Preloader", BuildPreloader);
        SceneManager.RegisterScene("LevelLoader", BuildLevelLoader);
        SceneManager.RegisterScene("MainMenu", BuildMainMenu);
        BuildEditorAndLevelList();

        SceneManager.LoadScene("Intro");
    }

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject node = new GameObject(name);
        // SetParent with false keeps the node's local position, rotation and scale instead of its
        // world placement.
        if (parent != null)
            node.transform.SetParent(parent, false);
        foreach (Type type in components)
            node.AddComponent(type);
        return node;
    }

    static GameObject UINode(string name, Transform parent, params Type[] components)
    {
        // The node is created with a RectTransform from the start, and other builders cast its
        // transform to RectTransform.
        GameObject node = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            node.transform.SetParent(parent, false);
        foreach (Type type in components)
            node.AddComponent(type);
        return node;
    }

    static GameObject Inactive(GameObject node)
    {
        // Returns the same node, so a call can be wrapped around another builder in one
        // expression.
        node.SetActive(false);
        return node;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = UINode(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent)
    {
        return UINode(name, parent).AddComponent<Image>();
    }

    static Button ButtonNode(string name, Transform parent, Object target, string method, string text = null)
    {
        GameObject node = UINode(name, parent);
        node.AddComponent<Image>();
        Button button = node.AddComponent<Button>();
        // A null target leaves the click event without a listener. The listener is bound by method
        // name, so that method must keep the given name.
        if (target != null)
            button.onClick.AddPersistentListener(target, method);
        // An empty string still creates the child Text, and only null skips it.
        if (text != null)
            Label("Text", node.transform, text);
        return button;
    }

    static T UIButtonNode<T>(string name, Transform parent, Object target, string method, string text = null) where T : UIButton
    {
        Button button = ButtonNode(name, parent, target, method, text);
        T widget = button.gameObject.AddComponent<T>();
        widget.button = button;
        widget.animator = button.gameObject.AddComponent<Animator>();
        return widget;
    }

    static Canvas CanvasNode(string name, Transform parent)
    {
        GameObject node = UINode(name, parent, typeof(Canvas));
        ((RectTransform)node.transform).sizeDelta = screenSize;
        return node.GetComponent<Canvas>();
    }

    static Image Overlay(string name, Transform parent, Color color)
    {
        Image overlay = Picture(name, parent);
        overlay.color = color;
        // Keeps the UI raycaster from treating this tint as a target, so clicks reach what lies
        // beneath it.
        overlay.raycastTarget = false;
        return overlay;
    }

    static Camera CameraNode(string name, Transform parent, string tag)
    {
        GameObject node = Node(name, parent, typeof(Camera), typeof(AudioListener));
        node.tag = tag;
        // The camera is pulled back along z so it sees objects placed at z = 0.
        node.transform.position = new Vector3(0, 0, -10);
        Camera camera = node.GetComponent<Camera>();
        camera.orthographicSize = 8;
        camera.backgroundColor = Color.black;
        return camera;
    }
}
