using System;
using UnityEngine;

/// <summary>
/// Base of every screen layer; UILayerController calls these as the layer is shown, covered,
/// uncovered and hidden.
/// </summary>
public class UILayer : MonoBehaviour
{
    public UILayerKey Key
    {
        get { return (UILayerKey)Enum.Parse(typeof(UILayerKey), GetType().Name); }
    }

    public virtual void StartLayer()
    {
    }

    public virtual void FirstLoadLayer()
    {
    }

    public virtual void ShowLayer()
    {
    }

    public virtual void ReloadLayer()
    {
    }

    public virtual void EnableLayer()
    {
    }

    public virtual void DisableLayer()
    {
    }

    public virtual void OnLayerReOpenDone()
    {
    }

    public virtual void HideLayer()
    {
    }

    public void Close()
    {
        UILayerController.Instance.HideLayer(Key);
    }
}
