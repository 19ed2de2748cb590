/*
 * Each time the object is enabled, waits time seconds of scaled game time, then deactivates the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    public float time;

    private void OnEnable()
    {
        StartCoroutine(WaitToHide());
    }

    private IEnumerator WaitToHide()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
