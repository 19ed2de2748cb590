/*
 * Fills the one shared popup layer with a title, content and an optional cancel button, and hands
 * one callback the answer. OpenPopup stops any earlier auto-close, so a reopened popup keeps only
 * its own timer, and the auto-close hides the popup without calling the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popup with OK and an optional cancel; the callback gets true for OK and false for
/// cancel, after the popup has closed.
/// </summary>
public class LPopup : UILayer
{
    public Text txtTitle;
    public Text txtContent;
    public GameObject gCancel;

    private Action<bool> callback;

    public static void OpenPopup(string title, string content, Action<bool> callback, bool isCancel, float timeAutoClose)
    {
        LPopup popup = (LPopup)UILayerController.Instance.ShowLayer(UILayerKey.LPopup);
        popup.txtTitle.text = title;
        popup.txtContent.text = content;
        popup.callback = callback;
        popup.gCancel.SetActive(isCancel);
        popup.StopAllCoroutines();
        if (timeAutoClose > 0)
        {
            popup.StartCoroutine(popup.WaitToClose(timeAutoClose));
        }
    }

    public static void OpenPopup(string title, string content, float timeAutoClose = -1f)
    {
        OpenPopup(title, content, null, false, timeAutoClose);
    }

    public void ButtonOkClickListener()
    {
        Answer(true);
    }

    public void ButtonCancelClickListener()
    {
        Answer(false);
    }

    private void Answer(bool isOk)
    {
        // Taken and cleared before Close, so a second click cannot call it again, and a callback
        // that opens a new popup keeps that popup's callback.
        Action<bool> action = callback;
        callback = null;
        Close();
        if (action != null)
        {
            action(isOk);
        }
    }

    private IEnumerator WaitToClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
}
