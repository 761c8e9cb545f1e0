namespace ArtikelEtikett.Dialogs
{
    partial class FormApplication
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
            this.orderGroupBox = new System.Windows.Forms.GroupBox();
            this.orderNumbersLabel = new System.Windows.Forms.Label();
            this.orderNumbersTextBox = new System.Windows.Forms.TextBox();
            this.printOrderButton = new System.Windows.Forms.Button();
            this.dispatchNoteGroupBox = new System.Windows.Forms.GroupBox();
            this.dispatchNoteLabel = new System.Windows.Forms.Label();
            this.dispatchNoteTextBox = new System.Windows.Forms.TextBox();
            this.printDispatchNoteButton = new System.Windows.Forms.Button();
            this.ssccGroupBox = new System.Windows.Forms.GroupBox();
            this.ssccLabel = new System.Windows.Forms.Label();
            this.ssccTextBox = new System.Windows.Forms.TextBox();
            this.printSsccButton = new System.Windows.Forms.Button();
            this.manualDeliveryInGroupBox = new System.Windows.Forms.GroupBox();
            this.manualDeliveryInLabel = new System.Windows.Forms.Label();
            this.manualDeliveryInTextBox = new System.Windows.Forms.TextBox();
            this.printManualDeliveryInButton = new System.Windows.Forms.Button();
            this.inkFsGroupBox = new System.Windows.Forms.GroupBox();
            this.inkFsLabel = new System.Windows.Forms.Label();
            this.inkFsTextBox = new System.Windows.Forms.TextBox();
            this.printInkFsButton = new System.Windows.Forms.Button();
            this.notRegisteredLabel = new System.Windows.Forms.Label();
            this.orderGroupBox.SuspendLayout();
            this.dispatchNoteGroupBox.SuspendLayout();
            this.ssccGroupBox.SuspendLayout();
            this.manualDeliveryInGroupBox.SuspendLayout();
            this.inkFsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // orderGroupBox
            // 
            this.orderGroupBox.Controls.Add(this.orderNumbersLabel);
            this.orderGroupBox.Controls.Add(this.orderNumbersTextBox);
            this.orderGroupBox.Controls.Add(this.printOrderButton);
            this.orderGroupBox.Location = new System.Drawing.Point(12, 12);
            this.orderGroupBox.Name = "orderGroupBox";
            this.orderGroupBox.Size = new System.Drawing.Size(420, 70);
            this.orderGroupBox.TabIndex = 0;
            this.orderGroupBox.TabStop = false;
            this.orderGroupBox.Text = "Orderetiketter";
            // 
            // orderNumbersLabel
            // 
            this.orderNumbersLabel.AutoSize = true;
            this.orderNumbersLabel.Location = new System.Drawing.Point(6, 20);
            this.orderNumbersLabel.Name = "orderNumbersLabel";
            this.orderNumbersLabel.TabIndex = 0;
            this.orderNumbersLabel.Text = "Ordernummer (flera med komma eller mellanslag):";
            // 
            // orderNumbersTextBox
            // 
            this.orderNumbersTextBox.Location = new System.Drawing.Point(9, 38);
            this.orderNumbersTextBox.Name = "orderNumbersTextBox";
            this.orderNumbersTextBox.Size = new System.Drawing.Size(300, 20);
            this.orderNumbersTextBox.TabIndex = 1;
            // 
            // printOrderButton
            // 
            this.printOrderButton.Location = new System.Drawing.Point(320, 36);
            this.printOrderButton.Name = "printOrderButton";
            this.printOrderButton.Size = new System.Drawing.Size(90, 23);
            this.printOrderButton.TabIndex = 2;
            this.printOrderButton.Text = "Skriv ut";
            this.printOrderButton.UseVisualStyleBackColor = true;
            this.printOrderButton.Click += new System.EventHandler(this.printOrderButton_Click);
            // 
            // dispatchNoteGroupBox
            // 
            this.dispatchNoteGroupBox.Controls.Add(this.dispatchNoteLabel);
            this.dispatchNoteGroupBox.Controls.Add(this.dispatchNoteTextBox);
            this.dispatchNoteGroupBox.Controls.Add(this.printDispatchNoteButton);
            this.dispatchNoteGroupBox.Location = new System.Drawing.Point(12, 90);
            this.dispatchNoteGroupBox.Name = "dispatchNoteGroupBox";
            this.dispatchNoteGroupBox.Size = new System.Drawing.Size(420, 70);
            this.dispatchNoteGroupBox.TabIndex = 1;
            this.dispatchNoteGroupBox.TabStop = false;
            this.dispatchNoteGroupBox.Text = "Följesedelsetiketter";
            // 
            // dispatchNoteLabel
            // 
            this.dispatchNoteLabel.AutoSize = true;
            this.dispatchNoteLabel.Location = new System.Drawing.Point(6, 20);
            this.dispatchNoteLabel.Name = "dispatchNoteLabel";
            this.dispatchNoteLabel.TabIndex = 0;
            this.dispatchNoteLabel.Text = "Följesedelsnummer:";
            // 
            // dispatchNoteTextBox
            // 
            this.dispatchNoteTextBox.Location = new System.Drawing.Point(9, 38);
            this.dispatchNoteTextBox.Name = "dispatchNoteTextBox";
            this.dispatchNoteTextBox.Size = new System.Drawing.Size(300, 20);
            this.dispatchNoteTextBox.TabIndex = 1;
            // 
            // printDispatchNoteButton
            // 
            this.printDispatchNoteButton.Location = new System.Drawing.Point(320, 36);
            this.printDispatchNoteButton.Name = "printDispatchNoteButton";
            this.printDispatchNoteButton.Size = new System.Drawing.Size(90, 23);
            this.printDispatchNoteButton.TabIndex = 2;
            this.printDispatchNoteButton.Text = "Skriv ut";
            this.printDispatchNoteButton.UseVisualStyleBackColor = true;
            this.printDispatchNoteButton.Click += new System.EventHandler(this.printDispatchNoteButton_Click);
            // 
            // ssccGroupBox
            // 
            this.ssccGroupBox.Controls.Add(this.ssccLabel);
            this.ssccGroupBox.Controls.Add(this.ssccTextBox);
            this.ssccGroupBox.Controls.Add(this.printSsccButton);
            this.ssccGroupBox.Location = new System.Drawing.Point(12, 168);
            this.ssccGroupBox.Name = "ssccGroupBox";
            this.ssccGroupBox.Size = new System.Drawing.Size(420, 70);
            this.ssccGroupBox.TabIndex = 2;
            this.ssccGroupBox.TabStop = false;
            this.ssccGroupBox.Text = "SSCC-etiketter";
            // 
            // ssccLabel
            // 
            this.ssccLabel.AutoSize = true;
            this.ssccLabel.Location = new System.Drawing.Point(6, 20);
            this.ssccLabel.Name = "ssccLabel";
            this.ssccLabel.TabIndex = 0;
            this.ssccLabel.Text = "Ordernummer:";
            // 
            // ssccTextBox
            // 
            this.ssccTextBox.Location = new System.Drawing.Point(9, 38);
            this.ssccTextBox.Name = "ssccTextBox";
            this.ssccTextBox.Size = new System.Drawing.Size(300, 20);
            this.ssccTextBox.TabIndex = 1;
            // 
            // printSsccButton
            // 
            this.printSsccButton.Location = new System.Drawing.Point(320, 36);
            this.printSsccButton.Name = "printSsccButton";
            this.printSsccButton.Size = new System.Drawing.Size(90, 23);
            this.printSsccButton.TabIndex = 2;
            this.printSsccButton.Text = "Skriv ut";
            this.printSsccButton.UseVisualStyleBackColor = true;
            this.printSsccButton.Click += new System.EventHandler(this.printSsccButton_Click);
            // 
            // manualDeliveryInGroupBox
            // 
            this.manualDeliveryInGroupBox.Controls.Add(this.manualDeliveryInLabel);
            this.manualDeliveryInGroupBox.Controls.Add(this.manualDeliveryInTextBox);
            this.manualDeliveryInGroupBox.Controls.Add(this.printManualDeliveryInButton);
            this.manualDeliveryInGroupBox.Location = new System.Drawing.Point(12, 246);
            this.manualDeliveryInGroupBox.Name = "manualDeliveryInGroupBox";
            this.manualDeliveryInGroupBox.Size = new System.Drawing.Size(420, 70);
            this.manualDeliveryInGroupBox.TabIndex = 3;
            this.manualDeliveryInGroupBox.TabStop = false;
            this.manualDeliveryInGroupBox.Text = "LagerSystem - manuell inleverans";
            // 
            // manualDeliveryInLabel
            // 
            this.manualDeliveryInLabel.AutoSize = true;
            this.manualDeliveryInLabel.Location = new System.Drawing.Point(6, 20);
            this.manualDeliveryInLabel.Name = "manualDeliveryInLabel";
            this.manualDeliveryInLabel.TabIndex = 0;
            this.manualDeliveryInLabel.Text = "Inleveransnummer:";
            // 
            // manualDeliveryInTextBox
            // 
            this.manualDeliveryInTextBox.Location = new System.Drawing.Point(9, 38);
            this.manualDeliveryInTextBox.Name = "manualDeliveryInTextBox";
            this.manualDeliveryInTextBox.Size = new System.Drawing.Size(300, 20);
            this.manualDeliveryInTextBox.TabIndex = 1;
            // 
            // printManualDeliveryInButton
            // 
            this.printManualDeliveryInButton.Location = new System.Drawing.Point(320, 36);
            this.printManualDeliveryInButton.Name = "printManualDeliveryInButton";
            this.printManualDeliveryInButton.Size = new System.Drawing.Size(90, 23);
            this.printManualDeliveryInButton.TabIndex = 2;
            this.printManualDeliveryInButton.Text = "Skriv ut";
            this.printManualDeliveryInButton.UseVisualStyleBackColor = true;
            this.printManualDeliveryInButton.Click += new System.EventHandler(this.printManualDeliveryInButton_Click);
            // 
            // inkFsGroupBox
            // 
            this.inkFsGroupBox.Controls.Add(this.inkFsLabel);
            this.inkFsGroupBox.Controls.Add(this.inkFsTextBox);
            this.inkFsGroupBox.Controls.Add(this.printInkFsButton);
            this.inkFsGroupBox.Location = new System.Drawing.Point(12, 324);
            this.inkFsGroupBox.Name = "inkFsGroupBox";
            this.inkFsGroupBox.Size = new System.Drawing.Size(420, 70);
            this.inkFsGroupBox.TabIndex = 4;
            this.inkFsGroupBox.TabStop = false;
            this.inkFsGroupBox.Text = "LagerSystem - inkommande följesedel";
            // 
            // inkFsLabel
            // 
            this.inkFsLabel.AutoSize = true;
            this.inkFsLabel.Location = new System.Drawing.Point(6, 20);
            this.inkFsLabel.Name = "inkFsLabel";
            this.inkFsLabel.TabIndex = 0;
            this.inkFsLabel.Text = "Följesedelsnummer:";
            // 
            // inkFsTextBox
            // 
            this.inkFsTextBox.Location = new System.Drawing.Point(9, 38);
            this.inkFsTextBox.Name = "inkFsTextBox";
            this.inkFsTextBox.Size = new System.Drawing.Size(300, 20);
            this.inkFsTextBox.TabIndex = 1;
            // 
            // printInkFsButton
            // 
            this.printInkFsButton.Location = new System.Drawing.Point(320, 36);
            this.printInkFsButton.Name = "printInkFsButton";
            this.printInkFsButton.Size = new System.Drawing.Size(90, 23);
            this.printInkFsButton.TabIndex = 2;
            this.printInkFsButton.Text = "Skriv ut";
            this.printInkFsButton.UseVisualStyleBackColor = true;
            this.printInkFsButton.Click += new System.EventHandler(this.printInkFsButton_Click);
            // 
            // notRegisteredLabel
            // 
            this.notRegisteredLabel.AutoSize = true;
            this.notRegisteredLabel.Location = new System.Drawing.Point(12, 12);
            this.notRegisteredLabel.Name = "notRegisteredLabel";
            this.notRegisteredLabel.TabIndex = 5;
            this.notRegisteredLabel.Text = "Programmet är inte registrerat. Välj Hjälp > Registrera programvara.";
            // 
            // FormApplication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(450, 420);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.orderGroupBox);
            this.Controls.Add(this.dispatchNoteGroupBox);
            this.Controls.Add(this.ssccGroupBox);
            this.Controls.Add(this.manualDeliveryInGroupBox);
            this.Controls.Add(this.inkFsGroupBox);
            this.Controls.Add(this.notRegisteredLabel);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Name = "FormApplication";
            this.Text = "Utskrift";
            this.Load += new System.EventHandler(this.FormApplication_Load);
            this.orderGroupBox.ResumeLayout(false);
            this.orderGroupBox.PerformLayout();
            this.dispatchNoteGroupBox.ResumeLayout(false);
            this.dispatchNoteGroupBox.PerformLayout();
            this.ssccGroupBox.ResumeLayout(false);
            this.ssccGroupBox.PerformLayout();
            this.manualDeliveryInGroupBox.ResumeLayout(false);
            this.manualDeliveryInGroupBox.PerformLayout();
            this.inkFsGroupBox.ResumeLayout(false);
            this.inkFsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox orderGroupBox;
        private System.Windows.Forms.Label orderNumbersLabel;
        private System.Windows.Forms.TextBox orderNumbersTextBox;
        private System.Windows.Forms.Button printOrderButton;
        private System.Windows.Forms.GroupBox dispatchNoteGroupBox;
        private System.Windows.Forms.Label dispatchNoteLabel;
        private System.Windows.Forms.TextBox dispatchNoteTextBox;
        private System.Windows.Forms.Button printDispatchNoteButton;
        private System.Windows.Forms.GroupBox ssccGroupBox;
        private System.Windows.Forms.Label ssccLabel;
        private System.Windows.Forms.TextBox ssccTextBox;
        private System.Windows.Forms.Button printSsccButton;
        private System.Windows.Forms.GroupBox manualDeliveryInGroupBox;
        private System.Windows.Forms.Label manualDeliveryInLabel;
        private System.Windows.Forms.TextBox manualDeliveryInTextBox;
        private System.Windows.Forms.Button printManualDeliveryInButton;
        private System.Windows.Forms.GroupBox inkFsGroupBox;
        private System.Windows.Forms.Label inkFsLabel;
        private System.Windows.Forms.TextBox inkFsTextBox;
        private System.Windows.Forms.Button printInkFsButton;
        private System.Windows.Forms.Label notRegisteredLabel;
    }
}
