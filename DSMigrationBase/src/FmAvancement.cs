/*
 * Progress window showing a step, a detail line and a bar from 0 to 100. SetAvancement updates all
 * three and returns false once the user has confirmed cancellation.
 */
using System;
using System.Windows.Forms;

namespace DSMigrationBase
{
    public partial class FmAvancement : Form
    {
        private bool _cancelled = false;

        public FmAvancement()
        {
            InitializeComponent();
            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;
            _progressBar.Step = 1;
            _lbEtape.Text = null;
            _lbContenu.Text = null;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public bool SetAvancement(string etape, string contenu, int position)
        {
            _lbEtape.Text = etape;
            _lbContenu.Text = contenu;
            // ProgressBar rejects values outside 0 to 100 with an exception.
            _progressBar.Value = position;
            // The window stays open after a cancel; the job must notice false and stop on its own.
            return !_cancelled;
        }

        private void _btAnnuler_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Confirmez-vous l'arrêt du traitement ?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _cancelled = true;
            }
        }
    }
}
