// Host example: builds the objects a Unity scene file would hold, with each layer's UI elements as named children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Objects that are hidden until the code shows them.</summary>
    static readonly string[] hiddenAtStart = { "gCapcha", "gAuthorImg", "gOTP", "scroll" };

    /// <summary>UI elements that sit inside another of the layer's objects, which shows and hides them.</summary>
    static readonly Dictionary<string, string> holders = new Dictionary<string, string>
    {
        { "inpCapcha", "gCapcha" },
        { "imgCapcha", "gCapcha" },
        { "inputAuthor", "gAuthorImg" },
        { "imgAuthor", "gAuthorImg" },
        { "inpUsername", "gLogin" },
        { "inpPass", "gLogin" },
        { "inpOTP", "gOTP" },
        { "txtBtLoginOTP", "gOTP" },
        { "parent", "scroll" },
    };

    /// <summary>The row templates: field name, or owner type and field name, to the row's script.</summary>
    static readonly Dictionary<string, Type> templates = new Dictionary<string, Type>
    {
        { "LMainOTP.gItemPrefabs", typeof(ButtonItemOTP) },
        { "XOObjectPoolManager.prefab", typeof(UIHistory) },
        { "LoopVerticalScrollRect.prefab", typeof(UIAgentItem) },
    };

    /// <summary>Builds the scene and gives its root objects.</summary>
    public static List<GameObject> Build()
    {
        var roots = new List<GameObject>();
        foreach (Type type in new[] { typeof(Database), typeof(WebServiceController), typeof(FacebookManager) })
        {
            roots.Add(new GameObject(type.Name));
            roots.Last().AddComponent(type);
        }

        var notify = new GameObject("NotifyController");
        roots.Add(notify);
        NotifyController notifyController = notify.AddComponent<NotifyController>();
        GameObject txtNotify = Child("txtNotify", notify.transform, false);
        notifyController.txtNotify = txtNotify.AddComponent<Text>();
        txtNotify.AddComponent<AutoHide>().time = 3;

        var controllerObject = new GameObject("UILayerController");
        roots.Add(controllerObject);
        UILayerController controller = controllerObject.AddComponent<UILayerController>();
        foreach (string key in Enum.GetNames(typeof(UILayerKey)))
        {
            controller.layers.Add((UILayer)Build(typeof(UILayer).Assembly.GetType(key), key, controllerObject.transform, false));
        }
        controller.loading = (LLoading)Build(typeof(LLoading), "LLoading", controllerObject.transform, false);
        return roots;
    }

    static GameObject Child(string name, Transform parent, bool active)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    /// <summary>An object with the script, each of whose empty public UI fields gets a child of that name.</summary>
    static Component Build(Type type, string name, Transform parent, bool active)
    {
        GameObject gameObject = Child(name, parent, false);
        Component component = gameObject.AddComponent(type);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => holders.ContainsKey(f.Name)))
        {
            Type fieldType = field.FieldType;
            string holderName;
            FieldInfo holderField = holders.TryGetValue(field.Name, out holderName) ? type.GetField(holderName) : null;
            Transform holder = holderField == null ? gameObject.transform : ((GameObject)holderField.GetValue(component)).transform;
            object value = field.GetValue(component);
            Type template;
            if (templates.TryGetValue(type.Name + "." + field.Name, out template))
            {
                field.SetValue(component, Build(template, template.Name, gameObject.transform, false).gameObject);
            }
            else if (value != null && !(value is ICollection collection && collection.Count == 0))
            {
                continue;
            }
            else if (fieldType == typeof(GameObject))
            {
                // A panel or mark: missing art, so a blank image that shows on the screen while active.
                GameObject child = Child(field.Name, holder, !hiddenAtStart.Contains(field.Name));
                child.AddComponent<Image>().sprite = Blank(field.Name, 1);
                field.SetValue(component, child);
            }
            else if (fieldType == typeof(Transform))
            {
                field.SetValue(component, Child(field.Name, holder, true).transform);
            }
            else if (typeof(Component).IsAssignableFrom(fieldType))
            {
                Component element = Build(fieldType, field.Name, holder, true);
                if (element is Button)
                {
                    element.gameObject.AddComponent<Image>().sprite = Blank(field.Name, 1);
                }
                field.SetValue(component, element);
            }
            else if (fieldType == typeof(Sprite[]))
            {
                field.SetValue(component, new[] { Blank(field.Name + "0", 1), Blank(field.Name + "1", 2) });
            }
            else if (fieldType == typeof(Color[]))
            {
                field.SetValue(component, new[] { Color.white, new Color(0.9f, 0.9f, 0.9f, 1) });
            }
            else if (fieldType == typeof(List<Image>))
            {
                field.SetValue(component, Enumerable.Range(0, 2).Select(i => (Image)Build(typeof(Image), field.Name + i, gameObject.transform, true)).ToList());
            }
        }
        gameObject.SetActive(active);
        return component;
    }

    /// <summary>Missing art: a blank sprite, sized so that the screen tells the entries apart.</summary>
    static Sprite Blank(string name, int size)
    {
        var texture = new Texture2D(size, size) { name = name };
        return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
    }
}
