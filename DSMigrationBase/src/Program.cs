using System;
using System.Windows.Forms;

namespace DSMigrationBase
{
	#region Program
	/// <summary>
	/// Point d'entrée : sans argument la fenêtre de migration, avec -debug seul la fenêtre de
	/// debug, avec tout autre argument la migration silencieuse sans fenêtre.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			bool debug = (args.Length == 1 && args[0] == "-debug");
			if (args.Length == 0 || debug)
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				if (MigrationHelper.VerifieMigrationVersion(Application.ProductVersion))
					Application.Run(debug ? (Form)new FmMigrationDebug() : new FmMigration());
			}
			else
				Migration.MigreSilencieux(args);
		}
	}
	#endregion
}
