namespace DSMigrationBase
{
    partial class FmAvancement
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
            this._pnMain = new System.Windows.Forms.Panel();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._lbContenu = new System.Windows.Forms.Label();
            this._lbEtape = new System.Windows.Forms.Label();
            this._pnBottom = new System.Windows.Forms.Panel();
            this._btAnnuler = new System.Windows.Forms.Button();
            this._pnMain.SuspendLayout();
            this._pnBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnMain
            // 
            this._pnMain.Controls.Add(this._progressBar);
            this._pnMain.Controls.Add(this._lbContenu);
            this._pnMain.Controls.Add(this._lbEtape);
            this._pnMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnMain.Location = new System.Drawing.Point(0, 0);
            this._pnMain.Name = "_pnMain";
            this._pnMain.Padding = new System.Windows.Forms.Padding(10);
            this._pnMain.Size = new System.Drawing.Size(386, 73);
            this._pnMain.TabIndex = 0;
            // 
            // _progressBar
            // 
            this._progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._progressBar.Location = new System.Drawing.Point(10, 40);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(366, 23);
            this._progressBar.TabIndex = 2;
            // 
            // _lbContenu
            // 
            this._lbContenu.AutoSize = true;
            this._lbContenu.Dock = System.Windows.Forms.DockStyle.Top;
            this._lbContenu.Location = new System.Drawing.Point(10, 23);
            this._lbContenu.Name = "_lbContenu";
            this._lbContenu.Size = new System.Drawing.Size(47, 13);
            this._lbContenu.TabIndex = 1;
            this._lbContenu.Text = "Contenu";
            // 
            // _lbEtape
            // 
            this._lbEtape.AutoSize = true;
            this._lbEtape.Dock = System.Windows.Forms.DockStyle.Top;
            this._lbEtape.Location = new System.Drawing.Point(10, 10);
            this._lbEtape.Name = "_lbEtape";
            this._lbEtape.Size = new System.Drawing.Size(35, 13);
            this._lbEtape.TabIndex = 0;
            this._lbEtape.Text = "Etape";
            // 
            // _pnBottom
            // 
            this._pnBottom.Controls.Add(this._btAnnuler);
            this._pnBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnBottom.Location = new System.Drawing.Point(0, 73);
            this._pnBottom.Name = "_pnBottom";
            this._pnBottom.Size = new System.Drawing.Size(386, 61);
            this._pnBottom.TabIndex = 1;
            // 
            // _btAnnuler
            // 
            this._btAnnuler.Location = new System.Drawing.Point(147, 26);
            this._btAnnuler.Name = "_btAnnuler";
            this._btAnnuler.Size = new System.Drawing.Size(75, 23);
            this._btAnnuler.TabIndex = 0;
            this._btAnnuler.Text = "Annuler";
            this._btAnnuler.UseVisualStyleBackColor = true;
            this._btAnnuler.Click += new System.EventHandler(this._btAnnuler_Click);
            // 
            // FmAvancement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(386, 134);
            this.Controls.Add(this._pnMain);
            this.Controls.Add(this._pnBottom);
            this.Name = "FmAvancement";
            this.Text = "Migration en cours ...";
            this._pnMain.ResumeLayout(false);
            this._pnMain.PerformLayout();
            this._pnBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _pnMain;
        private System.Windows.Forms.Panel _pnBottom;
        private System.Windows.Forms.Button _btAnnuler;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Label _lbContenu;
        private System.Windows.Forms.Label _lbEtape;
    }
}
