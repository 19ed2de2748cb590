/*
 * Shows a countdown: Init sets the seconds and stops it, StartCountDown lets Update subtract frame
 * time, and the text shows the time left rounded up. Reaching zero stops the count and raises
 * OnCountDownComplete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down on frame time, shows the whole seconds left and raises OnCountDownComplete once at 0.
/// </summary>
public class XOCountDown : MonoBehaviour
{
    public Text txtCountDown;

    public event Action OnCountDownComplete;

    private float timeLeft;
    private bool isRunning;

    public void Init(int seconds)
    {
        timeLeft = seconds;
        isRunning = false;
        ShowTime();
    }

    public void StartCountDown()
    {
        isRunning = true;
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }
        // Clamped at 0, so a 0.3 second remainder and a 0.5 second frame show 0, not a negative
        // number; 1.2 seconds left shows 2.
        timeLeft = Math.Max(0, timeLeft - Time.deltaTime);
        ShowTime();
        if (timeLeft <= 0)
        {
            isRunning = false;
            if (OnCountDownComplete != null)
            {
                OnCountDownComplete();
            }
        }
    }

    private void ShowTime()
    {
        txtCountDown.text = Mathf.CeilToInt(timeLeft).ToString();
    }
}
