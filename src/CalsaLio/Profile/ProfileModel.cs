/*
 * Reads the nickname and avatar index from player prefs on every get, with "Player" and 0 when
 * nothing is stored. Each set writes and saves at once through HPlayerPrefs and then dispatches
 * its changed signal. It does so even when the new value equals the stored one.
 */
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Profile
{
    /// <summary>
    /// Nickname and avatar kept in player prefs; each change is announced by its signal.
    /// </summary>
    [UsedImplicitly]
    public class ProfileModel : IProfileModel
    {
        private const string NICKNAME_KEY = "CalsaLio.Profile.Nickname";
        private const string AVATAR_KEY = "CalsaLio.Profile.Avatar";
        private const string DEFAULT_NICKNAME = "Player";

        [Inject] private NicknameChangedSignal nicknameChanged;
        [Inject] private AvatarChangedSignal avatarChanged;

        public string Nickname
        {
            get => HPlayerPrefs.GetString(NICKNAME_KEY, DEFAULT_NICKNAME);
            set
            {
                HPlayerPrefs.SetString(NICKNAME_KEY, value);
                nicknameChanged.Dispatch();
            }
        }

        public int Avatar
        {
            get => HPlayerPrefs.GetInt(AVATAR_KEY, 0);
            set
            {
                HPlayerPrefs.SetInt(AVATAR_KEY, value);
                avatarChanged.Dispatch();
            }
        }
    }
}
