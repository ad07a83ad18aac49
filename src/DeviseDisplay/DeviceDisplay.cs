using UnityEngine;


namespace DeviseDisplay
{
	public class DeviceDisplay : MonoBehaviour
	{
		/// <summary>
		/// Scale factor taken from DisplayMetricsAndroid.Density.
		/// </summary>
		public static float ScaleFactor {
			get {
				return DisplayMetricsAndroid.Density;
			}
		}
	}
}
