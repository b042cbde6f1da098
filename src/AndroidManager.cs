/*
 * Caches Unity's current Android activity in a static field on first use; GetContext then asks
 * that activity for its application context on every call.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
     static AndroidJavaObject currentlyActivity=new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

  public static AndroidJavaObject GetCurrentlyActivity()
  {
      return currentlyActivity;
  }

  public static AndroidJavaObject GetContext()
  {
      return currentlyActivity.Call<AndroidJavaObject>("getApplicationContext");
  }
}
