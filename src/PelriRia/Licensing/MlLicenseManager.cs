/*
 * Keeps license state as strings under a current-user registry key: TrialStart as a yyyy-MM-dd
 * date, and UserName and Key once registered. Initialize must run first to supply the key path and
 * a table of 32-byte SHA-256 hashes. A key is valid when the hash of its trimmed UTF-8 text
 * matches one entry. LoadLicense returns null when the registry key is missing, or when it holds
 * neither a valid registration nor a trial start.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace PelriRia.Licensing
{
	/// <summary>
	/// Лицензия в HKCU\registryPath; ключ верен, если его SHA-256 есть в keys
	/// </summary>
	public static class MlLicenseManager
	{
		public static readonly int TrialPeriod = 30;
		private const string DateFormat = "yyyy-MM-dd";
		private static string path;
		private static byte[] keyHashes;

		public static void Initialize(string registryPath, byte[] keys)
		{
			path = registryPath;
			keyHashes = keys;
		}

		public static MlLicense LoadLicense()
		{
			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(path))
			{
				if (rk == null)
					return null;
				string name = rk.GetValue("UserName") as string;
				string key = rk.GetValue("Key") as string;
				string start = rk.GetValue("TrialStart") as string;
				// These are whole days since the start date: a start ten days ago gives 10, and a
				// missing start gives 0. A value in any other format makes ParseExact throw.
				int days = start == null ? 0 : (DateTime.Today - DateTime.ParseExact(start, DateFormat, CultureInfo.InvariantCulture)).Days;
				// A valid registration wins even when no trial was ever started.
				if (name != null && key != null && CheckKey(key))
					return new MlLicense { LicenseType = LicenseType.Registered, ActivityDays = days, UserName = name };
				return start == null ? null : new MlLicense { ActivityDays = days };
			}
		}

		internal static void StartTrial()
		{
			Save("TrialStart", DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture));
		}

		internal static bool Register(string name, string key)
		{
			if (!CheckKey(key))
				return false;
			Save("UserName", name);
			Save("Key", key);
			return true;
		}

		private static void Save(string name, string value)
		{
			// CreateSubKey opens the key or creates it, so saving works on first use.
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(path))
				rk.SetValue(name, value);
		}

		private static bool CheckKey(string key)
		{
			using (SHA256 sha = SHA256.Create())
			{
				// BitConverter.ToString gives hyphen-separated uppercase hex. Both sides of the
				// comparison are formatted the same way, so the strings match exactly.
				string hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key.Trim())));
				// The table is read in 32-byte steps, and any trailing partial entry is ignored. A
				// 70-byte table, for example, is checked as 2 entries.
				for (int i = 0; i + 32 <= keyHashes.Length; i += 32)
					if (BitConverter.ToString(keyHashes, i, 32) == hash)
						return true;
			}
			return false;
		}
	}
}
