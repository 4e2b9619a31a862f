namespace DaldaNix.Budget.App.Forms
{ 
    partial class frmPasswordVault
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

        private void InitializeComponent() 
		{ 
			this.gvPwdVault = new System.Windows.Forms.DataGridView();
			this.PasswordVaultId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Name1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Site = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Notes = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblNotes1 = new System.Windows.Forms.Label();
			this.lblNotes2 = new System.Windows.Forms.Label();
			this.lblNotes3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.gvPwdVault)).BeginInit();
			this.SuspendLayout();
			
			//gvPwdVault
			this.gvPwdVault.AllowUserToDeleteRows = false;
			this.gvPwdVault.AllowUserToOrderColumns = true;
			this.gvPwdVault.AllowUserToResizeColumns = false;
			this.gvPwdVault.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Lavender;
			this.gvPwdVault.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gvPwdVault.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PasswordVaultId,
            this.Name1,
            this.Site,
            this.Password,
            this.Notes});
			this.gvPwdVault.Location = new System.Drawing.Point(35, 79);
			this.gvPwdVault.MultiSelect = false;
			this.gvPwdVault.Name = "gvPwdVault";
			this.gvPwdVault.Size = new System.Drawing.Size(592, 379);
			this.gvPwdVault.TabIndex = 0;
			this.gvPwdVault.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgPwdVault_RowLeave);
			this.gvPwdVault.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgPwdVault_CellValueChanged);
			this.gvPwdVault.SelectionChanged += new System.EventHandler(this.dgPwdVault_SelectionChanged);
			// 
			// PasswordVaultId
			// 
			this.PasswordVaultId.HeaderText = "PasswordVaultId";
			this.PasswordVaultId.Name = "PasswordVaultId";
			this.PasswordVaultId.Visible = false;
			// 
			// Name
			// 
			this.Name1.HeaderText = "Name";
			this.Name1.Name = "Name1";
			// 
			// Site
			// 
			this.Site.HeaderText = "Site/URL";
			this.Site.Name = "Site";
			// 
			// Password
			// 
			this.Password.HeaderText = "Password";
			this.Password.Name = "Password";
			// 
			// Notes
			// 
			this.Notes.HeaderText = "Notes";
			this.Notes.Name = "Notes";
			this.Notes.Width = 250;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(647, 435);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(647, 79);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// lblNotes1
			// 
			this.lblNotes1.AutoSize = true;
			this.lblNotes1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNotes1.Location = new System.Drawing.Point(32, 9);
			this.lblNotes1.Name = "lblNotes1";
			this.lblNotes1.Size = new System.Drawing.Size(619, 15);
			this.lblNotes1.TabIndex = 3;
			this.lblNotes1.Text = "Store all of your important passwords in one location.  Simply start typing your" +
    " information on the row with the (*).  ";
			this.lblNotes2.AutoSize = true;
			this.lblNotes2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNotes2.Location = new System.Drawing.Point(32, 24);
			this.lblNotes2.Name = "lblNotes2";
			this.lblNotes2.Size = new System.Drawing.Size(352, 15);
			this.lblNotes2.TabIndex = 4;
			this.lblNotes2.Text = "Once you are done hit the enter key to move on to the next row.  ";
			this.lblNotes3.AutoSize = true;
			this.lblNotes3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNotes3.Location = new System.Drawing.Point(32, 54);
			this.lblNotes3.Name = "lblNotes3";
			this.lblNotes3.Size = new System.Drawing.Size(566, 15);
			this.lblNotes3.TabIndex = 5;
			this.lblNotes3.Text = "Note:  You can password protect the budget program to prevent anyone from access" +
    "ing your passwords";
			// 
			// frmPasswordVault
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 470);
			this.Controls.Add(this.lblNotes3);
			this.Controls.Add(this.lblNotes2);
			this.Controls.Add(this.lblNotes1);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.gvPwdVault);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPasswordVault";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Password Vault";
			this.Load += new System.EventHandler(this.PasswordVault_Load);
			((System.ComponentModel.ISupportInitialize)(this.gvPwdVault)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gvPwdVault;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn PasswordVaultId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Name1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Site;
        private System.Windows.Forms.DataGridViewTextBoxColumn Password;
        private System.Windows.Forms.DataGridViewTextBoxColumn Notes;
        private System.Windows.Forms.Label lblNotes1;
        private System.Windows.Forms.Label lblNotes2;
        private System.Windows.Forms.Label lblNotes3;
    } 
}
