/*
 * Drives FmMigration on the tests' UI thread through Outils.Ecran. It sets private controls by
 * field name, invokes private click handlers, and checks the texts of the message boxes shown. The
 * tests cover four cases: integrated security toggling the login fields, empty fields stopping the
 * run, a worker error reaching the caller of FmAvancementHelper.Execute, and a full round trip. In
 * that round trip a SQLite sample is migrated into the test SQL server, then copied back into a
 * new file by the debug window and compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DSMigrationBase.Tests
{
	public class FmMigrationTests
	{
		[Fact]
		public void LaSecuriteIntegreeVideEtDesactiveLoginEtMotDePasse()
		{
			// Forms are created and used inside Ecran, so all control access happens on the single
			// UI thread.
			Outils.Ecran(() =>
			{
				using (FmMigration form = new FmMigration())
				{
					Outils.Champ<TextBox>(form, "_tbDestinationLogin").Text = "sa";
					Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Text = "secret";
					Assert.True(Outils.Champ<TextBox>(form, "_tbDestinationLogin").Enabled);
					Assert.Equal("sa", form.DestinationLogin);

					// Once SSPI is checked, both text boxes are disabled, and the properties
					// report an empty login and a null password whatever was typed before.
					Outils.Champ<CheckBox>(form, "_ckDestinationSSPI").Checked = true;
					Assert.True(form.DestinationSSPI);
					Assert.False(Outils.Champ<TextBox>(form, "_tbDestinationLogin").Enabled);
					Assert.False(Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Enabled);
					Assert.Equal("", form.DestinationLogin);
					Assert.Null(form.DestinationMotPasse);

					// Unchecking the box enables the password box again.
					Outils.Champ<CheckBox>(form, "_ckDestinationSSPI").Checked = false;
					Assert.True(Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Enabled);
				}
			});
		}

		[Fact]
		public void DesChampsVidesInterrompentLeTraitement()
		{
			List<string> messages = Outils.Ecran(() =>
			{
				using (FmMigration form = new FmMigration())
				{
					form.Show();
					// With every field left empty, Start shows exactly one box, and its text
					// begins with "Traitement interrompu :" followed by CRLF.
					Outils.Clic(form, "_btDemarrer_Click");
				}
			});

			Assert.Single(messages);
			Assert.StartsWith("Traitement interrompu :\r\n", messages[0]);
		}

		[Fact]
		public void UneErreurDuTraitementRevientALAppelant()
		{
			Outils.Ecran(() =>
			{
				// The work delegate throws at once, and Execute must rethrow that same exception
				// type and message instead of swallowing it.
				using (FmMigration form = new FmMigration())
				using (FmAvancementHelper helper = new FmAvancementHelper(form, (bwHelper, infos, debug, silencieux) => { throw new InvalidOperationException("panne"); }, form, false))
				{
					form.Show();
					Assert.Equal("panne", Assert.Throws<InvalidOperationException>(() => helper.Execute()).Message);
				}
			});
		}

		[Fact]
		public void LaFenetreMigreLeDossierDansLaBaseQueLaFenetreDeDebugRecopieDansUnSdf()
		{
			string dossier = Outils.DossierTemporaire();
			string source = Outils.CreeDossierExemple(Path.Combine(dossier, "PAIE_DS.sdf"));

			List<string> messages = Outils.Ecran(() =>
			{
				using (FmMigration form = new FmMigration())
				{
					Outils.Champ<TextBox>(form, "_tbSourceSdf").Text = source;
					Outils.Champ<TextBox>(form, "_tbSourceMotPasse").Text = "DS54321";
					Outils.Champ<TextBox>(form, "_tbDestinationServeur").Text = Outils.Serveur;
					// FENETRE_DS is the server database that Compte later reads from the server's
					// data folder.
					Outils.Champ<TextBox>(form, "_tbDestinationBaseDonnees").Text = "FENETRE_DS";
					Outils.Champ<TextBox>(form, "_tbDestinationLogin").Text = Outils.Login;
					Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Text = Outils.MotPasse;
					form.Show();
					Outils.Clic(form, "_btDemarrer_Click");
				}
			});

			// The run must show only the completion box and leave no FmAvancement window visible.
			Assert.Equal(new[] { "Traitement terminé" }, messages);
			Assert.DoesNotContain(Application.OpenForms.OfType<FmAvancement>(), f => f.Visible);
			// The Bulletin table of the migrated base, counted on the server side, must hold 4
			// rows.
			Assert.Equal(4, Outils.Compte("FENETRE_DS", "Bulletin"));

			string copie = Path.Combine(dossier, "COPIE_DS.sdf");
			// The second half reverses the direction: the debug window reads FENETRE_DS from the
			// server and writes a new COPIE_DS.sdf.
			messages = MigrationDebugTests.Debug("_btDemarrer_Click", form =>
			{
				Outils.Champ<RadioButton>(form, "_rbSourceSQLServer").Checked = true;
				Outils.Champ<TextBox>(form, "_tbSourceServeur").Text = Outils.Serveur;
				Outils.Champ<TextBox>(form, "_tbSourceBaseDonnees").Text = "FENETRE_DS";
				Outils.Champ<TextBox>(form, "_tbSourceLogin").Text = Outils.Login;
				Outils.Champ<TextBox>(form, "_tbSourceMotPasseSQL").Text = Outils.MotPasse;
				Outils.Champ<TextBox>(form, "_tbDestinationSdf").Text = copie;
			});

			// Other boxes may come first, so only the last one is checked.
			Assert.Equal("Traitement terminé", messages.Last());
			// Lit keeps only the first column, so this compares the names row by row in bulletin
			// order, with null names for employees without a bulletin.
			Assert.Equal(Outils.Lit(source, "select Nom, Brut from Salarie left join Bulletin on SalarieId = Salarie.InstanceId order by Bulletin.InstanceId"), Outils.Lit(copie, "select Nom, Brut from Salarie left join Bulletin on SalarieId = Salarie.InstanceId order by Bulletin.InstanceId"));
		}
	}
}
