using System.Drawing;
using System.IO;

namespace DSMigrationBase.Properties
{
	#region Resources
	/// <summary>
	/// Ressources de l'application. Logo_DS.ico est une icône vierge qui tient la place du logo.
	/// </summary>
	internal static class Resources
	{
		private static Icon _logoDS;

		/// <summary>
		/// Icône des fenêtres, lue une fois dans les ressources incorporées de l'assembly.
		/// </summary>
		internal static Icon Logo_DS
		{
			get
			{
				if (_logoDS == null)
				{
					using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("DSMigrationBase.Properties.Logo_DS.ico"))
						_logoDS = new Icon(stream);
				}
				return _logoDS;
			}
		}
	}
	#endregion
}
