// Stand-in for the community DisplayMetricsAndroid script (Android display density).
using UnityEngine;

public static class DisplayMetricsAndroid
{
    /// <summary>2.0 (xhdpi) on Android; other platforms leave it at 0.</summary>
    public static float Density => EngineHost.Platform == RuntimePlatform.Android ? 2f : 0f;
}
