using UnityEngine;


namespace DeviseDisplay
{
	public class DeviceDisplay : MonoBehaviour
	{
		/// <summary>
		/// Scale factor taken from DisplayMetricsAndroid.Density; the 1.0 default is always
		/// overwritten.
		/// </summary>
		public static float ScaleFactor {
			get {
				float scaleFactor = 1.0f;
				scaleFactor = DisplayMetricsAndroid.Density;
				return scaleFactor;
			}
		}
	}
}
