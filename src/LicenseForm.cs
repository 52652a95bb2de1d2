/*
 * A fixed-size dialog that takes one licence code. OK, or Enter through AcceptButton, hands a
 * non-empty code to SEMIT7Form.SetLicenseCode, sets SEMIT7Form.bLicensed and closes; an empty box
 * only closes.
 */
using System;
using System.Windows.Forms;

namespace SEMI_T7
{
    public class LicenseForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox LicenseCodeTextBox;
        private Button OKButton;

        public LicenseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A code is stored in the registry and flags the main form to ask for a restart. An empty
        /// box stores nothing. The code is validated only at the next start.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (LicenseCodeTextBox.Text != string.Empty)
            {
                SEMIT7Form.SetLicenseCode(LicenseCodeTextBox.Text);
                SEMIT7Form.bLicensed = true;
            }

            Close();
        }

        /// <summary>
        /// InitializeComponent never assigns components, so the null check skips it. base.Dispose
        /// then releases the controls added to Controls.
        /// </summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.LicenseCodeTextBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "License Code";
            // 
            // LicenseCodeTextBox
            // 
            this.LicenseCodeTextBox.Location = new System.Drawing.Point(12, 36);
            this.LicenseCodeTextBox.Name = "LicenseCodeTextBox";
            this.LicenseCodeTextBox.Size = new System.Drawing.Size(460, 23);
            this.LicenseCodeTextBox.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(397, 70);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // LicenseForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ClientSize = new System.Drawing.Size(484, 105);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.LicenseCodeTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
