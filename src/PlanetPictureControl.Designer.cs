namespace SystemReport
{
    partial class PlanetPictureControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.mapCheckBox = new System.Windows.Forms.CheckBox();
            this.orbitCheckBox = new System.Windows.Forms.CheckBox();
            this.miscCheckBox = new System.Windows.Forms.CheckBox();
            this.miscDescTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(3, 5);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(250, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Planet";
            // 
            // mapCheckBox
            // 
            this.mapCheckBox.AutoSize = true;
            this.mapCheckBox.Location = new System.Drawing.Point(260, 4);
            this.mapCheckBox.Name = "mapCheckBox";
            this.mapCheckBox.Size = new System.Drawing.Size(84, 17);
            this.mapCheckBox.TabIndex = 1;
            this.mapCheckBox.Text = "Surface map";
            this.mapCheckBox.UseVisualStyleBackColor = true;
            // 
            // orbitCheckBox
            // 
            this.orbitCheckBox.AutoSize = true;
            this.orbitCheckBox.Location = new System.Drawing.Point(370, 4);
            this.orbitCheckBox.Name = "orbitCheckBox";
            this.orbitCheckBox.Size = new System.Drawing.Size(74, 17);
            this.orbitCheckBox.TabIndex = 2;
            this.orbitCheckBox.Text = "Orbit view";
            this.orbitCheckBox.UseVisualStyleBackColor = true;
            // 
            // miscCheckBox
            // 
            this.miscCheckBox.AutoSize = true;
            this.miscCheckBox.Location = new System.Drawing.Point(480, 4);
            this.miscCheckBox.Name = "miscCheckBox";
            this.miscCheckBox.Size = new System.Drawing.Size(84, 17);
            this.miscCheckBox.TabIndex = 3;
            this.miscCheckBox.Text = "Misc picture";
            this.miscCheckBox.UseVisualStyleBackColor = true;
            // 
            // miscDescTextBox
            // 
            this.miscDescTextBox.Location = new System.Drawing.Point(590, 2);
            this.miscDescTextBox.Name = "miscDescTextBox";
            this.miscDescTextBox.Size = new System.Drawing.Size(500, 20);
            this.miscDescTextBox.TabIndex = 4;
            // 
            // PlanetPictureControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.miscDescTextBox);
            this.Controls.Add(this.miscCheckBox);
            this.Controls.Add(this.orbitCheckBox);
            this.Controls.Add(this.mapCheckBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "PlanetPictureControl";
            this.Size = new System.Drawing.Size(1100, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label nameLabel;
        internal System.Windows.Forms.CheckBox mapCheckBox;
        internal System.Windows.Forms.CheckBox orbitCheckBox;
        internal System.Windows.Forms.CheckBox miscCheckBox;
        internal System.Windows.Forms.TextBox miscDescTextBox;
    }
}
