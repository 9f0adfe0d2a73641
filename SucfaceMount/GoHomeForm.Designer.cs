namespace SucfaceMount
{
    partial class GoHomeForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoHomeForm));
            this.labelXState = new System.Windows.Forms.Label();
            this.labelYState = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.timerUI = new System.Windows.Forms.Timer(this.components);
            this.labelYLimitN = new System.Windows.Forms.Label();
            this.labelYLimitP = new System.Windows.Forms.Label();
            this.labelXLimitP = new System.Windows.Forms.Label();
            this.labelXLimitN = new System.Windows.Forms.Label();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelXState
            // 
            resources.ApplyResources(this.labelXState, "labelXState");
            this.labelXState.Name = "labelXState";
            // 
            // labelYState
            // 
            resources.ApplyResources(this.labelYState, "labelYState");
            this.labelYState.Name = "labelYState";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // timerUI
            // 
            this.timerUI.Tick += new System.EventHandler(this.timerUI_Tick);
            // 
            // labelYLimitN
            // 
            resources.ApplyResources(this.labelYLimitN, "labelYLimitN");
            this.labelYLimitN.Name = "labelYLimitN";
            // 
            // labelYLimitP
            // 
            resources.ApplyResources(this.labelYLimitP, "labelYLimitP");
            this.labelYLimitP.Name = "labelYLimitP";
            // 
            // labelXLimitP
            // 
            resources.ApplyResources(this.labelXLimitP, "labelXLimitP");
            this.labelXLimitP.Name = "labelXLimitP";
            // 
            // labelXLimitN
            // 
            resources.ApplyResources(this.labelXLimitN, "labelXLimitN");
            this.labelXLimitN.Image = global::SucfaceMount.Resource.TransparentLED;
            this.labelXLimitN.Name = "labelXLimitN";
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // GoHomeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelYState);
            this.Controls.Add(this.labelXState);
            this.Controls.Add(this.labelYLimitN);
            this.Controls.Add(this.labelYLimitP);
            this.Controls.Add(this.labelXLimitP);
            this.Controls.Add(this.labelXLimitN);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStart);
            this.Name = "GoHomeForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GoHomeForm_FormClosing);
            this.Load += new System.EventHandler(this.GoHomeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Label labelYLimitN;
        private System.Windows.Forms.Label labelYLimitP;
        private System.Windows.Forms.Label labelXLimitP;
        private System.Windows.Forms.Label labelXLimitN;
        private System.Windows.Forms.Label labelXState;
        private System.Windows.Forms.Label labelYState;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer timerUI;
    }
}
