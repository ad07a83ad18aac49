using System;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Auth
{
    /// <summary>
    /// An id generated on first use and kept in player prefs, so it lasts across sessions.
    /// </summary>
    [UsedImplicitly]
    public class LocalAuthService : IAuthService
    {
        private const string USER_ID_KEY = "CalsaLio.Auth.UserID";
        private const string USER_ID_TYPE = "device";

        public string UserID
        {
            get
            {
                if (!HPlayerPrefs.HasKey(USER_ID_KEY))
                {
                    HPlayerPrefs.SetString(USER_ID_KEY, Guid.NewGuid().ToString("N"));
                }

                return HPlayerPrefs.GetString(USER_ID_KEY, string.Empty);
            }
        }

        public string GetUserIDType()
        {
            return USER_ID_TYPE;
        }
    }
}
