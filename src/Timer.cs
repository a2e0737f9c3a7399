/*
 * The level clock of the Game scene. Each game starts with it stopped (Awake); Go starts it and
 * GetTimer gives the seconds of game time since then, which stand still while time is paused.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
    private static float startTime;

    public static bool isStarted { get; private set; }

    void Awake () {
        isStarted = false;
    }

    public static void Go () {
        isStarted = true;
        startTime = Time.time;
    }

    public static float GetTimer () {
        return isStarted ? Time.time - startTime : 0f;
    }

    /// <summary>
    /// "mm:ss"; 75.4 seconds gives "01:15".
    /// </summary>
    public static string TimeToString (float seconds) {
        int s = (int)seconds;
        return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
    }
}
