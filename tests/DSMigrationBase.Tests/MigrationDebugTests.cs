/*
 * Exercises FmMigrationDebug, which migrates, verifies and reports through message boxes. Debug
 * builds the form on the UI thread via Outils.Ecran, lets a callback fill its private controls,
 * clicks a handler by name and returns the box texts. Sdf builds such a callback for a
 * file-to-file run. Settings that pick the migration method are written into appSettings and
 * restored in finally blocks, so later tests run with the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DSMigrationBase.Tests
{
	/// <summary>
	/// La fenêtre de debug : migration, vérification, méthodes, mode de chargement et version de l'outil.
	/// </summary>
	public class MigrationDebugTests
	{
		/// <summary>
		/// Verification writes its per-table files here. The differing-tables test deletes the
		/// folder first, so only that run's files remain.
		/// </summary>
		private static readonly string _resultats = Path.Combine(Outils.Bin, "Resultats");

		/// <summary>
		/// Remplit la fenêtre de debug (source et destination .sdf), clique sur le bouton donné et
		/// retourne les messages affichés.
		/// </summary>
		internal static List<string> Debug(string bouton, Action<FmMigrationDebug> remplit)
		{
			return Outils.Ecran(() =>
			{
				using (FmMigrationDebug form = new FmMigrationDebug())
				{
					remplit(form);
					form.Show();
					Outils.Clic(form, bouton);
				}
			});
		}

		/// <summary>
		/// The destination may be null when the caller then switches the destination to the SQL
		/// server.
		/// </summary>
		internal static Action<FmMigrationDebug> Sdf(string source, string destination)
		{
			return form =>
			{
				Outils.Champ<TextBox>(form, "_tbSourceSdf").Text = source;
				Outils.Champ<TextBox>(form, "_tbSourceMotPasseCE").Text = "DS54321";
				Outils.Champ<TextBox>(form, "_tbDestinationSdf").Text = destination;
			};
		}

		[Fact]
		public void LaVersionDeLOutilDoitEtreCelleDeLaBibliotheque()
		{
			string version = typeof(Migration).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			// The exact version of the library is accepted.
			Assert.True(MigrationHelper.VerifieMigrationVersion(version));

			int fermees;
			// A version with ".1" appended is refused, and the refusal shows at least one OK box
			// on the X display, which BoitesX clicks and counts.
			Assert.False(Outils.BoitesX(() => MigrationHelper.VerifieMigrationVersion(version + ".1"), out fermees));
			Assert.True(fermees > 0);
		}

		[Theory]
		[InlineData(null, null)]
		[InlineData("MethodeTable", "true")]
		[InlineData("MethodeSimple", "true")]
		[InlineData("ModeSansEchec", "YES")]
		public void LaFenetreDeDebugCopieUnSdfDansUnNouveauSdfPuisLeVerifie(string cle, string valeur)
		{
			string dossier = Outils.DossierTemporaire();
			string source = Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));
			string destination = Path.Combine(dossier, "COPIE_DS.sdf");
			// The key is saved into the configuration file, so it must be reset even when an
			// assertion fails.
			if (cle != null)
				Outils.Reglage(cle, valeur);
			try
			{
				List<string> messages = Debug("_btDemarrer_Click", Sdf(source, destination));
				Assert.True(messages.Count == 2, string.Join(" | ", messages));
				// The first box gives the elapsed time (text starting with "Tps="), and the second
				// reports completion.
				Assert.StartsWith("Tps=", messages[0]);
				Assert.Equal("Traitement terminé", messages[1]);
			}
			finally
			{
				if (cle != null)
					Outils.Reglage(cle, cle == "ModeSansEchec" ? "NO" : "false");
			}
			foreach (string table in new[] { "Salarie", "Bulletin", "UbiParametre" })
				Assert.Equal(Outils.Lit(source, "select count(*) from " + table), Outils.Lit(destination, "select count(*) from " + table));
			// Accented names must survive the copy, and the third employee's null name must stay
			// null.
			Assert.Equal(new object[] { "Élodie Bérard", "François Lefèvre", DBNull.Value }, Outils.Lit(destination, "select Nom from Salarie order by InstanceId"));

			// Verifying the same pair of files right after the copy must report no difference.
			Assert.Equal(new[] { "Vérification OK", "Traitement terminé" }, Debug("_btVerifier_Click", Sdf(source, destination)));
		}

		[Theory]
		[InlineData(null, null)]
		[InlineData("MethodeTable", "true")]
		[InlineData("MethodeSimple", "true")]
		public void ChaqueMethodeMigreDansLeServeurEtLaVerificationLeConfirme(string cle, string valeur)
		{
			string source = Outils.CreeDossierExemple(Path.Combine(Outils.DossierTemporaire(), "PAIE_DS.sdf"));
			// The same callback is used for both migration and verification: it fills the source
			// through Sdf, then selects the server as destination.
			Action<FmMigrationDebug> versServeur = form =>
			{
				Sdf(source, null)(form);
				Outils.Champ<RadioButton>(form, "_rbDestinationSQLServer").Checked = true;
				Outils.Champ<TextBox>(form, "_tbDestinationServeur").Text = Outils.Serveur;
				Outils.Champ<TextBox>(form, "_tbDestinationBaseDonnees").Text = "METHODES_DS";
				Outils.Champ<TextBox>(form, "_tbDestinationLogin").Text = Outils.Login;
				Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Text = Outils.MotPasse;
			};
			if (cle != null)
				Outils.Reglage(cle, valeur);
			try
			{
				Assert.Equal("Traitement terminé", Debug("_btDemarrer_Click", versServeur).Last());
			}
			finally
			{
				if (cle != null)
					Outils.Reglage(cle, "false");
			}

			Assert.Equal(new[] { "Vérification OK", "Traitement terminé" }, Debug("_btVerifier_Click", versServeur));
		}

		[Fact]
		public void LaVerificationGardeLesFichiersDesTablesQuiDifferent()
		{
			string dossier = Outils.DossierTemporaire();
			string source = Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));
			string destination = Outils.CreeDossierExemple(Path.Combine(dossier, "COPIE_DS.sdf"));
			// Changing one Net value and emptying UbiParametre in the destination makes two tables
			// differ.
			Outils.Lit(destination, "update Bulletin set Net = 2223.40 where InstanceId = 10");
			Outils.Lit(destination, "delete from UbiParametre");
			if (Directory.Exists(_resultats))
				Directory.Delete(_resultats, true);

			Assert.Equal(new[] { "Il existe des erreurs de données mal migrées.", "Traitement terminé" }, Debug("_btVerifier_Click", Sdf(source, destination)));

			// Files are kept only for tables that differ. The emptied UbiParametre leaves only its
			// source file. Ordinal sorting makes the comparison deterministic.
			Assert.Equal(new[] { "destinations_Bulletin.txt", "sources_Bulletin.txt", "sources_UbiParametre.txt" }, Directory.GetFiles(_resultats).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
			// Fields in the output files are separated by "||", so the changed Net value shows up
			// as its own field.
			Assert.Contains("||2223.40||", File.ReadAllText(Path.Combine(_resultats, "destinations_Bulletin.txt")));
		}

		[Fact]
		public void LeMessageDeLaBibliothequeArriveDansLesErreurs()
		{
			string dossier = Outils.DossierTemporaire();
			string source = Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));
			// Without this table, the library's message must appear alone in the error box, after
			// "Erreurs :" and followed by a newline.
			Outils.Lit(source, "drop table UbiParametre");

			List<string> messages = Debug("_btDemarrer_Click", Sdf(source, Path.Combine(dossier, "COPIE_DS.sdf")));

			Assert.Equal(new[] { "Erreurs :\r\nLa table UbiParametre est absente du dossier." + Environment.NewLine }, messages);
		}
	}
}
