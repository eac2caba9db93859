namespace DSMigrationBase
{
    partial class FmMigration
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this._gbSource = new System.Windows.Forms.GroupBox();
            this._lbSourceSQLServerCE = new System.Windows.Forms.Label();
            this._btSourceOpenSdf = new System.Windows.Forms.Button();
            this._lbSourceSdf = new System.Windows.Forms.Label();
            this._tbSourceSdf = new System.Windows.Forms.TextBox();
            this._gbDestination = new System.Windows.Forms.GroupBox();
            this._lbDestinationSQLServer = new System.Windows.Forms.Label();
            this._ckDestinationSSPI = new System.Windows.Forms.CheckBox();
            this._lbDestinationMotPasse = new System.Windows.Forms.Label();
            this._lbDestinationLogin = new System.Windows.Forms.Label();
            this._lbDestinationBaseDonnees = new System.Windows.Forms.Label();
            this._lbDestinationServeur = new System.Windows.Forms.Label();
            this._tbDestinationMotPasse = new System.Windows.Forms.TextBox();
            this._tbDestinationLogin = new System.Windows.Forms.TextBox();
            this._tbDestinationBaseDonnees = new System.Windows.Forms.TextBox();
            this._tbDestinationServeur = new System.Windows.Forms.TextBox();
            this._pnBottom = new System.Windows.Forms.Panel();
            this._btDemarrer = new System.Windows.Forms.Button();
            this._lbSourceMotPasse = new System.Windows.Forms.Label();
            this._tbSourceMotPasse = new System.Windows.Forms.TextBox();
            this._gbSource.SuspendLayout();
            this._gbDestination.SuspendLayout();
            this._pnBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbSource
            // 
            this._gbSource.Controls.Add(this._lbSourceMotPasse);
            this._gbSource.Controls.Add(this._tbSourceMotPasse);
            this._gbSource.Controls.Add(this._lbSourceSQLServerCE);
            this._gbSource.Controls.Add(this._btSourceOpenSdf);
            this._gbSource.Controls.Add(this._lbSourceSdf);
            this._gbSource.Controls.Add(this._tbSourceSdf);
            this._gbSource.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbSource.Location = new System.Drawing.Point(15, 15);
            this._gbSource.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._gbSource.Name = "_gbSource";
            this._gbSource.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._gbSource.Size = new System.Drawing.Size(1017, 177);
            this._gbSource.TabIndex = 0;
            this._gbSource.TabStop = false;
            this._gbSource.Text = "Source";
            // 
            // _lbSourceSQLServerCE
            // 
            this._lbSourceSQLServerCE.AutoSize = true;
            this._lbSourceSQLServerCE.Location = new System.Drawing.Point(96, 63);
            this._lbSourceSQLServerCE.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbSourceSQLServerCE.Name = "_lbSourceSQLServerCE";
            this._lbSourceSQLServerCE.Size = new System.Drawing.Size(158, 20);
            this._lbSourceSQLServerCE.TabIndex = 0;
            this._lbSourceSQLServerCE.Text = "Base SQL Server CE";
            // 
            // _btSourceOpenSdf
            // 
            this._btSourceOpenSdf.Location = new System.Drawing.Point(808, 89);
            this._btSourceOpenSdf.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btSourceOpenSdf.Name = "_btSourceOpenSdf";
            this._btSourceOpenSdf.Size = new System.Drawing.Size(42, 35);
            this._btSourceOpenSdf.TabIndex = 3;
            this._btSourceOpenSdf.Text = "...";
            this._btSourceOpenSdf.UseVisualStyleBackColor = true;
            this._btSourceOpenSdf.Click += new System.EventHandler(this._btSourceOpenSdf_Click);
            // 
            // _lbSourceSdf
            // 
            this._lbSourceSdf.AutoSize = true;
            this._lbSourceSdf.Location = new System.Drawing.Point(158, 97);
            this._lbSourceSdf.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbSourceSdf.Name = "_lbSourceSdf";
            this._lbSourceSdf.Size = new System.Drawing.Size(102, 20);
            this._lbSourceSdf.TabIndex = 1;
            this._lbSourceSdf.Text = "Fichier (*.sdf)";
            // 
            // _tbSourceSdf
            // 
            this._tbSourceSdf.Location = new System.Drawing.Point(310, 92);
            this._tbSourceSdf.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbSourceSdf.Name = "_tbSourceSdf";
            this._tbSourceSdf.Size = new System.Drawing.Size(493, 26);
            this._tbSourceSdf.TabIndex = 2;
            // 
            // _gbDestination
            // 
            this._gbDestination.Controls.Add(this._lbDestinationSQLServer);
            this._gbDestination.Controls.Add(this._ckDestinationSSPI);
            this._gbDestination.Controls.Add(this._lbDestinationMotPasse);
            this._gbDestination.Controls.Add(this._lbDestinationLogin);
            this._gbDestination.Controls.Add(this._lbDestinationBaseDonnees);
            this._gbDestination.Controls.Add(this._lbDestinationServeur);
            this._gbDestination.Controls.Add(this._tbDestinationMotPasse);
            this._gbDestination.Controls.Add(this._tbDestinationLogin);
            this._gbDestination.Controls.Add(this._tbDestinationBaseDonnees);
            this._gbDestination.Controls.Add(this._tbDestinationServeur);
            this._gbDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbDestination.Location = new System.Drawing.Point(15, 192);
            this._gbDestination.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._gbDestination.Name = "_gbDestination";
            this._gbDestination.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._gbDestination.Size = new System.Drawing.Size(1017, 279);
            this._gbDestination.TabIndex = 1;
            this._gbDestination.TabStop = false;
            this._gbDestination.Text = "Destination";
            // 
            // _lbDestinationSQLServer
            // 
            this._lbDestinationSQLServer.AutoSize = true;
            this._lbDestinationSQLServer.Location = new System.Drawing.Point(100, 58);
            this._lbDestinationSQLServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbDestinationSQLServer.Name = "_lbDestinationSQLServer";
            this._lbDestinationSQLServer.Size = new System.Drawing.Size(132, 20);
            this._lbDestinationSQLServer.TabIndex = 0;
            this._lbDestinationSQLServer.Text = "Base SQL Server";
            // 
            // _ckDestinationSSPI
            // 
            this._ckDestinationSSPI.AutoSize = true;
            this._ckDestinationSSPI.Location = new System.Drawing.Point(162, 166);
            this._ckDestinationSSPI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._ckDestinationSSPI.Name = "_ckDestinationSSPI";
            this._ckDestinationSSPI.Size = new System.Drawing.Size(156, 24);
            this._ckDestinationSSPI.TabIndex = 5;
            this._ckDestinationSSPI.Text = "Sécurité intégrée";
            this._ckDestinationSSPI.UseVisualStyleBackColor = true;
            this._ckDestinationSSPI.CheckedChanged += new System.EventHandler(this._ckDestinationSSPI_CheckedChanged);
            // 
            // _lbDestinationMotPasse
            // 
            this._lbDestinationMotPasse.AutoSize = true;
            this._lbDestinationMotPasse.Location = new System.Drawing.Point(174, 229);
            this._lbDestinationMotPasse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbDestinationMotPasse.Name = "_lbDestinationMotPasse";
            this._lbDestinationMotPasse.Size = new System.Drawing.Size(105, 20);
            this._lbDestinationMotPasse.TabIndex = 8;
            this._lbDestinationMotPasse.Text = "Mot de passe";
            // 
            // _lbDestinationLogin
            // 
            this._lbDestinationLogin.AutoSize = true;
            this._lbDestinationLogin.Location = new System.Drawing.Point(174, 197);
            this._lbDestinationLogin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbDestinationLogin.Name = "_lbDestinationLogin";
            this._lbDestinationLogin.Size = new System.Drawing.Size(48, 20);
            this._lbDestinationLogin.TabIndex = 6;
            this._lbDestinationLogin.Text = "Login";
            // 
            // _lbDestinationBaseDonnees
            // 
            this._lbDestinationBaseDonnees.AutoSize = true;
            this._lbDestinationBaseDonnees.Location = new System.Drawing.Point(158, 131);
            this._lbDestinationBaseDonnees.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbDestinationBaseDonnees.Name = "_lbDestinationBaseDonnees";
            this._lbDestinationBaseDonnees.Size = new System.Drawing.Size(134, 20);
            this._lbDestinationBaseDonnees.TabIndex = 3;
            this._lbDestinationBaseDonnees.Text = "Base de données";
            // 
            // _lbDestinationServeur
            // 
            this._lbDestinationServeur.AutoSize = true;
            this._lbDestinationServeur.Location = new System.Drawing.Point(158, 98);
            this._lbDestinationServeur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbDestinationServeur.Name = "_lbDestinationServeur";
            this._lbDestinationServeur.Size = new System.Drawing.Size(64, 20);
            this._lbDestinationServeur.TabIndex = 1;
            this._lbDestinationServeur.Text = "Serveur";
            // 
            // _tbDestinationMotPasse
            // 
            this._tbDestinationMotPasse.Location = new System.Drawing.Point(310, 225);
            this._tbDestinationMotPasse.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbDestinationMotPasse.Name = "_tbDestinationMotPasse";
            this._tbDestinationMotPasse.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationMotPasse.TabIndex = 9;
            this._tbDestinationMotPasse.UseSystemPasswordChar = true;
            // 
            // _tbDestinationLogin
            // 
            this._tbDestinationLogin.Location = new System.Drawing.Point(310, 192);
            this._tbDestinationLogin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbDestinationLogin.Name = "_tbDestinationLogin";
            this._tbDestinationLogin.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationLogin.TabIndex = 7;
            // 
            // _tbDestinationBaseDonnees
            // 
            this._tbDestinationBaseDonnees.Location = new System.Drawing.Point(310, 126);
            this._tbDestinationBaseDonnees.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbDestinationBaseDonnees.Name = "_tbDestinationBaseDonnees";
            this._tbDestinationBaseDonnees.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationBaseDonnees.TabIndex = 4;
            // 
            // _tbDestinationServeur
            // 
            this._tbDestinationServeur.Location = new System.Drawing.Point(310, 94);
            this._tbDestinationServeur.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbDestinationServeur.Name = "_tbDestinationServeur";
            this._tbDestinationServeur.Size = new System.Drawing.Size(493, 26);
            this._tbDestinationServeur.TabIndex = 2;
            // 
            // _pnBottom
            // 
            this._pnBottom.Controls.Add(this._btDemarrer);
            this._pnBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnBottom.Location = new System.Drawing.Point(15, 471);
            this._pnBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._pnBottom.Name = "_pnBottom";
            this._pnBottom.Size = new System.Drawing.Size(1017, 91);
            this._pnBottom.TabIndex = 2;
            // 
            // _btDemarrer
            // 
            this._btDemarrer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._btDemarrer.Location = new System.Drawing.Point(452, 26);
            this._btDemarrer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._btDemarrer.Name = "_btDemarrer";
            this._btDemarrer.Size = new System.Drawing.Size(112, 35);
            this._btDemarrer.TabIndex = 0;
            this._btDemarrer.Text = "Démarrer";
            this._btDemarrer.UseVisualStyleBackColor = true;
            this._btDemarrer.Click += new System.EventHandler(this._btDemarrer_Click);
            // 
            // _lbSourceMotPasse
            // 
            this._lbSourceMotPasse.AutoSize = true;
            this._lbSourceMotPasse.Location = new System.Drawing.Point(158, 133);
            this._lbSourceMotPasse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbSourceMotPasse.Name = "_lbSourceMotPasse";
            this._lbSourceMotPasse.Size = new System.Drawing.Size(105, 20);
            this._lbSourceMotPasse.TabIndex = 4;
            this._lbSourceMotPasse.Text = "Mot de passe";
            // 
            // _tbSourceMotPasse
            // 
            this._tbSourceMotPasse.Location = new System.Drawing.Point(310, 128);
            this._tbSourceMotPasse.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._tbSourceMotPasse.Name = "_tbSourceMotPasse";
            this._tbSourceMotPasse.Size = new System.Drawing.Size(493, 26);
            this._tbSourceMotPasse.TabIndex = 5;
            this._tbSourceMotPasse.UseSystemPasswordChar = true;
            // 
            // FmMigration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1047, 577);
            this.Controls.Add(this._gbDestination);
            this.Controls.Add(this._pnBottom);
            this.Controls.Add(this._gbSource);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FmMigration";
            this.Padding = new System.Windows.Forms.Padding(15);
            this.Text = "Migration ...";
            this._gbSource.ResumeLayout(false);
            this._gbSource.PerformLayout();
            this._gbDestination.ResumeLayout(false);
            this._gbDestination.PerformLayout();
            this._pnBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _gbSource;
        private System.Windows.Forms.GroupBox _gbDestination;
        private System.Windows.Forms.Panel _pnBottom;
        private System.Windows.Forms.Label _lbSourceSdf;
        private System.Windows.Forms.TextBox _tbSourceSdf;
        private System.Windows.Forms.Button _btDemarrer;
        private System.Windows.Forms.Button _btSourceOpenSdf;
        private System.Windows.Forms.Label _lbDestinationMotPasse;
        private System.Windows.Forms.Label _lbDestinationLogin;
        private System.Windows.Forms.Label _lbDestinationBaseDonnees;
        private System.Windows.Forms.Label _lbDestinationServeur;
        private System.Windows.Forms.TextBox _tbDestinationMotPasse;
        private System.Windows.Forms.TextBox _tbDestinationLogin;
        private System.Windows.Forms.TextBox _tbDestinationBaseDonnees;
        private System.Windows.Forms.TextBox _tbDestinationServeur;
        private System.Windows.Forms.CheckBox _ckDestinationSSPI;
        private System.Windows.Forms.Label _lbSourceSQLServerCE;
        private System.Windows.Forms.Label _lbDestinationSQLServer;
        private System.Windows.Forms.Label _lbSourceMotPasse;
        private System.Windows.Forms.TextBox _tbSourceMotPasse;
    }
}
