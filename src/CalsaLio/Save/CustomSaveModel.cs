/*
 * Stores any object as JSON in player prefs under a key built from its type's short name; for
 * example, a Settings object is saved under "CalsaLio.CustomSave.Settings". A missing key returns
 * a fresh new T() instead of null.
 */
namespace CalsaLio.Save
{
	using System;
	using JetBrains.Annotations;
	using UnityEngine;
	using Utils.PlayerPrefs;
	using Object = System.Object;

	[UsedImplicitly]
	public class CustomSaveModel : ICustomSaveModel
	{
		private const string PATH_PATTERN = "CalsaLio.CustomSave.{0}";

		public T GetCustom<T>() where T : new()
		{
			String path = GetSavePath<T>();

			if (HPlayerPrefs.HasKey(path))
			{
				String json = HPlayerPrefs.GetString(path, String.Empty);
				return JsonUtility.FromJson<T>(json);
			}

			return new T();
		}

		public void SetCustom<T>(T obj)
		{
			String json = JsonUtility.ToJson(obj);
			String path = GetSavePath<T>();
			HPlayerPrefs.SetString(path, json);
		}

		private String GetSavePath<T>()
		{
			return string.Format(PATH_PATTERN, typeof(T).Name);
		}
	}
}
