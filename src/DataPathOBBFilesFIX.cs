/*
 * On start, gets the current Android activity from the Unity player class and passes it through
 * JNI to the static Launch method of a separate Java activity class.
 */
using UnityEngine;


public class DataPathOBBFilesFIX : MonoBehaviour
{
    private void Start()
    {
        RunDummyActivity();
    }
    public static void RunDummyActivity()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass jd = new AndroidJavaClass("com.pelbedor.DummyActivity");
            jd.CallStatic("Launch", jo);
            jo.Dispose();
            jd.Dispose();
        }
    }
}
