namespace ArtikelEtikett.Dialogs
{
    partial class FormRegisterSoftware
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxLicence = new System.Windows.Forms.GroupBox();
            this.labelLicenseFile = new System.Windows.Forms.Label();
            this.labelLicenseFileCaption = new System.Windows.Forms.Label();
            this.labelProgram = new System.Windows.Forms.Label();
            this.labelProgramCaption = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelStatusCaption = new System.Windows.Forms.Label();
            this.groupBoxRegistration = new System.Windows.Forms.GroupBox();
            this.textBoxLicenseKey = new System.Windows.Forms.TextBox();
            this.labelLicenseKey = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxCustomer = new System.Windows.Forms.TextBox();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupBoxLicence.SuspendLayout();
            this.groupBoxRegistration.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLicence
            // 
            this.groupBoxLicence.Controls.Add(this.labelLicenseFile);
            this.groupBoxLicence.Controls.Add(this.labelLicenseFileCaption);
            this.groupBoxLicence.Controls.Add(this.labelProgram);
            this.groupBoxLicence.Controls.Add(this.labelProgramCaption);
            this.groupBoxLicence.Controls.Add(this.labelStatus);
            this.groupBoxLicence.Controls.Add(this.labelStatusCaption);
            this.groupBoxLicence.Location = new System.Drawing.Point(12, 12);
            this.groupBoxLicence.Name = "groupBoxLicence";
            this.groupBoxLicence.Size = new System.Drawing.Size(440, 96);
            this.groupBoxLicence.TabIndex = 0;
            this.groupBoxLicence.TabStop = false;
            this.groupBoxLicence.Text = "Licens";
            // 
            // labelLicenseFile
            // 
            this.labelLicenseFile.AutoEllipsis = true;
            this.labelLicenseFile.Location = new System.Drawing.Point(100, 68);
            this.labelLicenseFile.Name = "labelLicenseFile";
            this.labelLicenseFile.Size = new System.Drawing.Size(330, 13);
            this.labelLicenseFile.TabIndex = 5;
            // 
            // labelLicenseFileCaption
            // 
            this.labelLicenseFileCaption.AutoSize = true;
            this.labelLicenseFileCaption.Location = new System.Drawing.Point(10, 68);
            this.labelLicenseFileCaption.Name = "labelLicenseFileCaption";
            this.labelLicenseFileCaption.Size = new System.Drawing.Size(48, 13);
            this.labelLicenseFileCaption.TabIndex = 4;
            this.labelLicenseFileCaption.Text = "Licensfil:";
            // 
            // labelProgram
            // 
            this.labelProgram.AutoEllipsis = true;
            this.labelProgram.Location = new System.Drawing.Point(100, 46);
            this.labelProgram.Name = "labelProgram";
            this.labelProgram.Size = new System.Drawing.Size(330, 13);
            this.labelProgram.TabIndex = 3;
            // 
            // labelProgramCaption
            // 
            this.labelProgramCaption.AutoSize = true;
            this.labelProgramCaption.Location = new System.Drawing.Point(10, 46);
            this.labelProgramCaption.Name = "labelProgramCaption";
            this.labelProgramCaption.Size = new System.Drawing.Size(49, 13);
            this.labelProgramCaption.TabIndex = 2;
            this.labelProgramCaption.Text = "Program:";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(100, 24);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 13);
            this.labelStatus.TabIndex = 1;
            // 
            // labelStatusCaption
            // 
            this.labelStatusCaption.AutoSize = true;
            this.labelStatusCaption.Location = new System.Drawing.Point(10, 24);
            this.labelStatusCaption.Name = "labelStatusCaption";
            this.labelStatusCaption.Size = new System.Drawing.Size(40, 13);
            this.labelStatusCaption.TabIndex = 0;
            this.labelStatusCaption.Text = "Status:";
            // 
            // groupBoxRegistration
            // 
            this.groupBoxRegistration.Controls.Add(this.textBoxLicenseKey);
            this.groupBoxRegistration.Controls.Add(this.labelLicenseKey);
            this.groupBoxRegistration.Controls.Add(this.textBoxEmail);
            this.groupBoxRegistration.Controls.Add(this.labelEmail);
            this.groupBoxRegistration.Controls.Add(this.textBoxCustomer);
            this.groupBoxRegistration.Controls.Add(this.labelCustomer);
            this.groupBoxRegistration.Location = new System.Drawing.Point(12, 114);
            this.groupBoxRegistration.Name = "groupBoxRegistration";
            this.groupBoxRegistration.Size = new System.Drawing.Size(440, 104);
            this.groupBoxRegistration.TabIndex = 1;
            this.groupBoxRegistration.TabStop = false;
            this.groupBoxRegistration.Text = "Registrering";
            // 
            // textBoxLicenseKey
            // 
            this.textBoxLicenseKey.Location = new System.Drawing.Point(100, 73);
            this.textBoxLicenseKey.Name = "textBoxLicenseKey";
            this.textBoxLicenseKey.Size = new System.Drawing.Size(330, 20);
            this.textBoxLicenseKey.TabIndex = 5;
            // 
            // labelLicenseKey
            // 
            this.labelLicenseKey.AutoSize = true;
            this.labelLicenseKey.Location = new System.Drawing.Point(10, 76);
            this.labelLicenseKey.Name = "labelLicenseKey";
            this.labelLicenseKey.Size = new System.Drawing.Size(71, 13);
            this.labelLicenseKey.TabIndex = 4;
            this.labelLicenseKey.Text = "Licensnyckel:";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(100, 47);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(330, 20);
            this.textBoxEmail.TabIndex = 3;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(10, 50);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(42, 13);
            this.labelEmail.TabIndex = 2;
            this.labelEmail.Text = "E-post:";
            // 
            // textBoxCustomer
            // 
            this.textBoxCustomer.Location = new System.Drawing.Point(100, 21);
            this.textBoxCustomer.Name = "textBoxCustomer";
            this.textBoxCustomer.Size = new System.Drawing.Size(330, 20);
            this.textBoxCustomer.TabIndex = 1;
            // 
            // labelCustomer
            // 
            this.labelCustomer.AutoSize = true;
            this.labelCustomer.Location = new System.Drawing.Point(10, 24);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(57, 13);
            this.labelCustomer.TabIndex = 0;
            this.labelCustomer.Text = "Kundnamn:";
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(12, 226);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(440, 32);
            this.labelMessage.TabIndex = 2;
            // 
            // buttonRegister
            // 
            this.buttonRegister.Location = new System.Drawing.Point(296, 266);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(75, 23);
            this.buttonRegister.TabIndex = 3;
            this.buttonRegister.Text = "Registrera";
            this.buttonRegister.UseVisualStyleBackColor = true;
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(377, 266);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Stäng";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // FormRegisterSoftware
            // 
            this.AcceptButton = this.buttonRegister;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(464, 301);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonRegister);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.groupBoxRegistration);
            this.Controls.Add(this.groupBoxLicence);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRegisterSoftware";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Registrera programvara";
            this.Load += new System.EventHandler(this.FormRegisterSoftware_Load);
            this.groupBoxLicence.ResumeLayout(false);
            this.groupBoxLicence.PerformLayout();
            this.groupBoxRegistration.ResumeLayout(false);
            this.groupBoxRegistration.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxLicence;
        private System.Windows.Forms.Label labelLicenseFile;
        private System.Windows.Forms.Label labelLicenseFileCaption;
        private System.Windows.Forms.Label labelProgram;
        private System.Windows.Forms.Label labelProgramCaption;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelStatusCaption;
        private System.Windows.Forms.GroupBox groupBoxRegistration;
        private System.Windows.Forms.TextBox textBoxLicenseKey;
        private System.Windows.Forms.Label labelLicenseKey;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textBoxCustomer;
        private System.Windows.Forms.Label labelCustomer;
        internal System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonRegister;
        private System.Windows.Forms.Button buttonClose;
    }
}
