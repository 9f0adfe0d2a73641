/*
 * Runs a calibration dialog that averages the offsets the vision module reports for each of two
 * nozzles held over the camera. The Run button starts a timer, and each tick advances a state
 * machine. For nozzle 1 it moves the head to VisionX/VisionY, lowers Z, then turns axis A1 through
 * eight angles, triggering a vision check and storing its offset at each angle. It repeats this
 * for nozzle 2 with axis A2 at the position shifted by Nozzle2OffsetX/Y. Motion goes through the
 * owner's controller and image checks through owner.mVision1. The caller sets the public inputs
 * before showing the form and reads the two center offsets after an OK result.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Linq;

namespace SucfaceMount
{
    public class VisionOffsetTest:Form
    {
        /// <summary>
        /// This is the sample count per nozzle. Together with the rotation step counter × 45 − 135,
        /// it yields eight angles from -135 up to 180.
        /// </summary>
        private const int VisionTestNum = 8;
        //axis's number defined in xml file
        private const int FAxis = 0;
        private const int ZAxis = 1;
        private const int XAxis = 2;
        private const int A1Axis = 3;
        private const int YAxis = 4;
        private const int A2Axis = 5;
        private IContainer components;
        private Label labelArrow1;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonRun;
        private Label labelStep4;
        private Label labelStep3;
        private Timer timerUI;
        private Label labelStep2;
        private Label labelStep1;

        /// <summary>
        /// Inputs the caller sets before the form loads: the camera position for nozzle 1 and the
        /// shift added to it for nozzle 2.
        /// </summary>
        public double VisionX;
        public double VisionY;

        public double Nozzle2OffsetX;
        public double Nozzle2OffsetY;

        /// <summary>
        /// Results, each the mean of eight vision offsets for one nozzle. They are meaningful only
        /// after the dialog returns OK.
        /// </summary>
        public double Nozzle1CenterOffsetX;
        public double Nozzle1CenterOffsetY;
        public double Nozzle2CenterOffsetX;
        public double Nozzle2CenterOffsetY;

        /// <summary>
        /// Set when a full run reaches the OK state and never cleared, so stopping a later run
        /// leaves it true.
        /// </summary>
        private bool IsTestDone;

        private ResourceManager LocStrings = new ResourceManager(typeof(MyStrings));//Localized resource
        private ResourceManager LocRM = new ResourceManager(typeof(VisionOffsetTest));
        
        private MainForm owner;

        /// <summary>
        /// Taken from the owner on the first Run click. The stop, OK and Cancel paths use
        /// owner.controler directly instead.
        /// </summary>
        private TcpControler controler;

        /// <summary>
        /// Sample buffers shared by both nozzles. Nozzle 2's pass overwrites all eight slots, after
        /// nozzle 1's averages have already been stored.
        /// </summary>
        private double[] VisionCenterX = new double[VisionTestNum];
        private double[] VisionCenterY = new double[VisionTestNum];
        //State
        enum VisionOffsetTestStateType
        {
            None,
            Stage1,
            Stage2,
            Stage3,
            Stage4,
            Stage5,
            Stage6,
            Stage7,
            Stage8,
            Stage9,
            Stage10,
            Stage11,
            Stage12,
            Stage13,
            Stage14,
            OK,
            Done
        }

        /// <summary>
        /// Starts at None, the enum default, which the timer handles as idle.
        /// </summary>
        VisionOffsetTestStateType VisionOffsetTestState;

        /// <summary>
        /// Counts down the settle ticks in Stage5 and Stage11. Zero means no delay is in progress.
        /// </summary>
        int RunVisionDelayCounter;//define not too large to overflow
        /// <summary>
        /// Index of the next sample slot. It is reset to 0 before each nozzle's pass, and its value
        /// also picks the next rotation angle.
        /// </summary>
        int VisionTestCounter;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisionOffsetTest));
            this.labelStep4 = new System.Windows.Forms.Label();
            this.labelStep3 = new System.Windows.Forms.Label();
            this.timerUI = new System.Windows.Forms.Timer(this.components);
            this.labelStep2 = new System.Windows.Forms.Label();
            this.labelStep1 = new System.Windows.Forms.Label();
            this.labelArrow1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonRun = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelStep4
            // 
            resources.ApplyResources(this.labelStep4, "labelStep4");
            this.labelStep4.Name = "labelStep4";
            // 
            // labelStep3
            // 
            resources.ApplyResources(this.labelStep3, "labelStep3");
            this.labelStep3.Name = "labelStep3";
            // 
            // timerUI
            // 
            this.timerUI.Tick += new System.EventHandler(this.timerUI_Tick);
            // 
            // labelStep2
            // 
            resources.ApplyResources(this.labelStep2, "labelStep2");
            this.labelStep2.Name = "labelStep2";
            // 
            // labelStep1
            // 
            resources.ApplyResources(this.labelStep1, "labelStep1");
            this.labelStep1.Name = "labelStep1";
            // 
            // labelArrow1
            // 
            resources.ApplyResources(this.labelArrow1, "labelArrow1");
            this.labelArrow1.Image = global::SucfaceMount.Resource.Arrow;
            this.labelArrow1.Name = "labelArrow1";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonRun
            // 
            resources.ApplyResources(this.buttonRun, "buttonRun");
            this.buttonRun.BackgroundImage = global::SucfaceMount.Resource.ButtonUp;
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
            // 
            // VisionOffsetTest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelArrow1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonRun);
            this.Controls.Add(this.labelStep4);
            this.Controls.Add(this.labelStep3);
            this.Controls.Add(this.labelStep2);
            this.Controls.Add(this.labelStep1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VisionOffsetTest";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.VisionOffsetTest_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public VisionOffsetTest(MainForm o)
        {
            owner = o;

            InitializeComponent();
        }

        /// <summary>
        /// Appends the coordinates to the designer text. Because it reads VisionX, VisionY and
        /// Nozzle2OffsetX/Y, these must be assigned before the form is shown.
        /// </summary>
        private void VisionOffsetTest_Load(object sender, EventArgs e)
        {
            this.labelStep1.Text = labelStep1.Text + "(" + VisionX.ToString("F2") + "," +
                                                            VisionY.ToString("F2") + ")";

            this.labelStep3.Text = labelStep3.Text + "(" + (VisionX + Nozzle2OffsetX).ToString("F2") + "," +
                                                            (VisionY + Nozzle2OffsetY).ToString("F2") + ")";
        }

        /// <summary>
        /// The button's caption shows its mode: the resource caption means start, and any other
        /// caption means stop.
        /// </summary>
        private void buttonRun_Click(object sender, EventArgs e)
        {
            if (this.buttonRun.Text == LocRM.GetString("buttonRun.Text"))
            {
                if (controler == null)
                {
                    controler = owner.controler;
                }

                // The state machine is started only from None. In any other state the click
                // changes just the caption.
                if (VisionOffsetTestState == VisionOffsetTestStateType.None)
                {
                    controler.WriteSpeed_IMM(5, 100);

                    VisionOffsetTestState = VisionOffsetTestStateType.Stage1;

                    timerUI.Enabled = true;
                }

                this.buttonRun.Text = LocStrings.GetString("buttonRunStop");
                this.buttonRun.BackgroundImage = Resource.ButtonDown;
            }
            else
            {
                // Stopping halts all axes and sets the state to None. The timer keeps running and
                // handles None on its next tick, which restores the buttons and turns the timer
                // off.
                owner.controler.MHalt(TcpControler.AxisType.AxisAll);

                VisionOffsetTestState = VisionOffsetTestStateType.None;

                this.buttonRun.Text = LocRM.GetString("buttonRun.Text");
                this.buttonRun.BackgroundImage = Resource.ButtonUp;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            owner.controler.MHalt(TcpControler.AxisType.AxisAll);

            // The dialog returns OK only when it is idle and a full run has completed. Otherwise
            // this click acts like Cancel.
            if (VisionOffsetTestState == VisionOffsetTestStateType.None && IsTestDone)//equal to test done already and not running
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            owner.controler.MHalt(TcpControler.AxisType.AxisAll);
            
            DialogResult = DialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// Each tick handles one state. Motion states resend their command on every tick and
        /// advance only when the controller returns Done, so a Doing result just waits for the next
        /// tick.
        /// </summary>
        private void timerUI_Tick(object sender, EventArgs e)
        {
            switch (VisionOffsetTestState)
            {
                case VisionOffsetTestStateType.None:
                    // MainVisionTest is cleared when a run starts at Stage1 and set back here once
                    // the machine is idle.
                    owner.MainVisionTest = true;

                    buttonOK.Enabled = true;
                    this.buttonRun.Text = LocRM.GetString("buttonRun.Text");
                    this.buttonRun.BackgroundImage = Resource.ButtonUp;

                    timerUI.Enabled = false;

                    break;

                case VisionOffsetTestStateType.Stage1:
                    this.buttonOK.Enabled = false;

                    owner.MainVisionTest = false;

                    this.labelArrow1.Location = new Point(labelArrow1.Location.X,
                                                            labelStep1.Location.Y + labelStep1.Size.Height / 2 - labelArrow1.Size.Height / 2);

                    // Sends Z to 0 and both rotation axes to -135, which is the first sample angle
                    // for either nozzle, before the head travels over the camera.
                    if (controler.TPTP(ZAxis, A1Axis,
                        A2Axis, 0, -135, -135, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage2;
                    }

                    break;
                //move x to VisionX
                case VisionOffsetTestStateType.Stage2:
                    // For nozzle 1, X and Y move one after the other, X first.
                    if (controler.SPTP(XAxis, VisionX, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage3;
                    }

                    break;

                case VisionOffsetTestStateType.Stage3:
                    if (controler.SPTP(YAxis, VisionY, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage4;
                    }

                    break;

                case VisionOffsetTestStateType.Stage4:
                    // Lowers Z to the owner's NozzleVisionZ before the first image.
                    if (controler.SPTP(ZAxis, owner.NozzleVisionZ, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestCounter = 0;

                        this.labelArrow1.Location = new Point(labelArrow1.Location.X,
                                                            labelStep2.Location.Y + labelStep2.Size.Height / 2 - labelArrow1.Size.Height / 2);

                        VisionOffsetTestState = VisionOffsetTestStateType.Stage5;
                    }

                    break;

                case VisionOffsetTestStateType.Stage5:
                    // Waits 5 ticks after the move, then triggers one camera check. Without a
                    // camera the run ends with a message.
                    if (RunVisionDelayCounter == 0)
                    {
                        RunVisionDelayCounter = 5;
                    }

                    RunVisionDelayCounter--;

                    if (RunVisionDelayCounter == 0)
                    {
                        if (owner.mVision1.Camera1 != null)
                        {
                            owner.mVision1.CompThreshold = (int)owner.VisionValueNozzle;

                            // Records HeartBeat before triggering the check, so that Stage6 can
                            // tell when a new result has arrived.
                            owner.HeartBeatBackup = owner.mVision1.HeartBeat;
                            owner.mVision1.CheckNozzleRun();

                            VisionOffsetTestState = VisionOffsetTestStateType.Stage6;
                        }
                        else
                        {
                            new MyMessageBox(this, LocStrings.GetString("labelNotConnectCamera"), this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                            VisionOffsetTestState = VisionOffsetTestStateType.None;
                        }
                    }

                    break;

                case VisionOffsetTestStateType.Stage6:
                    // A changed HeartBeat marks a new result from CheckNozzleRun, and its offsets
                    // are stored in slot VisionTestCounter.
                    if (owner.HeartBeatBackup != owner.mVision1.HeartBeat)
                    {
                        VisionCenterX[VisionTestCounter] = owner.mVision1.CompOffsetW1;
                        VisionCenterY[VisionTestCounter] = owner.mVision1.CompOffsetH1;

                        VisionTestCounter++;

                        // After the eighth sample the counter is 8 and the pass ends. Below 8, the
                        // nozzle is turned to the next angle.
                        if (VisionTestCounter >= VisionTestNum)
                        {
                            VisionOffsetTestState = VisionOffsetTestStateType.Stage8;
                        }
                        else
                        {
                            VisionOffsetTestState = VisionOffsetTestStateType.Stage7;
                        }
                    }

                    break;

                case VisionOffsetTestStateType.Stage7:
                    // Example: after the second sample the counter is 2, so A1 goes to 2 × 45 −
                    // 135 = -45. The last angle, at counter 7, is 180.
                    if (controler.SPTP(A1Axis, VisionTestCounter * 45 - 135, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage5;
                    }

                    break;

                case VisionOffsetTestStateType.Stage8:
                    if (controler.SPTP(A1Axis, 0, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        // Averages all eight slots, each of which was filled in this pass before
                        // Stage8 is reached.
                        Nozzle1CenterOffsetX = this.VisionCenterX.Average(); //nozzle1 center offset
                        Nozzle1CenterOffsetY = this.VisionCenterY.Average();

                        labelStep2.Text =
                        LocRM.GetString("labelStep2.Text") + "(" +
                        Nozzle1CenterOffsetX.ToString("F2") + "," +
                        Nozzle1CenterOffsetY.ToString("F2") + ")";

                        this.labelArrow1.Location = new Point(labelArrow1.Location.X,
                                                            labelStep3.Location.Y + labelStep3.Size.Height / 2 - labelArrow1.Size.Height / 2);

                        //return to place
                        controler.SPTP(ZAxis, 0, CmdType.CMD_PTP_IMM);

                        // The Z return above is sent once and its result is not checked, and
                        // Stage9 begins the X/Y move on the next tick.
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage9;
                    }

                    break;

                case VisionOffsetTestStateType.Stage9:
                    // Brings nozzle 2 over the camera in one combined X/Y move to the shifted
                    // position.
                    if (controler.DPTP(XAxis, YAxis,
                        VisionX + Nozzle2OffsetX, VisionY + Nozzle2OffsetY, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage10;
                    }

                    break;

                case VisionOffsetTestStateType.Stage10:
                    // For the second nozzle, Z goes to the negated NozzleVisionZ.
                    if (controler.SPTP(ZAxis, -owner.NozzleVisionZ, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionTestCounter = 0;

                        this.labelArrow1.Location = new Point(labelArrow1.Location.X,
                                                            labelStep4.Location.Y + labelStep4.Size.Height / 2 - labelArrow1.Size.Height / 2);

                        VisionOffsetTestState = VisionOffsetTestStateType.Stage11;
                    }

                    break;

                case VisionOffsetTestStateType.Stage11:
                    // Uses the same five-tick settle and camera trigger as Stage5, this time for
                    // nozzle 2.
                    if (RunVisionDelayCounter == 0)
                    {
                        RunVisionDelayCounter = 5;
                    }

                    RunVisionDelayCounter--;

                    if (RunVisionDelayCounter == 0)
                    {
                        if (owner.mVision1.Camera1 != null)
                        {
                            owner.mVision1.CompThreshold = (int)owner.VisionValueNozzle;

                            owner.HeartBeatBackup = owner.mVision1.HeartBeat;
                            owner.mVision1.CheckNozzleRun();

                            VisionOffsetTestState = VisionOffsetTestStateType.Stage12;
                        }
                        else
                        {
                            new MyMessageBox(this, LocStrings.GetString("labelNotConnectCamera"), this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2).Show();
                            VisionOffsetTestState = VisionOffsetTestStateType.None;
                        }
                    }

                    break;

                case VisionOffsetTestStateType.Stage12:
                    if (owner.HeartBeatBackup != owner.mVision1.HeartBeat)
                    {
                        VisionCenterX[VisionTestCounter] = owner.mVision1.CompOffsetW1;
                        VisionCenterY[VisionTestCounter] = owner.mVision1.CompOffsetH1;

                        VisionTestCounter++;

                        if (VisionTestCounter >= VisionTestNum)
                        {
                            VisionOffsetTestState = VisionOffsetTestStateType.Stage14;
                        }
                        else
                        {
                            VisionOffsetTestState = VisionOffsetTestStateType.Stage13;
                        }
                    }

                    break;

                case VisionOffsetTestStateType.Stage13:
                    // Uses the same angle sequence as Stage7, applied to A2.
                    if (controler.SPTP(A2Axis, VisionTestCounter * 45 - 135, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        VisionOffsetTestState = VisionOffsetTestStateType.Stage11;
                    }

                    break;

                case VisionOffsetTestStateType.Stage14:
                    if (controler.SPTP(A2Axis, 0, CmdType.CMD_PTP_IMM) == CmdResultType.Done)
                    {
                        // Averages the eight samples from the second pass, which replaced nozzle
                        // 1's samples in the shared buffers.
                        Nozzle2CenterOffsetX = this.VisionCenterX.Average();
                        Nozzle2CenterOffsetY = this.VisionCenterY.Average();

                        labelStep4.Text =
                        LocRM.GetString("labelStep4.Text") + "(" +
                        Nozzle2CenterOffsetX.ToString("F2") + "," +
                        Nozzle2CenterOffsetY.ToString("F2") + ")";

                        //return to place
                        controler.SPTP(ZAxis, 0, CmdType.CMD_PTP_IMM);

                        VisionOffsetTestState = VisionOffsetTestStateType.OK;
                    }

                    break;

                case VisionOffsetTestStateType.OK:
                    // Sets IsTestDone and returns to None, so the next tick's None branch
                    // re-enables OK and stops the timer.
                    IsTestDone = true;

                    VisionOffsetTestState = VisionOffsetTestStateType.None;
                    break;
            }
        }

    }
}
