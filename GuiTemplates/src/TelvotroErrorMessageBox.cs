/*
 * Shows an error message in a small Telerik form. The constructor builds the controls, fills in
 * the message, title and icon, and hooks the OK link's click to Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    /// <summary>
    /// Small modal-style error form whose only control besides the message is an OK link that
    /// closes it.
    /// </summary>
    public class TelvotroErrorMessageBox : RadForm
    {
        private RadLabel errorLabel;

        private LinkLabelTemplate okayLink;

        public TelvotroErrorMessageBox(string errorMsg, string titleText, Icon formIcon)
        {
            // Must run before the assignments below, because it creates errorLabel and okayLink,
            // which are null until then.
            InitializeComponent();

            errorLabel.Text = errorMsg;
            Text = titleText;
            Icon = formIcon;

            MaximizeBox = false;
            MinimizeBox = false;

            // The link is the only way to dismiss it, since minimize and maximize are turned off
            // above.
            okayLink.Click += okayLink_Click;
        }

        private void InitializeComponent()
        {
            okayLink = new LinkLabelTemplate();
            errorLabel = new RadLabel();
            ((System.ComponentModel.ISupportInitialize)(errorLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // okayLink
            okayLink.ActiveLinkColor = Color.FromArgb(194, 41, 42);
            okayLink.AutoSize = true;
            okayLink.LinkColor = TemplateColors.TELVOTRO_BLUE;
            okayLink.Location = new Point(145, 65);
            okayLink.Name = "okayLink";
            okayLink.Size = new Size(22, 13);
            okayLink.TabIndex = 0;
            okayLink.TabStop = true;
            okayLink.Text = "OK";
            // errorLabel
            errorLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            errorLabel.AutoSize = false;
            errorLabel.BackColor = Color.Transparent;
            errorLabel.Location = new Point(0, 25);
            errorLabel.Name = "label1";
            errorLabel.RootElement.AccessibleDescription = null;
            errorLabel.RootElement.AccessibleName = null;
            errorLabel.Size = new Size(317, 18);
            errorLabel.TabIndex = 1;
            errorLabel.Text = "hi";
            errorLabel.TextAlignment = ContentAlignment.MiddleCenter;
            // TelvotroErrorMessageBox
            ClientSize = new Size(309, 87);
            Controls.Add(errorLabel);
            Controls.Add(okayLink);
            Name = "TelvotroErrorMessageBox";
            RootElement.ApplyShapeToControl = true;
            ((System.ComponentModel.ISupportInitialize)(errorLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        private void okayLink_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
