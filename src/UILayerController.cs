using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the stack of shown layers: the last one is on top. Each layer object in the scene is
/// inactive until it is shown.
/// </summary>
public class UILayerController : MonoBehaviour
{
    public static UILayerController Instance;

    public List<UILayer> layers;
    public LLoading loading;

    private List<UILayer> showLayers = new List<UILayer>();
    private List<UILayer> startedLayers = new List<UILayer>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowLayer(UILayerKey.LLogin);
    }

    /// <summary>
    /// A layer already shown is only moved to the top; otherwise the covered top is disabled and
    /// the layer is started the first time, shown, and first-loaded the first time.
    /// </summary>
    public UILayer ShowLayer(UILayerKey key)
    {
        UILayer layer = GetLayer(key);
        if (layer != null)
        {
            showLayers.Remove(layer);
            showLayers.Add(layer);
            return layer;
        }
        layer = layers.First(a => a.Key == key);
        if (showLayers.Count > 0)
        {
            showLayers[showLayers.Count - 1].DisableLayer();
        }
        layer.gameObject.SetActive(true);
        bool isFirst = !startedLayers.Contains(layer);
        if (isFirst)
        {
            startedLayers.Add(layer);
            layer.StartLayer();
        }
        showLayers.Add(layer);
        layer.ShowLayer();
        if (isFirst)
        {
            layer.FirstLoadLayer();
        }
        return layer;
    }

    /// <summary>
    /// A layer that was on top hands the top to the one it covered, which is enabled, reloaded and
    /// told it is open again.
    /// </summary>
    public void HideLayer(UILayerKey key)
    {
        UILayer layer = GetLayer(key);
        if (layer == null)
        {
            return;
        }
        bool isTop = IsCurrentLayer(key);
        layer.HideLayer();
        layer.gameObject.SetActive(false);
        showLayers.Remove(layer);
        if (isTop && showLayers.Count > 0)
        {
            UILayer top = showLayers[showLayers.Count - 1];
            top.EnableLayer();
            top.ReloadLayer();
            top.OnLayerReOpenDone();
        }
    }

    public UILayer GetLayer(UILayerKey key)
    {
        return showLayers.FirstOrDefault(a => a.Key == key);
    }

    public T GetLayer<T>() where T : UILayer
    {
        return showLayers.OfType<T>().FirstOrDefault();
    }

    public bool IsCurrentLayer(UILayerKey key)
    {
        return showLayers.Count > 0 && showLayers[showLayers.Count - 1].Key == key;
    }

    public void ShowLoading(bool autoHide = true)
    {
        loading.ShowLoading(autoHide);
    }

    public void HideLoading()
    {
        loading.HideLoading();
    }

    /// <summary>
    /// Hides every layer above login, top first, and shows login if it is not shown.
    /// </summary>
    public void GotoLogin()
    {
        foreach (UILayer layer in showLayers.Where(a => a.Key != UILayerKey.LLogin).Reverse().ToList())
        {
            HideLayer(layer.Key);
        }
        if (GetLayer(UILayerKey.LLogin) == null)
        {
            ShowLayer(UILayerKey.LLogin);
        }
    }
}
