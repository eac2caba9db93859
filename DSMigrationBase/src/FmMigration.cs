/*
 * Input form whose fields feed a migration: it implements IMigrationInfos itself, with the source
 * fixed as an SQL Server CE .sdf file plus password and the destination as an SQL Server named by
 * server and database, with either integrated security or a login and password. The Start button
 * passes the form as both the parent window and the parameter source to Migration.Migre. Each
 * property reads its control at the moment it is called, so the values reflect the fields when the
 * migration asks for them.
 */
using System;
using System.Windows.Forms;
using System.Security;
using DSMigrationBase.Properties;

namespace DSMigrationBase
{
    public partial class FmMigration : Form, IMigrationInfos
    {
        public FmMigration()
        {
            InitializeComponent();

            Icon = Properties.Resources.Logo_DS;
            // Applies the integrated-security state once so the login fields start consistent with
            // the checkbox.
            _switch();
        }

        private void _btDemarrer_Click(object sender, EventArgs e)
        {
            Migration.Migre(this, this, false);
        }

        private void _btSourceOpenSdf_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Fichiers GALRALIX Cbase(*.sdf)|*.sdf";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                _tbSourceSdf.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// With integrated security checked, the login and password boxes are disabled and emptied,
        /// so no credentials are passed alongside it.
        /// </summary>
        private void _switch()
        {
            _tbDestinationLogin.Enabled = !_ckDestinationSSPI.Checked;
            _tbDestinationMotPasse.Enabled = !_ckDestinationSSPI.Checked;
            if (_ckDestinationSSPI.Checked)
            {
                _tbDestinationLogin.Text = null;
                _tbDestinationMotPasse.Text = null;
            }
        }

        private void _ckDestinationSSPI_CheckedChanged(object sender, EventArgs e)
        {
            _switch();
        }

        #region IMigrationInfos Membres

        /// <summary>
        /// The source is always SQL CE; the server, base, SSPI and login members of the source are
        /// fixed as null or false.
        /// </summary>
        public bool SourceSQLCE
        {
            get { return true; }
        }

        public string SourceSdf
        {
            get { return _tbSourceSdf.Text; }
        }

        public string SourceServeur
        {
            get { return null; }
        }

        public string SourceBase
        {
            get { return null; }
        }

        public bool SourceSSPI
        {
            get { return false; }
        }

        public string SourceLogin
        {
            get { return null; }
        }

        public SecureString SourceMotPasse
        {
            // Each read builds a new SecureString from the box's current text.
            get { 
                return MigrationHelper.GetSecureStringFromString(_tbSourceMotPasse.Text); 
            }
        }

        public bool DestinationSQLCE
        {
            // The destination is never SQL CE, so DestinationSdf stays null.
            get { return false; }
        }

        public string DestinationSdf
        {
            get { return null; }
        }

        public string DestinationServeur
        {
            get { return _tbDestinationServeur.Text; }
        }

        public string DestinationBase
        {
            get { return _tbDestinationBaseDonnees.Text; }
        }

        public bool DestinationSSPI
        {
            get { return _ckDestinationSSPI.Checked; }
        }

        /// <summary>
        /// Empty when integrated security is checked, since _switch clears the box.
        /// </summary>
        public string DestinationLogin
        {
            get { return _tbDestinationLogin.Text; }
        }

        public SecureString DestinationMotPasse
        {
            get { 
                return MigrationHelper.GetSecureStringFromString(_tbDestinationMotPasse.Text); 
            }
        }

        #endregion
    }
}
