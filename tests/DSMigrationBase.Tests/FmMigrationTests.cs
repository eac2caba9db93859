using System.Windows.Forms;
using Xunit;

namespace DSMigrationBase.Tests
{
	public class FmMigrationTests
	{
		[Fact]
		public void LaSecuriteIntegreeVideEtDesactiveLoginEtMotDePasse()
		{
			Outils.Ecran(() =>
			{
				using (FmMigration form = new FmMigration())
				{
					Outils.Champ<TextBox>(form, "_tbDestinationLogin").Text = "sa";
					Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Text = "secret";
					Assert.True(Outils.Champ<TextBox>(form, "_tbDestinationLogin").Enabled);
					Assert.Equal("sa", form.DestinationLogin);

					Outils.Champ<CheckBox>(form, "_ckDestinationSSPI").Checked = true;
					Assert.True(form.DestinationSSPI);
					Assert.False(Outils.Champ<TextBox>(form, "_tbDestinationLogin").Enabled);
					Assert.False(Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Enabled);
					Assert.Equal("", form.DestinationLogin);
					Assert.Null(form.DestinationMotPasse);

					Outils.Champ<CheckBox>(form, "_ckDestinationSSPI").Checked = false;
					Assert.True(Outils.Champ<TextBox>(form, "_tbDestinationMotPasse").Enabled);
				}
			});
		}
	}
}
