/*
 * A full-screen loading layer whose lifecycle overrides only forward to UILayer. ShowLoading turns
 * it on and can arm a 60-second timer that hides it again through UILayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LLoading : UILayer
{
    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void ShowLayer()
    {
        base.ShowLayer();
    }

    public override void ReloadLayer()
    {
        base.ReloadLayer();
    }

    public override void EnableLayer()
    {
        base.EnableLayer();
    }

    public override void DisableLayer()
    {
        base.DisableLayer();
    }

    public override void HideLayer()
    {
        base.HideLayer();
    }

    public void ShowLoading(bool autoHide)
    {
        gameObject.SetActive(true);
        if (autoHide)
            StartCoroutine(WaitToHideLoading());
    }

    public void HideLoading()
    {
        XODebug.LogWarning("Close Loading");
        // This cancels a pending auto-hide timer, because WaitToHideLoading runs as a coroutine of
        // this component.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public static IEnumerator WaitToHideLoading()
    {
        yield return new WaitForSeconds(60f);
        UILayerController.Instance.HideLoading();
    }
}
