/*
 * Creates or reuses scene objects named by slash-separated paths and attaches UI components to
 * them, so a scene can be written as a list of paths. Every helper goes through Go, which reuses
 * any object already at the path, and Add, which reuses an existing component. Repeated calls on
 * one path therefore add components to a single object instead of duplicating it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Makes scene objects by path, with the components the scripts read.</summary>
public static class Build
{
    /// <summary>Finds or makes the object at a '/'-separated path from a scene root.</summary>
    public static GameObject Go(string path)
    {
        string[] parts = path.Split('/');
        GameObject current = GameObject.Find(parts[0]);
        // A match that is not a scene root is ignored and a new root of that name is made, so the
        // first segment always names a root.
        if (current == null || current.transform.parent != null)
            current = new GameObject(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            // Transform.Find also returns inactive children, so paths under a panel that Hidden
            // has already deactivated still reach the same objects.
            Transform child = current.transform.Find(parts[i]);
            if (child == null)
            {
                GameObject made = new GameObject(parts[i]);
                made.transform.parent = current.transform;
                child = made.transform;
            }
            current = child.gameObject;
        }
        return current;
    }

    public static GameObject Go(string path, float x, float y)
    {
        GameObject go = Go(path);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string path) where T : Component, new()
    {
        GameObject go = Go(path);
        // Returns the component already on the object if there is one, so Img followed by Btn on
        // one path shares a single Image.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static Sprite Art(string role) { return new Sprite(role); }

    public static Image Img(string path, string sprite = null)
    {
        Image image = Add<Image>(path);
        if (sprite != null) image.sprite = Art(sprite);
        return image;
    }

    public static Text Txt(string path, string text)
    {
        Text label = Add<Text>(path);
        label.text = text;
        return label;
    }

    public static Button Btn(string path, UnityAction onClick = null)
    {
        // Btn and Input first make sure an Image exists, which scene builders then reach through
        // GetComponent<Image> to set the sprite.
        Img(path);
        Button button = Add<Button>(path);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static InputField Input(string path, UnityAction<string> onEndEdit = null)
    {
        Img(path);
        InputField field = Add<InputField>(path);
        if (onEndEdit != null) field.onEndEdit.AddListener(onEndEdit);
        return field;
    }

    public static GameObject Hidden(string path)
    {
        GameObject go = Go(path);
        go.SetActive(false);
        return go;
    }

    public static List<Sprite> Sprites(string role, int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 1; i <= count; i++) sprites.Add(Art(role + " " + i));
        return sprites;
    }

    /// <summary>A camera tagged MainCamera with the music source.</summary>
    public static GameObject MainCamera()
    {
        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>("Main Camera");
        Add<AudioSource>("Main Camera");
        return camera;
    }
}
