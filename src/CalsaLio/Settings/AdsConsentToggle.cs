/*
 * Empty HToggle subclass that marks the ads-consent toggle.
 */
namespace CalsaLio.Settings
{
	using Strange;

	public class AdsConsentToggle : HToggle
	{
	}
}
