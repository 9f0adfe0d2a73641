namespace SucfaceMount
{
    partial class SysParamEdit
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
            this.components = new System.ComponentModel.Container();
            this.textBoxMac = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxHomeX = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxHomeY = new System.Windows.Forms.TextBox();
            this.textBoxVisionY = new System.Windows.Forms.TextBox();
            this.textBoxVisionX = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDiscardCompPosY = new System.Windows.Forms.TextBox();
            this.textBoxDiscardCompPosX = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxVisionZ = new System.Windows.Forms.TextBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.labelVisionValue = new System.Windows.Forms.Label();
            this.textBoxVisionValueLow = new System.Windows.Forms.TextBox();
            this.textBoxVisionValueHigh = new System.Windows.Forms.TextBox();
            this.textBoxNozzleVisionZ = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.buttonVisionTest = new System.Windows.Forms.Button();
            this.buttonSaveFile = new System.Windows.Forms.Button();
            this.buttonReadFile = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.comboBoxFeedCamera1 = new System.Windows.Forms.ComboBox();
            this.comboBoxFeedCamera2 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxFeedBack = new System.Windows.Forms.TextBox();
            this.textBoxMarkVisionOffsetY = new System.Windows.Forms.TextBox();
            this.textBoxMarkVisionOffsetX = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxMac
            // 
            this.textBoxMac.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxMac.Location = new System.Drawing.Point(131, 25);
            this.textBoxMac.Name = "textBoxMac";
            this.textBoxMac.ReadOnly = true;
            this.textBoxMac.Size = new System.Drawing.Size(238, 26);
            this.textBoxMac.TabIndex = 1;
            this.textBoxMac.Text = "8";
            this.textBoxMac.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 12F);
            this.label9.Location = new System.Drawing.Point(51, 28);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 16);
            this.label9.TabIndex = 23;
            this.label9.Text = "MAC地址：";
            // 
            // textBoxHomeX
            // 
            this.textBoxHomeX.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxHomeX.Location = new System.Drawing.Point(131, 57);
            this.textBoxHomeX.Name = "textBoxHomeX";
            this.textBoxHomeX.Size = new System.Drawing.Size(110, 26);
            this.textBoxHomeX.TabIndex = 2;
            this.textBoxHomeX.Text = "8";
            this.textBoxHomeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F);
            this.label1.Location = new System.Drawing.Point(43, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 30;
            this.label1.Text = "原点坐标：";
            // 
            // textBoxHomeY
            // 
            this.textBoxHomeY.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxHomeY.Location = new System.Drawing.Point(259, 57);
            this.textBoxHomeY.Name = "textBoxHomeY";
            this.textBoxHomeY.Size = new System.Drawing.Size(110, 26);
            this.textBoxHomeY.TabIndex = 3;
            this.textBoxHomeY.Text = "8";
            this.textBoxHomeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxVisionY
            // 
            this.textBoxVisionY.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxVisionY.Location = new System.Drawing.Point(212, 89);
            this.textBoxVisionY.Name = "textBoxVisionY";
            this.textBoxVisionY.Size = new System.Drawing.Size(75, 26);
            this.textBoxVisionY.TabIndex = 6;
            this.textBoxVisionY.Text = "8";
            this.textBoxVisionY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxVisionX
            // 
            this.textBoxVisionX.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxVisionX.Location = new System.Drawing.Point(131, 89);
            this.textBoxVisionX.Name = "textBoxVisionX";
            this.textBoxVisionX.Size = new System.Drawing.Size(75, 26);
            this.textBoxVisionX.TabIndex = 5;
            this.textBoxVisionX.Text = "8";
            this.textBoxVisionX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F);
            this.label2.Location = new System.Drawing.Point(43, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 33;
            this.label2.Text = "相机坐标：";
            // 
            // textBoxDiscardCompPosY
            // 
            this.textBoxDiscardCompPosY.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxDiscardCompPosY.Location = new System.Drawing.Point(259, 153);
            this.textBoxDiscardCompPosY.Name = "textBoxDiscardCompPosY";
            this.textBoxDiscardCompPosY.Size = new System.Drawing.Size(110, 26);
            this.textBoxDiscardCompPosY.TabIndex = 12;
            this.textBoxDiscardCompPosY.Text = "8";
            this.textBoxDiscardCompPosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxDiscardCompPosX
            // 
            this.textBoxDiscardCompPosX.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxDiscardCompPosX.Location = new System.Drawing.Point(131, 153);
            this.textBoxDiscardCompPosX.Name = "textBoxDiscardCompPosX";
            this.textBoxDiscardCompPosX.Size = new System.Drawing.Size(110, 26);
            this.textBoxDiscardCompPosX.TabIndex = 11;
            this.textBoxDiscardCompPosX.Text = "8";
            this.textBoxDiscardCompPosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 12F);
            this.label5.Location = new System.Drawing.Point(43, 156);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 42;
            this.label5.Text = "弃料坐标：";
            // 
            // textBoxVisionZ
            // 
            this.textBoxVisionZ.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxVisionZ.Location = new System.Drawing.Point(293, 89);
            this.textBoxVisionZ.Name = "textBoxVisionZ";
            this.textBoxVisionZ.Size = new System.Drawing.Size(75, 26);
            this.textBoxVisionZ.TabIndex = 43;
            this.textBoxVisionZ.Text = "8";
            this.textBoxVisionZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "dat";
            this.saveFileDialog.Filter = "DAT files(*.dat)|*.dat";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "dat";
            this.openFileDialog.Filter = "DAT files(*.dat)|*.dat";
            // 
            // labelVisionValue
            // 
            this.labelVisionValue.AutoSize = true;
            this.labelVisionValue.Font = new System.Drawing.Font("宋体", 12F);
            this.labelVisionValue.Location = new System.Drawing.Point(43, 188);
            this.labelVisionValue.Name = "labelVisionValue";
            this.labelVisionValue.Size = new System.Drawing.Size(88, 16);
            this.labelVisionValue.TabIndex = 46;
            this.labelVisionValue.Text = "吸嘴阈值：";
            // 
            // textBoxVisionValueLow
            // 
            this.textBoxVisionValueLow.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxVisionValueLow.Location = new System.Drawing.Point(131, 185);
            this.textBoxVisionValueLow.Name = "textBoxVisionValueLow";
            this.textBoxVisionValueLow.Size = new System.Drawing.Size(110, 26);
            this.textBoxVisionValueLow.TabIndex = 47;
            this.textBoxVisionValueLow.Text = "8";
            this.textBoxVisionValueLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxVisionValueHigh
            // 
            this.textBoxVisionValueHigh.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxVisionValueHigh.Location = new System.Drawing.Point(341, 185);
            this.textBoxVisionValueHigh.Name = "textBoxVisionValueHigh";
            this.textBoxVisionValueHigh.Size = new System.Drawing.Size(110, 26);
            this.textBoxVisionValueHigh.TabIndex = 48;
            this.textBoxVisionValueHigh.Text = "8";
            this.textBoxVisionValueHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxNozzleVisionZ
            // 
            this.textBoxNozzleVisionZ.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxNozzleVisionZ.Location = new System.Drawing.Point(293, 121);
            this.textBoxNozzleVisionZ.Name = "textBoxNozzleVisionZ";
            this.textBoxNozzleVisionZ.Size = new System.Drawing.Size(75, 26);
            this.textBoxNozzleVisionZ.TabIndex = 49;
            this.textBoxNozzleVisionZ.Text = "8";
            this.textBoxNozzleVisionZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 12F);
            this.label6.Location = new System.Drawing.Point(43, 124);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 16);
            this.label6.TabIndex = 50;
            this.label6.Text = "相机吸嘴坐标：";
            // 
            // timer
            // 
            this.timer.Interval = 10;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // buttonVisionTest
            // 
            this.buttonVisionTest.BackgroundImage = Resource.ButtonUp;
            this.buttonVisionTest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonVisionTest.Font = new System.Drawing.Font("宋体", 14F);
            this.buttonVisionTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonVisionTest.Location = new System.Drawing.Point(380, 89);
            this.buttonVisionTest.Name = "buttonVisionTest";
            this.buttonVisionTest.Size = new System.Drawing.Size(57, 58);
            this.buttonVisionTest.TabIndex = 51;
            this.buttonVisionTest.Text = "测量";
            this.buttonVisionTest.UseVisualStyleBackColor = true;
            this.buttonVisionTest.Click += new System.EventHandler(this.buttonVisionTest_Click);
            // 
            // buttonSaveFile
            // 
            this.buttonSaveFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSaveFile.BackgroundImage = Resource.ButtonUp;
            this.buttonSaveFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonSaveFile.Font = new System.Drawing.Font("宋体", 14F);
            this.buttonSaveFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSaveFile.Location = new System.Drawing.Point(53, 319);
            this.buttonSaveFile.Name = "buttonSaveFile";
            this.buttonSaveFile.Size = new System.Drawing.Size(85, 49);
            this.buttonSaveFile.TabIndex = 45;
            this.buttonSaveFile.Text = "保存";
            this.buttonSaveFile.UseVisualStyleBackColor = true;
            this.buttonSaveFile.Click += new System.EventHandler(this.buttonSaveFile_Click);
            // 
            // buttonReadFile
            // 
            this.buttonReadFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReadFile.BackgroundImage = Resource.ButtonUp;
            this.buttonReadFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonReadFile.Font = new System.Drawing.Font("宋体", 14F);
            this.buttonReadFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonReadFile.Location = new System.Drawing.Point(152, 319);
            this.buttonReadFile.Name = "buttonReadFile";
            this.buttonReadFile.Size = new System.Drawing.Size(85, 49);
            this.buttonReadFile.TabIndex = 44;
            this.buttonReadFile.Text = "读取";
            this.buttonReadFile.UseVisualStyleBackColor = true;
            this.buttonReadFile.Click += new System.EventHandler(this.buttonReadFile_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.BackgroundImage = Resource.ButtonUp;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonCancel.Font = new System.Drawing.Font("宋体", 14F);
            this.buttonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancel.Location = new System.Drawing.Point(350, 319);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 49);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.BackgroundImage = Resource.ButtonUp;
            this.buttonSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonSave.Font = new System.Drawing.Font("宋体", 14F);
            this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSave.Location = new System.Drawing.Point(251, 319);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(85, 49);
            this.buttonSave.TabIndex = 13;
            this.buttonSave.Text = "确定";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // comboBoxFeedCamera1
            // 
            this.comboBoxFeedCamera1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFeedCamera1.Font = new System.Drawing.Font("宋体", 13F);
            this.comboBoxFeedCamera1.Location = new System.Drawing.Point(131, 217);
            this.comboBoxFeedCamera1.Name = "comboBoxFeedCamera1";
            this.comboBoxFeedCamera1.Size = new System.Drawing.Size(110, 25);
            this.comboBoxFeedCamera1.TabIndex = 52;
            // 
            // comboBoxFeedCamera2
            // 
            this.comboBoxFeedCamera2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFeedCamera2.Font = new System.Drawing.Font("宋体", 13F);
            this.comboBoxFeedCamera2.Location = new System.Drawing.Point(341, 217);
            this.comboBoxFeedCamera2.Name = "comboBoxFeedCamera2";
            this.comboBoxFeedCamera2.Size = new System.Drawing.Size(110, 25);
            this.comboBoxFeedCamera2.TabIndex = 53;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F);
            this.label3.Location = new System.Drawing.Point(43, 221);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 54;
            this.label3.Text = "上视相机：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 12F);
            this.label4.Location = new System.Drawing.Point(253, 188);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 55;
            this.label4.Text = "元件阈值：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 12F);
            this.label7.Location = new System.Drawing.Point(253, 221);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 16);
            this.label7.TabIndex = 56;
            this.label7.Text = "下视相机：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 12F);
            this.label8.Location = new System.Drawing.Point(43, 254);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(88, 16);
            this.label8.TabIndex = 57;
            this.label8.Text = "拨针回退：";
            // 
            // textBoxFeedBack
            // 
            this.textBoxFeedBack.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxFeedBack.Location = new System.Drawing.Point(131, 249);
            this.textBoxFeedBack.Name = "textBoxFeedBack";
            this.textBoxFeedBack.Size = new System.Drawing.Size(110, 26);
            this.textBoxFeedBack.TabIndex = 58;
            this.textBoxFeedBack.Text = "8";
            this.textBoxFeedBack.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxMarkVisionOffsetY
            // 
            this.textBoxMarkVisionOffsetY.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxMarkVisionOffsetY.Location = new System.Drawing.Point(259, 281);
            this.textBoxMarkVisionOffsetY.Name = "textBoxMarkVisionOffsetY";
            this.textBoxMarkVisionOffsetY.Size = new System.Drawing.Size(110, 26);
            this.textBoxMarkVisionOffsetY.TabIndex = 60;
            this.textBoxMarkVisionOffsetY.Text = "8";
            this.textBoxMarkVisionOffsetY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxMarkVisionOffsetX
            // 
            this.textBoxMarkVisionOffsetX.Font = new System.Drawing.Font("宋体", 12F);
            this.textBoxMarkVisionOffsetX.Location = new System.Drawing.Point(131, 281);
            this.textBoxMarkVisionOffsetX.Name = "textBoxMarkVisionOffsetX";
            this.textBoxMarkVisionOffsetX.Size = new System.Drawing.Size(110, 26);
            this.textBoxMarkVisionOffsetX.TabIndex = 59;
            this.textBoxMarkVisionOffsetX.Text = "8";
            this.textBoxMarkVisionOffsetX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("宋体", 12F);
            this.label10.Location = new System.Drawing.Point(43, 286);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 16);
            this.label10.TabIndex = 61;
            this.label10.Text = "下视中心：";
            // 
            // SysParamEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 382);
            this.Controls.Add(this.textBoxMarkVisionOffsetY);
            this.Controls.Add(this.textBoxMarkVisionOffsetX);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.textBoxFeedBack);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxFeedCamera2);
            this.Controls.Add(this.comboBoxFeedCamera1);
            this.Controls.Add(this.buttonVisionTest);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxNozzleVisionZ);
            this.Controls.Add(this.textBoxVisionValueHigh);
            this.Controls.Add(this.textBoxVisionValueLow);
            this.Controls.Add(this.labelVisionValue);
            this.Controls.Add(this.buttonSaveFile);
            this.Controls.Add(this.buttonReadFile);
            this.Controls.Add(this.textBoxVisionZ);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxDiscardCompPosY);
            this.Controls.Add(this.textBoxDiscardCompPosX);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxVisionY);
            this.Controls.Add(this.textBoxVisionX);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxHomeY);
            this.Controls.Add(this.textBoxHomeX);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxMac);
            this.Controls.Add(this.label9);
            this.Name = "SysParamEdit";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "厂家参数";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SysParamEdit_FormClosing);
            this.Load += new System.EventHandler(this.SysParamEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox textBoxMac;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxHomeX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxHomeY;
        private System.Windows.Forms.TextBox textBoxVisionY;
        private System.Windows.Forms.TextBox textBoxVisionX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxDiscardCompPosY;
        private System.Windows.Forms.TextBox textBoxDiscardCompPosX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TextBox textBoxVisionZ;
        private System.Windows.Forms.Button buttonReadFile;
        private System.Windows.Forms.Button buttonSaveFile;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label labelVisionValue;
        private System.Windows.Forms.TextBox textBoxVisionValueLow;
        private System.Windows.Forms.TextBox textBoxVisionValueHigh;
        private System.Windows.Forms.TextBox textBoxNozzleVisionZ;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonVisionTest;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ComboBox comboBoxFeedCamera1;
        private System.Windows.Forms.ComboBox comboBoxFeedCamera2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxFeedBack;
        private System.Windows.Forms.TextBox textBoxMarkVisionOffsetY;
        private System.Windows.Forms.TextBox textBoxMarkVisionOffsetX;
        private System.Windows.Forms.Label label10;
    }
}
