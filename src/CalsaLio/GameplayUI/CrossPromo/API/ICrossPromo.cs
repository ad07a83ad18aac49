using UnityEngine.Events;

namespace CalsaLio.GameplayUI.CrossPromo.API
{
    /// <summary>
    /// The read side: the promoted game and whether it can be shown.
    /// </summary>
    public interface ICrossPromo
    {
        event UnityAction<CrossPromoGame> OnLoaded;

        CrossPromoGame GameData { get; }

        bool IsReady();
        void SetWatched();
    }
}
