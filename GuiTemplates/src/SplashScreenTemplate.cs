/*
 * A borderless, topmost splash form that shows an image and drives start-up through two events.
 * After the form is first shown, a WinForms timer ticks every 100 ms on the UI thread. The first
 * tick raises DoLoadingOfMainForm, and the tick on which counter reaches waitTimeInSeconds * 10
 * raises ShowMainForm, restores the cursor and hides the form. Handlers attached after the first
 * tick miss the loading event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class SplashScreenTemplate : Form
    {
        private int waitTimeInSeconds;

        /// <summary>
        /// Ticks seen so far; with the default 2 seconds, loading starts at tick 0 and the main
        /// form is shown at tick 20, about 2.1 s after Shown. A long-running loading handler delays
        /// later ticks, since they run on the same thread.
        /// </summary>
        private int counter;

        public event EventHandler DoLoadingOfMainForm;

        public event EventHandler ShowMainForm;

        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public SplashScreenTemplate(Image splashImage, int waitTimeInSeconds = 2, PictureBoxSizeMode sizeMode = PictureBoxSizeMode.CenterImage)
        {
            InitializeComponent();
            this.waitTimeInSeconds = waitTimeInSeconds;

            splashPicture.Image = splashImage;
            splashPicture.SizeMode = sizeMode;
            splashPicture.WaitOnLoad = true;

            ShowInTaskbar = false;
            this.Shown += new EventHandler(SplashScreenTemplate_Shown);
            this.Visible = false; //hide it initially
            TopMost = true;
        }

        void SplashScreenTemplate_Shown(object sender, EventArgs e)
        {
            this.Visible = true;  //show after it is initially shown - this should ensure it is rendered
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            this.Cursor = Cursors.WaitCursor;

        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (counter == 0)
            {
                OnDoLoadingOfMainForm(new EventArgs());
            }
            else
                if (counter >= waitTimeInSeconds * 10)
                {
                    timer.Stop();
                    OnShowMainForm(new EventArgs());
                    this.Cursor = Cursors.Default;
                    this.Hide();
                }
            counter++;
        }

        private void OnShowMainForm(EventArgs e)
        {
            if (ShowMainForm != null)
                ShowMainForm(this, e);
        }

        private void OnDoLoadingOfMainForm(EventArgs e)
        {
            if (DoLoadingOfMainForm != null)
                DoLoadingOfMainForm(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The timer is a field outside components, so it is disposed here separately.
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private PictureBox splashPicture;

        private void InitializeComponent()
        {
            this.splashPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.splashPicture)).BeginInit();
            this.SuspendLayout();
            // splashPicture
            this.splashPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splashPicture.Location = new System.Drawing.Point(0, 0);
            this.splashPicture.Name = "splashPicture";
            this.splashPicture.Size = new System.Drawing.Size(304, 282);
            this.splashPicture.TabIndex = 0;
            this.splashPicture.TabStop = false;
            // SplashScreenTemplate
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(304, 282);
            this.Controls.Add(this.splashPicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreenTemplate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenTemplate";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.splashPicture)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
