/*
 * Reads and writes the player's consent flags through BoolPP wrappers, created once when the class
 * is first used. Only the ads consent can be changed through this class; the GDPR consent can only
 * be read here.
 */
using CalsaLio.Utils.PlayerPrefs;

namespace CalsaLio.GDPR.API
{
    /// <summary>
    /// The player's stored consents; both default to given.
    /// </summary>
    public static class PlayerConsents
    {
        private static readonly BoolPP gdprConsent = new BoolPP("CalsaLio.GDPR.gdprConsent", true);
        private static readonly BoolPP adsConsent = new BoolPP("CalsaLio.GDPR.adsConsent", true);

        public static bool GetGDPRConsent()
        {
            return gdprConsent;
        }

        public static bool GetAdsConsent()
        {
            return adsConsent;
        }

        public static void SetAdsConsent(bool consent)
        {
            adsConsent.Value = consent;
        }
    }
}
