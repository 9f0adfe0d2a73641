namespace SucfaceMount
{
    partial class IpConfig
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
            this.labelIpAdd = new System.Windows.Forms.Label();
            this.textBoxIpAdd = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelIpAdd
            // 
            this.labelIpAdd.AutoSize = true;
            this.labelIpAdd.Font = new System.Drawing.Font("宋体", 12F);
            this.labelIpAdd.Location = new System.Drawing.Point(27, 28);
            this.labelIpAdd.Name = "labelIpAdd";
            this.labelIpAdd.Size = new System.Drawing.Size(72, 16);
            this.labelIpAdd.Text = "IP地址：";
            // 
            // textBoxIpAdd
            // 
            this.textBoxIpAdd.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxIpAdd.Location = new System.Drawing.Point(107, 25);
            this.textBoxIpAdd.Name = "textBoxIpAdd";
            this.textBoxIpAdd.Size = new System.Drawing.Size(160, 26);
            this.textBoxIpAdd.TabIndex = 0;
            this.textBoxIpAdd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Font = new System.Drawing.Font("宋体", 12F);
            this.labelPort.Location = new System.Drawing.Point(27, 64);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(56, 16);
            this.labelPort.Text = "端口：";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxPort.Location = new System.Drawing.Point(107, 61);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(160, 26);
            this.textBoxPort.TabIndex = 1;
            this.textBoxPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonOK
            // 
            this.buttonOK.BackgroundImage = Resource.ButtonUp;
            this.buttonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonOK.Location = new System.Drawing.Point(50, 104);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(85, 49);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackgroundImage = Resource.ButtonUp;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(160, 104);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 49);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // IpConfig
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(295, 170);
            this.Controls.Add(this.labelIpAdd);
            this.Controls.Add(this.textBoxIpAdd);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IpConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "控制器地址";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelIpAdd;
        private System.Windows.Forms.TextBox textBoxIpAdd;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
