using System.IO;
using Xunit;

namespace DSMigrationBase.Tests
{
	/// <summary>
	/// Job 4 : la migration silencieuse, lancée par le Main de l'exe.
	/// </summary>
	public class SilencieuxTests
	{
		private static void _main(params string[] args)
		{
			typeof(Migration).Assembly.EntryPoint.Invoke(null, new object[] { args });
		}

		[Fact]
		public void SansServeurLeJournalDErreurLeDit()
		{
			string dossier = Outils.DossierTemporaire();
			Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));

			_main("-prh", Path.Combine(dossier, "PAIE.prh"), "-user", "sa", "-pass", "x");

			string erreurs = File.ReadAllText(Path.Combine(dossier, "PAIE_DS.log"));
			Assert.StartsWith("ERREUR - Migration du dossier " + Path.Combine(dossier, "PAIE_DS.sdf"), erreurs);
			Assert.Contains("Il faut indiquer le serveur SQL de destination.", erreurs);
			Assert.StartsWith("ERREUR - Migration du dossier", File.ReadAllText(Path.Combine(dossier, "MigrationDS.log")));
			Assert.True(File.Exists(Path.Combine(dossier, "PAIE_DS.sdf")));
		}
	}
}
