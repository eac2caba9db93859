/*
 * These tests run the silent migration by calling the Migration assembly's entry point with
 * command-line arguments. Each test works in a fresh temporary folder holding a sample .sdf named
 * after the .prh plus a _DS suffix. The tests then check the log files, whether the .sdf remains
 * and the row counts on the server.
 */
using System.IO;
using Xunit;

namespace DSMigrationBase.Tests
{
	/// <summary>
	/// La migration silencieuse, lancée par le Main de l'exe.
	/// </summary>
	public class SilencieuxTests
	{
		private static void _main(params string[] args)
		{
			// The string array is wrapped in an object array so that Main receives it as its
			// single parameter instead of having it spread into separate arguments.
			typeof(Migration).Assembly.EntryPoint.Invoke(null, new object[] { args });
		}

		[Fact]
		public void UnArgumentManquantEstDitDansLeJournalDErreur()
		{
			string dossier = Outils.DossierTemporaire();
			Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));

			// The -server argument is left out, so the run must fail: the detail goes to
			// PAIE_DS.log beside the .sdf, a summary goes to MigrationDS.log, and the .sdf is
			// kept.
			_main("-prh", Path.Combine(dossier, "PAIE.prh"), "-user", "sa", "-pass", "x");

			string erreurs = File.ReadAllText(Path.Combine(dossier, "PAIE_DS.log"));
			Assert.StartsWith("ERREUR - Migration du dossier " + Path.Combine(dossier, "PAIE_DS.sdf"), erreurs);
			Assert.Contains("Il faut indiquer le serveur SQL de destination.", erreurs);
			Assert.StartsWith("ERREUR - Migration du dossier", File.ReadAllText(Path.Combine(dossier, "MigrationDS.log")));
			Assert.True(File.Exists(Path.Combine(dossier, "PAIE_DS.sdf")));

			// Without -prh there is no .sdf name to derive a log from, so the error is read from
			// the file given by -errorlog.
			_main("-server", "localhost", "-errorlog", Path.Combine(dossier, "sans-prh.log"));

			Assert.Contains("Il faut indiquer le dossier à migrer.", File.ReadAllText(Path.Combine(dossier, "sans-prh.log")));
		}

		[Fact]
		public void LeDossierEstMigreDansLaBaseDuServeurPuisNoteDejaMigre()
		{
			string dossier = Outils.DossierTemporaire();
			string sdf = Outils.CreeDossierExemple(Path.Combine(dossier, "SILENCE_DS.sdf"));
			string journal = Path.Combine(dossier, "global.log");
			string[] args = { "-prh", Path.Combine(dossier, "SILENCE.prh"), "-server", Outils.Serveur, "-user", Outils.Login, "-pass", Outils.MotPasse, "-idDs", "12345", "-log", journal };

			_main(args);

			// After a success the .sdf is expected to be gone and a .sav file with the same name
			// to exist.
			Assert.True(File.Exists(Path.ChangeExtension(sdf, "sav")));
			Assert.False(File.Exists(sdf));
			Assert.Equal(3, Outils.Compte("SILENCE_DS", "Salarie"));
			Assert.Equal(4, Outils.Compte("SILENCE_DS", "Bulletin"));
			Assert.StartsWith("OK - Migration du dossier " + sdf, File.ReadAllText(journal));

			// The same journal must now start with OK and end with DEJA MIGRE, so the second run
			// appends to it rather than overwriting it.
			_main(args);

			Assert.EndsWith("DEJA MIGRE - Migration du dossier " + sdf + System.Environment.NewLine, File.ReadAllText(journal));
		}

		[Fact]
		public void UnMauvaisMotDePasseFinitDansLeJournalDErreur()
		{
			string dossier = Outils.DossierTemporaire();
			string sdf = Outils.CreeDossierExemple(Path.Combine(dossier, "REFUS_DS.sdf"));

			_main("-prh", Path.Combine(dossier, "REFUS.prh"), "-server", Outils.Serveur, "-user", Outils.Login, "-pass", "faux");

			string erreurs = File.ReadAllText(Path.Combine(dossier, "REFUS_DS.log"));
			Assert.StartsWith("ERREUR - Migration du dossier " + sdf, erreurs);
			Assert.Contains("Login failed for user 'sa'.", erreurs);
			// The summary line in MigrationDS.log points to the detailed per-folder log.
			Assert.StartsWith("ERREUR - Migration du dossier " + sdf + " => consultez le fichier " + Path.Combine(dossier, "REFUS_DS.log"), File.ReadAllText(Path.Combine(dossier, "MigrationDS.log")));
			Assert.True(File.Exists(sdf));
		}
	}
}
