namespace SystemReport
{
    partial class Form1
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
            this.openButton = new System.Windows.Forms.Button();
            this.sciFiCheckBox = new System.Windows.Forms.CheckBox();
            this.randomLabel = new System.Windows.Forms.Label();
            this.randomComboBox = new System.Windows.Forms.ComboBox();
            this.seTempCheckBox = new System.Windows.Forms.CheckBox();
            this.tablesCheckBox = new System.Windows.Forms.CheckBox();
            this.imagesCheckBox = new System.Windows.Forms.CheckBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // openButton
            // 
            this.openButton.Location = new System.Drawing.Point(12, 12);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(75, 23);
            this.openButton.TabIndex = 0;
            this.openButton.Text = "Open...";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // sciFiCheckBox
            // 
            this.sciFiCheckBox.AutoSize = true;
            this.sciFiCheckBox.Location = new System.Drawing.Point(12, 45);
            this.sciFiCheckBox.Name = "sciFiCheckBox";
            this.sciFiCheckBox.Size = new System.Drawing.Size(118, 17);
            this.sciFiCheckBox.TabIndex = 1;
            this.sciFiCheckBox.Text = "Sci-fi designations";
            this.sciFiCheckBox.UseVisualStyleBackColor = true;
            // 
            // randomLabel
            // 
            this.randomLabel.AutoSize = true;
            this.randomLabel.Location = new System.Drawing.Point(12, 73);
            this.randomLabel.Name = "randomLabel";
            this.randomLabel.Size = new System.Drawing.Size(82, 13);
            this.randomLabel.TabIndex = 2;
            this.randomLabel.Text = "Random names";
            // 
            // randomComboBox
            // 
            this.randomComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.randomComboBox.FormattingEnabled = true;
            this.randomComboBox.Items.AddRange(new object[] {
            "None",
            "System only",
            "Life",
            "All"});
            this.randomComboBox.Location = new System.Drawing.Point(110, 70);
            this.randomComboBox.Name = "randomComboBox";
            this.randomComboBox.Size = new System.Drawing.Size(121, 21);
            this.randomComboBox.TabIndex = 3;
            // 
            // seTempCheckBox
            // 
            this.seTempCheckBox.AutoSize = true;
            this.seTempCheckBox.Checked = true;
            this.seTempCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.seTempCheckBox.Location = new System.Drawing.Point(12, 100);
            this.seTempCheckBox.Name = "seTempCheckBox";
            this.seTempCheckBox.Size = new System.Drawing.Size(160, 17);
            this.seTempCheckBox.TabIndex = 4;
            this.seTempCheckBox.Text = "Space Engine temperatures";
            this.seTempCheckBox.UseVisualStyleBackColor = true;
            // 
            // tablesCheckBox
            // 
            this.tablesCheckBox.AutoSize = true;
            this.tablesCheckBox.Checked = true;
            this.tablesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tablesCheckBox.Location = new System.Drawing.Point(12, 123);
            this.tablesCheckBox.Name = "tablesCheckBox";
            this.tablesCheckBox.Size = new System.Drawing.Size(87, 17);
            this.tablesCheckBox.TabIndex = 5;
            this.tablesCheckBox.Text = "Write tables";
            this.tablesCheckBox.UseVisualStyleBackColor = true;
            // 
            // imagesCheckBox
            // 
            this.imagesCheckBox.AutoSize = true;
            this.imagesCheckBox.Location = new System.Drawing.Point(12, 146);
            this.imagesCheckBox.Name = "imagesCheckBox";
            this.imagesCheckBox.Size = new System.Drawing.Size(99, 17);
            this.imagesCheckBox.TabIndex = 6;
            this.imagesCheckBox.Text = "Choose images";
            this.imagesCheckBox.UseVisualStyleBackColor = true;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.Location = new System.Drawing.Point(12, 175);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(360, 40);
            this.statusLabel.TabIndex = 7;
            this.statusLabel.Text = "Open one or more system scripts.";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "System scripts (*.sc)|*.sc|All files (*.*)|*.*";
            this.openFileDialog1.Multiselect = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 221);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.imagesCheckBox);
            this.Controls.Add(this.tablesCheckBox);
            this.Controls.Add(this.seTempCheckBox);
            this.Controls.Add(this.randomComboBox);
            this.Controls.Add(this.randomLabel);
            this.Controls.Add(this.sciFiCheckBox);
            this.Controls.Add(this.openButton);
            this.Name = "Form1";
            this.Text = "SystemReport";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button openButton;
        internal System.Windows.Forms.CheckBox sciFiCheckBox;
        private System.Windows.Forms.Label randomLabel;
        internal System.Windows.Forms.ComboBox randomComboBox;
        internal System.Windows.Forms.CheckBox seTempCheckBox;
        internal System.Windows.Forms.CheckBox tablesCheckBox;
        internal System.Windows.Forms.CheckBox imagesCheckBox;
        internal System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
