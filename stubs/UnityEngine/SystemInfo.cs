// Stand-in for the engine's SystemInfo: this device's id, the same on every run on the same machine and user.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName));
				return System.Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
