/*
 * A fixed-size message window with one OK button, centred on a given screen point and usable
 * either modeless or modal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SucfaceMount
{
    /// <summary>
    /// A small message window with an OK button, centred on the point it is given. It serves both
    /// Show and ShowDialog.
    /// </summary>
    public class MyMessageBox : Form
    {
        private Label labelMessage;
        private Button buttonOK;

        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new System.Drawing.Font("宋体", 12F);
            this.labelMessage.Location = new System.Drawing.Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(296, 60);
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonOK
            // 
            this.buttonOK.BackgroundImage = Resource.ButtonUp;
            this.buttonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonOK.Location = new System.Drawing.Point(118, 80);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(85, 40);
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // MyMessageBox
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(320, 132);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MyMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "提示";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// owner may be a form, which then owns the box, or anything else or null.
        /// </summary>
        public MyMessageBox(object owner, string text, int x, int y)
        {
            InitializeComponent();

            this.Owner = owner as Form;
            this.labelMessage.Text = text;
            // Half the outer size is subtracted so that the centre lands on (x, y); the size is
            // final only after InitializeComponent.
            this.Location = new Point(x - this.Width / 2, y - this.Height / 2);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Setting DialogResult closes only a modal box, so Close is needed as well for one
            // opened with Show.
            this.Close();
        }
    }
}
