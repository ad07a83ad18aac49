namespace UnityEngine.Purchasing.Security
{
	/// <summary>
	/// Stands where IAP's receipt obfuscator generates the key holder. No key is obfuscated into
	/// this build, so receipt validation cannot pass.
	/// </summary>
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
