namespace PelriRia.Controls.Wizard
{
	/// <summary>
	/// Информационная страница мастера
	/// </summary>
	public class InfoPage : InfoContainer
	{
	}
}
