/*
 * On Awake, keeps the app running unfocused, caps it at 30 fps and stops screen sleep.
 */
using UnityEngine;

public class SetConfigGame : MonoBehaviour {
    void Awake()
    {
        Application.runInBackground = true;
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
