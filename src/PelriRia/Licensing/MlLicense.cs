/*
 * Holds what LoadLicense read: the license type, the whole days since trial start, and the
 * registered user name.
 */
namespace PelriRia.Licensing
{
	public enum LicenseType
	{
		Trial,
		Registered
	}

	/// <summary>
	/// Лицензия
	/// </summary>
	public class MlLicense
	{
		public LicenseType LicenseType { get; internal set; }
		public int ActivityDays { get; internal set; }
		public string UserName { get; internal set; }
	}
}
