/*
 * Walks the X and Y axes of a TcpControler through a homing sequence and shows its progress. A
 * timer tick mirrors the four LMT flags into LED images and the two axis states into text. It then
 * advances one state machine per axis: move toward LMT+, back off in steps of 5 until it clears,
 * move forward until it sets again, halt, and write the configured home position. Start only arms
 * Y, and X is armed when Y's position write succeeds, so the axes home one after the other. Stop
 * drops unfinished axes to None, and closing the form halts every axis.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SucfaceMount
{
    public partial class GoHomeForm : Form
    {
        /// <summary>
        /// Progress of one axis. None is the idle state and, as the enum default, the value both
        /// axes hold when the form opens. Stage1 to OK are homing steps, and Done marks a
        /// successful position write.
        /// </summary>
        private enum HomeStateType
        { None, Stage1, Stage2, Stage3, OK, Done };

        /// <summary>
        /// Supplies the localized "GoHoming" and "Done" texts shown in the two state labels.
        /// </summary>
        System.Resources.ResourceManager LocStrings = new System.Resources.ResourceManager(typeof(MyStrings));

        private TcpControler controler;

        /// <summary>
        /// Changed by the buttons and by the state machines in timerUI_Tick, and read there on
        /// every tick to pick the label text and the next motion command.
        /// </summary>
        private HomeStateType XState, YState;
        /// <summary>
        /// Last limit flags read from controler. The state machines test these cached copies, which
        /// are refreshed at the top of the same tick, rather than the controller properties.
        /// </summary>
        private bool XLMTP, XLMTN, YLMTP, YLMTN;
        public double HomePosX, HomePosY;
        /// <summary>
        /// True while timerUI_Tick is inside its motion part, so a tick that arrives before that
        /// part finishes only refreshes the display.
        /// </summary>
        private bool IsEnter;
        private int SpeedBackUp = 3;

        /// <summary>
        /// Keeps the controller and the target coordinates; x and y are later written as the axis
        /// positions through WritePos once each axis has found its limit.
        /// </summary>
        public GoHomeForm(TcpControler c, double x, double y)
        {
            InitializeComponent();

            controler = c;
            HomePosX = x;
            HomePosY = y;
        }

        private void GoHomeForm_Load(object sender, EventArgs e)
        {
            // Each LED starts from the controller's current flag, and the cached copy is set to
            // match, so the first tick redraws nothing unless the flag has changed since.
            if (controler.XLMTP)
            {
                this.labelXLimitP.Image = global::SucfaceMount.Resource.RedLED;
            }
            else
            {
                this.labelXLimitP.Image = global::SucfaceMount.Resource.TransparentLED;
            }
            XLMTP = controler.XLMTP;

            if (controler.XLMTN)
            {
                this.labelXLimitN.Image = global::SucfaceMount.Resource.RedLED;
            }
            else
            {
                this.labelXLimitN.Image = global::SucfaceMount.Resource.TransparentLED;
            }
            XLMTN = controler.XLMTN;

            if (controler.YLMTP)
            {
                this.labelYLimitP.Image = global::SucfaceMount.Resource.RedLED;
            }
            else
            {
                this.labelYLimitP.Image = global::SucfaceMount.Resource.TransparentLED;
            }
            YLMTP = controler.YLMTP;

            if (controler.YLMTN)
            {
                this.labelYLimitN.Image = global::SucfaceMount.Resource.RedLED;
            }
            else
            {
                this.labelYLimitN.Image = global::SucfaceMount.Resource.TransparentLED;
            }
            YLMTN = controler.YLMTN;

            // This sets speed grade 4 at full scale before any motion, and the timer is enabled
            // only after that. The state machine does nothing until Start moves Y out of None.
            controler.WriteSpeed_IMM(4, 100);
            timerUI.Enabled = true;
        }

        /// <summary>
        /// Closing runs GoHomeForm_FormClosing, which stops the timer and halts all axes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on each timerUI interval. It refreshes the LEDs and state labels, then steps X and
        /// then Y once. Each axis step issues at most one controller command, so a full homing run
        /// spans many ticks.
        /// </summary>
        private void timerUI_Tick(object sender, EventArgs e)
        {
            // An image is only reassigned when a flag differs from its cached value, and the cache
            // is then updated.
            if (controler.XLMTP != XLMTP)
            {
                if (controler.XLMTP)
                {
                    this.labelXLimitP.Image = global::SucfaceMount.Resource.RedLED;
                }
                else
                {
                    this.labelXLimitP.Image = global::SucfaceMount.Resource.TransparentLED;
                }
                XLMTP = controler.XLMTP;
            }

            if (controler.XLMTN != XLMTN)
            {
                if (controler.XLMTN)
                {
                    this.labelXLimitN.Image = global::SucfaceMount.Resource.RedLED;
                }
                else
                {
                    this.labelXLimitN.Image = global::SucfaceMount.Resource.TransparentLED;
                }
                XLMTN = controler.XLMTN;
            }

            if (controler.YLMTP != YLMTP)
            {
                if (controler.YLMTP)
                {
                    this.labelYLimitP.Image = global::SucfaceMount.Resource.RedLED;
                }
                else
                {
                    this.labelYLimitP.Image = global::SucfaceMount.Resource.TransparentLED;
                }
                YLMTP = controler.YLMTP;
            }

            if (controler.YLMTN != YLMTN)
            {
                if (controler.YLMTN)
                {
                    this.labelYLimitN.Image = global::SucfaceMount.Resource.RedLED;
                }
                else
                {
                    this.labelYLimitN.Image = global::SucfaceMount.Resource.TransparentLED;
                }
                YLMTN = controler.YLMTN;
            }

            // The dot count shows how far the axis has gone, from one dot for Stage1 up to four
            // for OK.
            switch (XState)
            {
                case HomeStateType.None:
                    labelXState.Text = "...";
                    break;
                case HomeStateType.Stage1:
                    labelXState.Text = LocStrings.GetString("GoHoming") + ".";
                    break;
                case HomeStateType.Stage2:
                    labelXState.Text = LocStrings.GetString("GoHoming") + "..";
                    break;
                case HomeStateType.Stage3:
                    labelXState.Text = LocStrings.GetString("GoHoming") + "...";
                    break;
                case HomeStateType.OK:
                    labelXState.Text = LocStrings.GetString("GoHoming") + "....";
                    break;
                case HomeStateType.Done:
                    labelXState.Text = LocStrings.GetString("Done");
                    break;
            }

            switch (YState)
            {
                case HomeStateType.None:
                    labelYState.Text = "...";
                    break;
                case HomeStateType.Stage1:
                    labelYState.Text = LocStrings.GetString("GoHoming") + ".";
                    break;
                case HomeStateType.Stage2:
                    labelYState.Text = LocStrings.GetString("GoHoming") + "..";
                    break;
                case HomeStateType.Stage3:
                    labelYState.Text = LocStrings.GetString("GoHoming") + "...";
                    break;
                case HomeStateType.OK:
                    labelYState.Text = LocStrings.GetString("GoHoming") + "....";
                    break;
                case HomeStateType.Done:
                    labelYState.Text = LocStrings.GetString("Done");
                    break;
            }

            // A pass that finds IsEnter set skips the motion part, so two passes never step the
            // state machines at the same time.
            if (IsEnter)
            {
                return;
            }

            IsEnter = true;

            // A move is only commanded while the axis reports AX_READY, which is treated as idle,
            // so commands are never stacked on a moving axis.
            switch (XState)
            {
                case HomeStateType.None:
                    // After Stop sets an axis to None, this halts it on every tick for as long as
                    // it does not report AX_READY.
                    if (controler.Status[TcpControler.XAxis] != TcpControler.AxisStateType.AX_READY)
                    {
                        controler.SHalt(TcpControler.XAxis);
                    }
                    break;
                case HomeStateType.Stage1:
                    if (XLMTP)
                    {// LMT+ is ON
                        XState = HomeStateType.Stage2;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.XAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            // This is a long move toward the positive limit. The axis is expected
                            // to hit LMT+ before reaching 1000. An Error result means the
                            // command failed, which drops the axis to None and halts it.
                            if (controler.SPTP(TcpControler.XAxis, 1000, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                XState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.Stage2:
                    if (!XLMTP)
                    {// LMT+ is OFF
                        XState = HomeStateType.Stage3;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.XAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            // Backs off 5 from the current position, for example from 312.0 to
                            // 307.0. This repeats on each idle tick until LMT+ clears, which moves
                            // the axis to Stage3.
                            if (controler.SPTP(TcpControler.XAxis, controler.PosMM[TcpControler.XAxis] - 5, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                XState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.Stage3:
                    if (XLMTP)
                    {// LMT+ is ON
                        XState = HomeStateType.OK;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.XAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            // Moves 100 forward from the current position, for example from 307.0
                            // to 407.0. When LMT+ sets again the state turns OK, and that state
                            // halts whatever remains of this move.
                            if (controler.SPTP(TcpControler.XAxis, controler.PosMM[TcpControler.XAxis] + 100, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                XState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.OK:
                    // A halt that reports Error drops the axis to None. Otherwise the state stays
                    // OK and is checked again on later ticks until the axis reports AX_READY.
                    if (controler.Status[TcpControler.XAxis] != TcpControler.AxisStateType.AX_READY)
                    {
                        if (controler.SHalt(TcpControler.XAxis) == CmdResultType.Error)
                        {
                            XState = HomeStateType.None;
                        }
                    }
                    else
                    {
                        // Only the X slot of datas is set. The other entries stay 0 and
                        // are passed with the XMark axis selector.
                        double[] datas = new double[6];

                        datas[TcpControler.XAxis] = HomePosX;
                        if (controler.WritePos(TcpControler.AxisType.XMark, datas))
                        {
                            // A false result from WritePos leaves the state at OK, so the write is
                            // tried again on the next tick.
                            controler.IsHomed = true;
                            XState = HomeStateType.Done;
                        }
                    }
                    break;
                case HomeStateType.Done:
                    break;
            }

            switch (YState)
            {
                case HomeStateType.None:
                    if (controler.Status[TcpControler.YAxis] != TcpControler.AxisStateType.AX_READY)
                    {
                        controler.SHalt(TcpControler.YAxis);
                    }
                    break;
                case HomeStateType.Stage1:
                    if (YLMTP)
                    {// LMT+ is ON
                        YState = HomeStateType.Stage2;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.YAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            if (controler.SPTP(TcpControler.YAxis, 1000, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                YState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.Stage2:
                    if (!YLMTP)
                    {// LMT+ is OFF
                        YState = HomeStateType.Stage3;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.YAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            // This is the same backing-off step as X Stage2, applied to the Y
                            // axis.
                            if (controler.SPTP(TcpControler.YAxis, controler.PosMM[TcpControler.YAxis] - 5, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                YState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.Stage3:
                    if (YLMTP)
                    {// LMT+ is ON
                        YState = HomeStateType.OK;
                    }
                    else
                    {
                        if (controler.Status[TcpControler.YAxis] == TcpControler.AxisStateType.AX_READY)
                        {
                            if (controler.SPTP(TcpControler.YAxis, controler.PosMM[TcpControler.YAxis] + 100, CmdType.CMD_PTP_IMM) == CmdResultType.Error)
                            {
                                YState = HomeStateType.None;
                            }
                        }
                    }
                    break;
                case HomeStateType.OK:
                    if (controler.Status[TcpControler.YAxis] != TcpControler.AxisStateType.AX_READY)
                    {
                        if (controler.SHalt(TcpControler.YAxis) == CmdResultType.Error)
                        {
                            YState = HomeStateType.None;
                        }
                    }
                    else
                    {
                        double[] datas = new double[6];

                        // Only the Y slot of datas is set, and YMark selects which entry
                        // is written.
                        datas[TcpControler.YAxis] = HomePosY;
                        if (controler.WritePos(TcpControler.AxisType.YMark, datas))
                        {
                            // X is only armed when it is idle or already done, so an X run that is
                            // under way is not restarted.
                            if (XState == HomeStateType.None || XState == HomeStateType.Done)
                            {
                                XState = HomeStateType.Stage1;
                            }
                            // Y becomes Done only after its write succeeds. A failed write keeps Y
                            // at OK and leaves X unarmed.
                            YState = HomeStateType.Done;
                        }
                    }
                    break;
                case HomeStateType.Done:
                    break;
            }

            // Clearing the flag lets the next tick step the state machines again.
            IsEnter = false;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Only Y is started here, because X is chained from Y's completion. A press while
            // homing is already under way is ignored; a homed axis is homed again.
            if (YState == HomeStateType.None || YState == HomeStateType.Done)
            {
                // This re-applies speed grade 4 before every start, in case it was changed
                // since the dialog loaded.
                controler.WriteSpeed_IMM(4, 100);
                // The next tick sees Stage1 and sends Y's first move toward LMT+.
                YState = HomeStateType.Stage1;
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // Done is also reset to None, while OK is kept, so an axis that is halting or writing
            // its home position still finishes on later ticks.
            if (XState != HomeStateType.None && XState != HomeStateType.OK)
            {
                XState = HomeStateType.None;
            }
            if (YState != HomeStateType.None && YState != HomeStateType.OK)
            {
                YState = HomeStateType.None;
            }
        }

        private void GoHomeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped before the halt, so no later tick can command new motion after
            // every axis has been halted.
            timerUI.Enabled = false;
            controler.MHalt(TcpControler.AxisType.AxisAll);
        }
    }
}
