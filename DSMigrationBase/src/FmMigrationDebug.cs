/*
 * Shows a window where the user picks a source and a destination database, each either a .sdf file
 * or a server with a database name, login and password, plus an integrated-security box. The Start
 * and Check buttons hand the form itself to Migration.Migre or Migration.VerifieMigration, and
 * those calls get their settings through the public properties, which read the controls on every
 * access. The browse buttons only fill the path text boxes. The destination SSPI box runs _switch,
 * which keeps the destination login fields in step with it.
 */
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace DSMigrationBase
{
    /// <summary>
    /// Diagnostic form that serves as its own IMigrationInfos, so the migration reads source and
    /// destination settings straight from the controls at the moment it asks for them.
    /// </summary>
    public class FmMigrationDebug : Form, IMigrationInfos
    {
        #region Champs formulaire

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox _gbSource;
        private System.Windows.Forms.GroupBox _gbDestination;
        private System.Windows.Forms.Panel _pnBottom;
        /// <summary>
        /// Both sides start on the SQL Server CE radio button, because InitializeComponent checks
        /// it by default, so SourceSQLCE and DestinationSQLCE are true until the user changes them.
        /// </summary>
        private System.Windows.Forms.RadioButton _rbSourceSQLServer;
        private System.Windows.Forms.RadioButton _rbSourceSQLCE;
        private System.Windows.Forms.RadioButton _rbDestinationSQLServer;
        private System.Windows.Forms.RadioButton _rbDestinationSQLCE;
        private System.Windows.Forms.Label _lbSourceSdf;
        private System.Windows.Forms.TextBox _tbSourceMotPasseSQL;
        private System.Windows.Forms.TextBox _tbSourceLogin;
        private System.Windows.Forms.TextBox _tbSourceBaseDonnees;
        private System.Windows.Forms.TextBox _tbSourceServeur;
        private System.Windows.Forms.TextBox _tbSourceSdf;
        private System.Windows.Forms.Button _btDemarrer;
        private System.Windows.Forms.Button _btSourceOpenSdf;
        private System.Windows.Forms.Label _lbSourceMotPasseSQL;
        private System.Windows.Forms.Label _lbSourceLogin;
        private System.Windows.Forms.Label _lbSourceBaseDonnees;
        private System.Windows.Forms.Label _lbSourceServeur;
        private System.Windows.Forms.Label _lbDestinationMotPasse;
        private System.Windows.Forms.Label _lbDestinationLogin;
        private System.Windows.Forms.Label _lbDestinationBaseDonnees;
        private System.Windows.Forms.Label _lbDestinationServeur;
        private System.Windows.Forms.TextBox _tbDestinationMotPasse;
        private System.Windows.Forms.TextBox _tbDestinationLogin;
        private System.Windows.Forms.TextBox _tbDestinationBaseDonnees;
        private System.Windows.Forms.TextBox _tbDestinationServeur;
        private System.Windows.Forms.Button _btDestinationSaveSdf;
        private System.Windows.Forms.Label _lbDestinationSdf;
        private System.Windows.Forms.TextBox _tbDestinationSdf;
        /// <summary>
        /// Read only through SourceSSPI. Unlike the destination box, InitializeComponent attaches
        /// no change handler to it.
        /// </summary>
        private System.Windows.Forms.CheckBox _ckSourceSSPI;
        private System.Windows.Forms.CheckBox _ckDestinationSSPI;
        private System.Windows.Forms.Button _btVerifier;
        private System.Windows.Forms.Label _lbSourceMotPasseCE;
        private System.Windows.Forms.TextBox _tbSourceMotPasseCE;

        #endregion

        #region Constructeur
        public FmMigrationDebug()
        {
            InitializeComponent();
            // Sets the window icon from the assembly's resources once the designer code has built
            // the form.
            Icon = DSMigrationBase.Properties.Resources.Logo_DS;
            // Runs once after the designer code so the destination login fields start in a state
            // that matches the SSPI box. It has to come after InitializeComponent, since the
            // controls do not exist before it.
            _switch();
        }
        #endregion

        #region Evenements
        /// <summary>
        /// Clic sur le bouton démarrer.
        /// </summary>
        private void _btDemarrer_Click(object sender, System.EventArgs e)
        {
            // The form is passed twice, once as the settings source and once as the owner window.
            Migration.Migre(this, this, true);
        }

        /// <summary>
        /// Clic sur le bouton pour ouvrir le fichier de la source.
        /// </summary>
        private void _btSourceOpenSdf_Click(object sender, System.EventArgs e)
        {
            // A new dialog is created on each click. The filter lists only .sdf files, and the box
            // already holds no starting path.
            OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Filter = "Fichiers DS Cbase(*.sdf)|*.sdf";
            // Passing this makes the dialog modal to this form. Only OK overwrites the path, so
            // Cancel leaves the previous text as it was.
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                _tbSourceSdf.Text = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Clic sur le bouton pour sauvegarder le fichier de la destination.
        /// </summary>
        private void _btDestinationSaveSdf_Click(object sender, System.EventArgs e)
        {
            // The save dialog only picks a name and writes nothing to disk. What happens to that
            // path is decided later by the migration that reads DestinationSdf.
            SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.Filter = "Fichiers DS Cbase(*.sdf)|*.sdf";
            if (saveDialog.ShowDialog(this) == DialogResult.OK)
            {
                _tbDestinationSdf.Text = saveDialog.FileName;
            }
        }

        /// <summary>
        /// Active ou désactive les champs d'authentification de la destination.
        /// </summary>
        private void _switch()
        {
            // Only the destination side is toggled. The source login and password boxes stay
            // editable whatever the source SSPI box says.
            _tbDestinationLogin.Enabled = !_ckDestinationSSPI.Checked;
            _tbDestinationMotPasse.Enabled = !_ckDestinationSSPI.Checked;
            if (_ckDestinationSSPI.Checked)
            {
                // The typed credentials are wiped, not just greyed out, so unchecking SSPI brings
                // the boxes back empty.
                _tbDestinationLogin.Text = null;
                // Assigning null to Text makes the box read back as an empty string, so after SSPI
                // is checked DestinationLogin and DestinationMotPasse see "" rather than null.
                _tbDestinationMotPasse.Text = null;
            }
        }

        /// <summary>
        /// Mise à jour des champs d'authentification de la destination.
        /// </summary>
        private void _ckDestinationSSPI_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires on any change of Checked, whether from a click or from code, so
            // the login fields follow every change.
            _switch();
        }

        #endregion

        #region Propriétés

        public bool SourceSQLCE
        {
            // The two radio buttons share a group box, so false here means the server option is
            // selected.
            get { return _rbSourceSQLCE.Checked; }
        }

        /// <summary>
        /// The path is returned exactly as typed or chosen, with no trimming or existence check. If
        /// nothing has been picked, it is an empty string.
        /// </summary>
        public string SourceSdf
        {
            get { return _tbSourceSdf.Text; }
        }

        /// <summary>
        /// The server and database boxes are returned whatever source kind is selected, so a value
        /// typed for a server source is still visible when CE is chosen. The caller decides which
        /// fields apply.
        /// </summary>
        public string SourceServeur
        {
            get { return _tbSourceServeur.Text; }
        }

        public string SourceBase
        {
            get { return _tbSourceBaseDonnees.Text; }
        }

        public bool SourceSSPI
        {
            get { return _ckSourceSSPI.Checked; }
        }

        /// <summary>
        /// The source login box is never disabled or cleared, so this can return a login even when
        /// SourceSSPI is true.
        /// </summary>
        public string SourceLogin
        {
            get { return _tbSourceLogin.Text; }
        }

        public SecureString SourceMotPasse
        {
            get
            {
                // The file database and the server each have their own password box. Only the one
                // matching the selected source kind is read, and the other is ignored even if it
                // holds text.
                if (SourceSQLCE)
                {
                    // The helper is called again on the current text at each read. A change made
                    // in the box between two reads shows up in the second one.
                    return MigrationHelper.GetSecureStringFromString(_tbSourceMotPasseCE.Text);
                }
                else
                {
                    return MigrationHelper.GetSecureStringFromString(_tbSourceMotPasseSQL.Text);
                }
            }
        }

        public bool DestinationSQLCE
        {
            get { return _rbDestinationSQLCE.Checked; }
        }

        /// <summary>
        /// Same rules as SourceSdf. It is the path set by the save dialog or typed by hand, and it
        /// may be empty.
        /// </summary>
        public string DestinationSdf
        {
            get { return _tbDestinationSdf.Text; }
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
        /// Returns "" once SSPI has been checked, because _switch cleared the box. Before that, it
        /// returns whatever was typed.
        /// </summary>
        public string DestinationLogin
        {
            get { return _tbDestinationLogin.Text; }
        }

        public SecureString DestinationMotPasse
        {
            // Only one password box exists for the destination. It is read whatever the
            // destination kind is, and it is empty after SSPI has been checked.
            get { return MigrationHelper.GetSecureStringFromString(_tbDestinationMotPasse.Text); }
        }

        private void _btVerifier_Click(object sender, EventArgs e)
        {
            // Runs the check instead of the migration, with the same settings as the start button.
            Migration.VerifieMigration(this, this);
        }
        #endregion

        #region Code généré automatiquement

        /// <summary>
        /// Clean up any resources being used.
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container exists only when the designer creates it. The null check
            // lets Dispose run either way, and managed parts are released only when disposing is
            // true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called last and always, so the form's own window and controls are released even when
            // there is no container.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// 
        /// Méthode requise pour le concepteur - ne pas modifier
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this._gbSource = new System.Windows.Forms.GroupBox();
            this._lbSourceMotPasseCE = new System.Windows.Forms.Label();
            this._tbSourceMotPasseCE = new System.Windows.Forms.TextBox();
            this._ckSourceSSPI = new System.Windows.Forms.CheckBox();
            this._lbSourceMotPasseSQL = new System.Windows.Forms.Label();
            this._lbSourceLogin = new System.Windows.Forms.Label();
            this._lbSourceBaseDonnees = new System.Windows.Forms.Label();
            this._lbSourceServeur = new System.Windows.Forms.Label();
            this._btSourceOpenSdf = new System.Windows.Forms.Button();
            this._lbSourceSdf = new System.Windows.Forms.Label();
            this._tbSourceMotPasseSQL = new System.Windows.Forms.TextBox();
            this._tbSourceLogin = new System.Windows.Forms.TextBox();
            this._tbSourceBaseDonnees = new System.Windows.Forms.TextBox();
            this._tbSourceServeur = new System.Windows.Forms.TextBox();
            this._tbSourceSdf = new System.Windows.Forms.TextBox();
            this._rbSourceSQLServer = new System.Windows.Forms.RadioButton();
            this._rbSourceSQLCE = new System.Windows.Forms.RadioButton();
            this._gbDestination = new System.Windows.Forms.GroupBox();
            this._ckDestinationSSPI = new System.Windows.Forms.CheckBox();
            this._lbDestinationMotPasse = new System.Windows.Forms.Label();
            this._lbDestinationLogin = new System.Windows.Forms.Label();
            this._lbDestinationBaseDonnees = new System.Windows.Forms.Label();
            this._lbDestinationServeur = new System.Windows.Forms.Label();
            this._tbDestinationMotPasse = new System.Windows.Forms.TextBox();
            this._tbDestinationLogin = new System.Windows.Forms.TextBox();
            this._tbDestinationBaseDonnees = new System.Windows.Forms.TextBox();
            this._tbDestinationServeur = new System.Windows.Forms.TextBox();
            this._btDestinationSaveSdf = new System.Windows.Forms.Button();
            this._lbDestinationSdf = new System.Windows.Forms.Label();
            this._tbDestinationSdf = new System.Windows.Forms.TextBox();
            this._rbDestinationSQLServer = new System.Windows.Forms.RadioButton();
            this._rbDestinationSQLCE = new System.Windows.Forms.RadioButton();
            this._pnBottom = new System.Windows.Forms.Panel();
            this._btVerifier = new System.Windows.Forms.Button();
            this._btDemarrer = new System.Windows.Forms.Button();
            this._gbSource.SuspendLayout();
            this._gbDestination.SuspendLayout();
            this._pnBottom.SuspendLayout();
            this.SuspendLayout();
            //
            // _gbSource
            //
            this._gbSource.Controls.Add(this._lbSourceMotPasseCE);
            this._gbSource.Controls.Add(this._tbSourceMotPasseCE);
            this._gbSource.Controls.Add(this._ckSourceSSPI);
            this._gbSource.Controls.Add(this._lbSourceMotPasseSQL);
            this._gbSource.Controls.Add(this._lbSourceLogin);
            this._gbSource.Controls.Add(this._lbSourceBaseDonnees);
            this._gbSource.Controls.Add(this._lbSourceServeur);
            this._gbSource.Controls.Add(this._btSourceOpenSdf);
            this._gbSource.Controls.Add(this._lbSourceSdf);
            this._gbSource.Controls.Add(this._tbSourceMotPasseSQL);
            this._gbSource.Controls.Add(this._tbSourceLogin);
            this._gbSource.Controls.Add(this._tbSourceBaseDonnees);
            this._gbSource.Controls.Add(this._tbSourceServeur);
            this._gbSource.Controls.Add(this._tbSourceSdf);
            this._gbSource.Controls.Add(this._rbSourceSQLServer);
            this._gbSource.Controls.Add(this._rbSourceSQLCE);
            this._gbSource.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbSource.Location = new System.Drawing.Point(10, 10);
            this._gbSource.Name = "_gbSource";
            this._gbSource.Size = new System.Drawing.Size(1017, 404);
            this._gbSource.TabIndex = 0;
            this._gbSource.TabStop = false;
            this._gbSource.Text = "Source";
            //
            // _lbSourceMotPasseCE
            //
            this._lbSourceMotPasseCE.AutoSize = true;
            this._lbSourceMotPasseCE.Location = new System.Drawing.Point(158, 133);
            this._lbSourceMotPasseCE.Name = "_lbSourceMotPasseCE";
            this._lbSourceMotPasseCE.Size = new System.Drawing.Size(105, 20);
            this._lbSourceMotPasseCE.TabIndex = 15;
            this._lbSourceMotPasseCE.Text = "Mot de passe";
            //
            // _tbSourceMotPasseCE
            //
            this._tbSourceMotPasseCE.Location = new System.Drawing.Point(310, 127);
            this._tbSourceMotPasseCE.Name = "_tbSourceMotPasseCE";
            this._tbSourceMotPasseCE.Size = new System.Drawing.Size(493, 26);
            this._tbSourceMotPasseCE.TabIndex = 14;
            this._tbSourceMotPasseCE.UseSystemPasswordChar = true;
            //
            // _ckSourceSSPI
            //
            this._ckSourceSSPI.AutoSize = true;
            this._ckSourceSSPI.Location = new System.Drawing.Point(162, 287);
            this._ckSourceSSPI.Name = "_ckSourceSSPI";
            this._ckSourceSSPI.Size = new System.Drawing.Size(156, 24);
            this._ckSourceSSPI.TabIndex = 13;
            this._ckSourceSSPI.Text = "Sécurité intégrée";
            this._ckSourceSSPI.UseVisualStyleBackColor = true;
            //
            // _lbSourceMotPasseSQL
            //
            this._lbSourceMotPasseSQL.AutoSize = true;
            this._lbSourceMotPasseSQL.Location = new System.Drawing.Point(174, 352);
            this._lbSourceMotPasseSQL.Name = "_lbSourceMotPasseSQL";
            this._lbSourceMotPasseSQL.Size = new System.Drawing.Size(105, 20);
            this._lbSourceMotPasseSQL.TabIndex = 12;
            this._lbSourceMotPasseSQL.Text = "Mot de passe";
            //
            // _lbSourceLogin
            //
            this._lbSourceLogin.AutoSize = true;
            this._lbSourceLogin.Location = new System.Drawing.Point(174, 319);
            this._lbSourceLogin.Name = "_lbSourceLogin";
            this._lbSourceLogin.Size = new System.Drawing.Size(48, 20);
            this._lbSourceLogin.TabIndex = 11;
            this._lbSourceLogin.Text = "Login";
            //
            // _lbSourceBaseDonnees
            //
            this._lbSourceBaseDonnees.AutoSize = true;
            this._lbSourceBaseDonnees.Location = new System.Drawing.Point(158, 252);
            this._lbSourceBaseDonnees.Name = "_lbSourceBaseDonnees";
            this._lbSourceBaseDonnees.Size = new System.Drawing.Size(134, 20);
            this._lbSourceBaseDonnees.TabIndex = 10;
            this._lbSourceBaseDonnees.Text = "Base de données";
            //
            // _lbSourceServeur
            //
            this._lbSourceServeur.AutoSize = true;
            this._lbSourceServeur.Location = new System.Drawing.Point(158, 219);
            this._lbSourceServeur.Name = "_lbSourceServeur";
            this._lbSourceServeur.Size = new System.Drawing.Size(64, 20);
            this._lbSourceServeur.TabIndex = 9;
            this._lbSourceServeur.Text = "Serveur";
            //
            // _btSourceOpenSdf
            //
            this._btSourceOpenSdf.Location = new System.Drawing.Point(808, 89);
            this._btSourceOpenSdf.Name = "_btSourceOpenSdf";
            this._btSourceOpenSdf.Size = new System.Drawing.Size(42, 35);
            this._btSourceOpenSdf.TabIndex = 8;
            this._btSourceOpenSdf.Text = "...";
            this._btSourceOpenSdf.UseVisualStyleBackColor = true;
            this._btSourceOpenSdf.Click += new System.EventHandler(this._btSourceOpenSdf_Click);
            //
            // _lbSourceSdf
            //
            this._lbSourceSdf.AutoSize = true;
            this._lbSourceSdf.Location = new System.Drawing.Point(158, 97);
            this._lbSourceSdf.Name = "_lbSourceSdf";
            this._lbSourceSdf.Size = new System.Drawing.Size(102, 20);
            this._lbSourceSdf.TabIndex = 7;
            this._lbSourceSdf.Text = "Fichier (*.sdf)";
            //
            // _tbSourceMotPasseSQL
            //
            this._tbSourceMotPasseSQL.Location = new System.Drawing.Point(310, 347);
            this._tbSourceMotPasseSQL.Name = "_tbSourceMotPasseSQL";
            this._tbSourceMotPasseSQL.Size = new System.Drawing.Size(493, 26);
            this._tbSourceMotPasseSQL.TabIndex = 6;
            this._tbSourceMotPasseSQL.UseSystemPasswordChar = true;
            //
            // _tbSourceLogin
            //
            this._tbSourceLogin.Location = new System.Drawing.Point(310, 315);
            this._tbSourceLogin.Name = "_tbSourceLogin";
            this._tbSourceLogin.Size = new System.Drawing.Size(493, 26);
            this._tbSourceLogin.TabIndex = 5;
            //
            // _tbSourceBaseDonnees
            //
            this._tbSourceBaseDonnees.Location = new System.Drawing.Point(310, 247);
            this._tbSourceBaseDonnees.Name = "_tbSourceBaseDonnees";
            this._tbSourceBaseDonnees.Size = new System.Drawing.Size(493, 26);
            this._tbSourceBaseDonnees.TabIndex = 4;
            //
            // _tbSourceServeur
            //
            this._tbSourceServeur.Location = new System.Drawing.Point(310, 215);
            this._tbSourceServeur.Name = "_tbSourceServeur";
            this._tbSourceServeur.Size = new System.Drawing.Size(493, 26);
            this._tbSourceServeur.TabIndex = 3;
            //
            // _tbSourceSdf
            //
            this._tbSourceSdf.Location = new System.Drawing.Point(310, 92);
            this._tbSourceSdf.Name = "_tbSourceSdf";
            this._tbSourceSdf.Size = new System.Drawing.Size(493, 26);
            this._tbSourceSdf.TabIndex = 2;
            //
            // _rbSourceSQLServer
            //
            this._rbSourceSQLServer.AutoSize = true;
            this._rbSourceSQLServer.Location = new System.Drawing.Point(94, 182);
            this._rbSourceSQLServer.Name = "_rbSourceSQLServer";
            this._rbSourceSQLServer.Size = new System.Drawing.Size(157, 24);
            this._rbSourceSQLServer.TabIndex = 1;
            this._rbSourceSQLServer.Text = "Base SQL Server";
            this._rbSourceSQLServer.UseVisualStyleBackColor = true;
            //
            // _rbSourceSQLCE
            //
            this._rbSourceSQLCE.AutoSize = true;
            this._rbSourceSQLCE.Checked = true;
            this._rbSourceSQLCE.Location = new System.Drawing.Point(94, 58);
            this._rbSourceSQLCE.Name = "_rbSourceSQLCE";
            this._rbSourceSQLCE.Size = new System.Drawing.Size(183, 24);
            this._rbSourceSQLCE.TabIndex = 0;
            this._rbSourceSQLCE.TabStop = true;
            this._rbSourceSQLCE.Text = "Base SQL Server CE";
            this._rbSourceSQLCE.UseVisualStyleBackColor = true;
            //
            // _gbDestination
            //
            this._gbDestination.Controls.Add(this._ckDestinationSSPI);
            this._gbDestination.Controls.Add(this._lbDestinationMotPasse);
            this._gbDestination.Controls.Add(this._lbDestinationLogin);
            this._gbDestination.Controls.Add(this._lbDestinationBaseDonnees);
            this._gbDestination.Controls.Add(this._lbDestinationServeur);
            this._gbDestination.Controls.Add(this._tbDestinationMotPasse);
            this._gbDestination.Controls.Add(this._tbDestinationLogin);
            this._gbDestination.Controls.Add(this._tbDestinationBaseDonnees);
            this._gbDestination.Controls.Add(this._tbDestinationServeur);
            this._gbDestination.Controls.Add(this._btDestinationSaveSdf);
            this._gbDestination.Controls.Add(this._lbDestinationSdf);
            this._gbDestination.Controls.Add(this._tbDestinationSdf);
            this._gbDestination.Controls.Add(this._rbDestinationSQLServer);
            this._gbDestination.Controls.Add(this._rbDestinationSQLCE);
            this._gbDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbDestination.Location = new System.Drawing.Point(15, 419);
            this._gbDestination.Name = "_gbDestination";
            this._gbDestination.Size = new System.Drawing.Size(1017, 399);
            this._gbDestination.TabIndex = 1;
            this._gbDestination.TabStop = false;
            this._gbDestination.Text = "Destination";
            //
            // _ckDestinationSSPI
            //
            this._ckDestinationSSPI.AutoSize = true;
            this._ckDestinationSSPI.Location = new System.Drawing.Point(162, 240);
            this._ckDestinationSSPI.Name = "_ckDestinationSSPI";
            this._ckDestinationSSPI.Size = new System.Drawing.Size(156, 24);
            this._ckDestinationSSPI.TabIndex = 21;
            this._ckDestinationSSPI.Text = "Sécurité intégrée";
            this._ckDestinationSSPI.UseVisualStyleBackColor = true;
            this._ckDestinationSSPI.CheckedChanged += new System.EventHandler(this._ckDestinationSSPI_CheckedChanged);
            //
            // _lbDestinationMotPasse
            //
            this._lbDestinationMotPasse.AutoSize = true;
            this._lbDestinationMotPasse.Location = new System.Drawing.Point(174, 303);
            this._lbDestinationMotPasse.Name = "_lbDestinationMotPasse";
            this._lbDestinationMotPasse.Size = new System.Drawing.Size(105, 20);
            this._lbDestinationMotPasse.TabIndex = 20;
            this._lbDestinationMotPasse.Text = "Mot de passe";
            //
            // _lbDestinationLogin
            //
            this._lbDestinationLogin.AutoSize = true;
            this._lbDestinationLogin.Location = new System.Drawing.Point(174, 271);
            this._lbDestinationLogin.Name = "_lbDestinationLogin";
            this._lbDestinationLogin.Size = new System.Drawing.Size(48, 20);
            this._lbDestinationLogin.TabIndex = 19;
            this._lbDestinationLogin.Text = "Login";
            //
            // _lbDestinationBaseDonnees
            //
            this._lbDestinationBaseDonnees.AutoSize = true;
            this._lbDestinationBaseDonnees.Location = new System.Drawing.Point(158, 205);
            this._lbDestinationBaseDonnees.Name = "_lbDestinationBaseDonnees";
            this._lbDestinationBaseDonnees.Size = new System.Drawing.Size(134, 20);
            this._lbDestinationBaseDonnees.TabIndex = 18;
            this._lbDestinationBaseDonnees.Text = "Base de données";
            //
            // _lbDestinationServeur
            //
            this._lbDestinationServeur.AutoSize = true;
            this._lbDestinationServeur.Location = new System.Drawing.Point(158, 172);
            this._lbDestinationServeur.Name = "_lbDestinationServeur";
            this._lbDestinationServeur.Size = new System.Drawing.Size(64, 20);
            this._lbDestinationServeur.TabIndex = 17;
            this._lbDestinationServeur.Text = "Serveur";
            //
            // _tbDestinationMotPasse
            //
            this._tbDestinationMotPasse.Location = new System.Drawing.Point(310, 298);
            this._tbDestinationMotPasse.Name = "_tbDestinationMotPasse";
            this._tbDestinationMotPasse.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationMotPasse.TabIndex = 16;
            this._tbDestinationMotPasse.UseSystemPasswordChar = true;
            //
            // _tbDestinationLogin
            //
            this._tbDestinationLogin.Location = new System.Drawing.Point(310, 266);
            this._tbDestinationLogin.Name = "_tbDestinationLogin";
            this._tbDestinationLogin.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationLogin.TabIndex = 15;
            //
            // _tbDestinationBaseDonnees
            //
            this._tbDestinationBaseDonnees.Location = new System.Drawing.Point(310, 200);
            this._tbDestinationBaseDonnees.Name = "_tbDestinationBaseDonnees";
            this._tbDestinationBaseDonnees.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationBaseDonnees.TabIndex = 14;
            //
            // _tbDestinationServeur
            //
            this._tbDestinationServeur.Location = new System.Drawing.Point(310, 168);
            this._tbDestinationServeur.Name = "_tbDestinationServeur";
            this._tbDestinationServeur.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationServeur.TabIndex = 13;
            //
            // _btDestinationSaveSdf
            //
            this._btDestinationSaveSdf.Location = new System.Drawing.Point(808, 82);
            this._btDestinationSaveSdf.Name = "_btDestinationSaveSdf";
            this._btDestinationSaveSdf.Size = new System.Drawing.Size(42, 35);
            this._btDestinationSaveSdf.TabIndex = 11;
            this._btDestinationSaveSdf.Text = "...";
            this._btDestinationSaveSdf.UseVisualStyleBackColor = true;
            this._btDestinationSaveSdf.Click += new System.EventHandler(this._btDestinationSaveSdf_Click);
            //
            // _lbDestinationSdf
            //
            this._lbDestinationSdf.AutoSize = true;
            this._lbDestinationSdf.Location = new System.Drawing.Point(153, 89);
            this._lbDestinationSdf.Name = "_lbDestinationSdf";
            this._lbDestinationSdf.Size = new System.Drawing.Size(102, 20);
            this._lbDestinationSdf.TabIndex = 10;
            this._lbDestinationSdf.Text = "Fichier (*.sdf)";
            //
            // _tbDestinationSdf
            //
            this._tbDestinationSdf.Location = new System.Drawing.Point(310, 85);
            this._tbDestinationSdf.Name = "_tbDestinationSdf";
            this._tbDestinationSdf.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationSdf.TabIndex = 9;
            //
            // _rbDestinationSQLServer
            //
            this._rbDestinationSQLServer.AutoSize = true;
            this._rbDestinationSQLServer.Location = new System.Drawing.Point(94, 137);
            this._rbDestinationSQLServer.Name = "_rbDestinationSQLServer";
            this._rbDestinationSQLServer.Size = new System.Drawing.Size(157, 24);
            this._rbDestinationSQLServer.TabIndex = 1;
            this._rbDestinationSQLServer.Text = "Base SQL Server";
            this._rbDestinationSQLServer.UseVisualStyleBackColor = true;
            //
            // _rbDestinationSQLCE
            //
            this._rbDestinationSQLCE.AutoSize = true;
            this._rbDestinationSQLCE.Checked = true;
            this._rbDestinationSQLCE.Location = new System.Drawing.Point(94, 54);
            this._rbDestinationSQLCE.Name = "_rbDestinationSQLCE";
            this._rbDestinationSQLCE.Size = new System.Drawing.Size(183, 24);
            this._rbDestinationSQLCE.TabIndex = 0;
            this._rbDestinationSQLCE.TabStop = true;
            this._rbDestinationSQLCE.Text = "Base SQL Server CE";
            this._rbDestinationSQLCE.UseVisualStyleBackColor = true;
            //
            // _pnBottom
            //
            this._pnBottom.Controls.Add(this._btVerifier);
            this._pnBottom.Controls.Add(this._btDemarrer);
            this._pnBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnBottom.Location = new System.Drawing.Point(15, 838);
            this._pnBottom.Name = "_pnBottom";
            this._pnBottom.Size = new System.Drawing.Size(1017, 91);
            this._pnBottom.TabIndex = 2;
            //
            // _btVerifier
            //
            this._btVerifier.Location = new System.Drawing.Point(648, 26);
            this._btVerifier.Name = "_btVerifier";
            this._btVerifier.Size = new System.Drawing.Size(112, 35);
            this._btVerifier.TabIndex = 1;
            this._btVerifier.Text = "Vérifier";
            this._btVerifier.UseVisualStyleBackColor = true;
            this._btVerifier.Click += new System.EventHandler(this._btVerifier_Click);
            //
            // _btDemarrer
            //
            this._btDemarrer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._btDemarrer.Location = new System.Drawing.Point(452, 26);
            this._btDemarrer.Name = "_btDemarrer";
            this._btDemarrer.Size = new System.Drawing.Size(112, 35);
            this._btDemarrer.TabIndex = 0;
            this._btDemarrer.Text = "Démarrer";
            this._btDemarrer.UseVisualStyleBackColor = true;
            this._btDemarrer.Click += new System.EventHandler(this._btDemarrer_Click);
            //
            // FmMigrationDebug
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1047, 1500);
            this.Controls.Add(this._gbDestination);
            this.Controls.Add(this._pnBottom);
            this.Controls.Add(this._gbSource);
            this.Name = "FmMigrationDebug";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Text = "Migration ...";
            this._gbSource.ResumeLayout(false);
            this._gbSource.PerformLayout();
            this._gbDestination.ResumeLayout(false);
            this._gbDestination.PerformLayout();
            this._pnBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
