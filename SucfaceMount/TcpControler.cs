/*
 * Drives a six-axis motion controller over a single TCP connection using small binary command
 * frames. Each frame starts with a command byte that the controller must echo back, and most
 * frames carry an axis bit mask in byte 2 and little-endian 32-bit values from byte 4 onward.
 * Immediate commands go out at once through SendAndReceive. Queued commands are added to
 * SendBuffers and are sent later by SendQueueCmd, only while FreeBufNum, which Update refreshes
 * from the controller's status reply, shows free slots. Output flags are set locally and take
 * effect only when SetDO_IMM or SetDO_QUEUE packs them into a frame. Update fills the input flags,
 * positions and axis states.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace SucfaceMount
{
    /// <summary>
    /// Holds the connection, a local mirror of the controller's outputs, inputs and positions, and
    /// the command queue. The owner form must be set before any path that can show a message box or
    /// read a vision offset.
    /// </summary>
    public class TcpControler
    {
        /// <summary>
        /// Axis indices used in every six-entry array and frame, in the order F, Z, X, A1, Y, A2.
        /// Each index is also the bit position of that axis in AxisType.
        /// </summary>
        public const int FAxis = 0;
        public const int ZAxis = 1;
        public const int XAxis = 2;
        public const int A1Axis = 3;
        public const int YAxis = 4;
        public const int A2Axis = 5;
        /// <summary>
        /// Supplies the localized texts for the connection-failure and send-failure message boxes.
        /// </summary>
        private System.Resources.ResourceManager LocStrings = new System.Resources.ResourceManager(typeof(MyStrings));
        /// <summary>
        /// Replaced on every new connection attempt and set to null after a failed attempt or
        /// CloseConnect, which IsConnected treats as disconnected.
        /// </summary>
        private System.Net.Sockets.TcpClient tcpClient;
        private System.Net.Sockets.NetworkStream tcpStream;
        /// <summary>
        /// Passed to IPAddress(long), which takes the least significant byte as the first octet of
        /// the address.
        /// </summary>
        public uint IpAdd;
        public uint Port;
        /// <summary>
        /// Chooses whether Update reports X and Y as raw nozzle positions or with the main form's
        /// vision offsets added.
        /// </summary>
        public enum PosShowType
        {
            NozzlePosShow,
            VisionPosShow
        }
        public PosShowType PosShow = PosShowType.NozzlePosShow;
        bool do_Laser = false;
        /// <summary>
        /// Stored only; no method here reads it.
        /// </summary>
        public int speedValue = 1;
        public int speedValueGrade = 1;
        bool do_Vacuum = false;
        bool do_Vacuum2 = false;
        bool do_Blowing = false;
        bool do_Blowing2 = false;
        bool do_Pump = false;
        bool do_LED1 = false;
        bool do_LED2 = false;
        bool do_LED3 = false;
        bool do_LED4 = false;
        bool do_LED5 = false;
        bool do_LED_Vision = false;
        bool do_Buzzer;
        bool do_Prick;
        /// <summary>
        /// Number of free command slots on the controller. Update sets it from the status reply,
        /// and SendQueueCmd counts it down by one for each frame it sends.
        /// </summary>
        public int FreeBufNum;
        /// <summary>
        /// Limit inputs from bits 0–3 of status byte 8, read active-high, unlike the DI_ fields
        /// that follow.
        /// </summary>
        public bool XLMTP;
        public bool XLMTN;
        public bool YLMTP;
        public bool YLMTN;
        /// <summary>
        /// Digital inputs decoded by Update. Each one reads true when its raw bit is 0.
        /// </summary>
        public bool DI_Pressure;
        public bool DI_PrickHomeForA;
        public bool DI_NozzleHomeForA;
        public bool DI_NozzleStack1;
        public bool DI_NozzleStack2;
        public bool DI_NozzleStack3;
        public bool DI_NozzleStack4;
        public bool DI_Button_Y_Down;
        public bool DI_Button_X_Up;
        public bool DI_Button_Step;
        public bool DI_Button_Pause;
        public bool DI_Button_Start;
        public bool DI_Button_X_Down;
        public bool DI_Button_Speed_Grade;
        public bool DI_Button_Y_Up;
        public bool DI_PrickHome;
        public bool DI_Pressure2;
        /// <summary>
        /// Last buffer control value the controller acknowledged through ControlCmdBuf.
        /// </summary>
        public ControlBufType ControlState;
        /// <summary>
        /// Last reported position per axis in whole pulses. The controller's value is divided by
        /// 1000 with truncation, so 1234567 becomes 1234.
        /// </summary>
        public int[] PosPulse = new int[6];
        /// <summary>
        /// PosPulse converted back to user units. Z uses the arc formula, and X and Y may include
        /// the vision offsets.
        /// </summary>
        public double[] PosMM = new double[6];
        /// <summary>
        /// Per-axis multiplier from user units to pulses. 10 on X gives 328.084, which rounds to
        /// 328 pulses. The Z entry is never used because Z goes through ZAxisHeightToPulse instead.
        /// </summary>
        public double[] EFAC = { 1.0, 1.0, 32.8084, 4.44444444444, 32.8084, 4.44444444444 };
        /// <summary>
        /// Motion state per axis, taken directly from one status byte each. A byte above 4 yields
        /// an unnamed value.
        /// </summary>
        public enum AxisStateType : short
        {
            AX_READY,
            AX_PTP_STARTING,
            AX_PTP_MOTION,
            AX_PTP_HALTING,
            AX_PTP_STOPPING
        }
        /// <summary>
        /// Filled by Update from status bytes 36–41.
        /// </summary>
        public AxisStateType[] Status = new AxisStateType[6];
        /// <summary>
        /// Acceleration per axis (row) and speed grade (column 0–11) sent by WriteSpeed.
        /// DecDictionary uses the same layout for deceleration.
        /// </summary>
        private int[,] AccDictionary = new int[,] {
                    { 3, 3, 3, 3, 3, 3, 4, 4, 4, 5, 5, 5 },  //FAxis 0
                    { 3, 3, 3, 3, 3, 3, 4, 4, 5, 5, 6, 6 },  //ZAxis 1
                    { 3, 4, 5, 3, 3, 3, 3, 4, 4, 4, 5, 6 },  //XAxis 2
                    { 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 },  //A1Axis 3
                    { 3, 4, 5, 3, 3, 3, 3, 4, 4, 4, 5, 6 },  //YAxis 4
                    { 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 }   //A2Axis 5
							};
        private int[,] DecDictionary = new int[,] {
                    { 3, 3, 3, 3, 3, 3, 4, 4, 4, 5, 5, 5 },  //FAxis 0
                    { 3, 3, 3, 3, 3, 3, 4, 4, 5, 5, 6, 6 },  //ZAxis 1
                    { 3, 4, 5, 3, 3, 3, 3, 4, 4, 4, 5, 6 },  //XAxis 2
                    { 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 },  //A1Axis 3
                    { 3, 4, 5, 3, 3, 3, 3, 4, 4, 4, 5, 6 },  //YAxis 4
                    { 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 }   //A2Axis 5
							};
        /// <summary>
        /// Base velocity per axis and grade, scaled by the percentage passed to WriteSpeed before
        /// it is sent.
        /// </summary>
        private int[,] VelDictionary = new int[,] {
                    { 1000,  1500,  2000,  3000,  4000,  4500,  5000,  5000,  5500,  6000,  7000,  8000, },  //FAxis 0
                    { 1,     500,   1000,  2000,  3000,  4000,  5000,  7000,  9000,  11000, 14000, 17000, },  //ZAxis 1
                    { 1,     500,   1500,  2500,  5000,  9000,  12000, 15000, 17000, 18000, 19000, 20000, },  //XAxis 2
                    { 500,   1000,  2000,  3000,  4000,  5000,  7000,  9000,  11000, 14000, 17000, 20000, },  //A1Axis 3
                    { 1,     500,   1500,  2500,  5000,  9000,  12000, 15000, 17000, 18000, 19000, 20000, },  //YAxis 4
                    { 500,   1000,  2000,  3000,  4000,  5000,  7000,  9000,  11000, 14000, 17000, 20000, }   //A2Axis 5
							};
        #region Properties
        public int SpeedValue
        {
            get
            {
                return speedValue;
            }
            set
            {
                speedValue = value;
            }
        }

        /// <summary>
        /// Setting the grade also selects the speed LEDs, but they reach the hardware only on the
        /// next SetDO call.
        /// </summary>
        public int ManualSpeedGrade
        {
            get
            {
                return speedValueGrade;
            }
            set
            {
                speedValueGrade = value;
                // Grade 0 lights Speed1, and grades 1 and 2 both light Speed2. Any other value
                // leaves both LED flags as they were.
                switch (speedValueGrade)
                {
                    case 0:
                        DO_LED_Speed1 = true;
                        DO_LED_Speed2 = false;
                        break;
                    case 1:
                        DO_LED_Speed1 = false;
                        DO_LED_Speed2 = true;
                        break;
                    case 2:
                        DO_LED_Speed1 = false;
                        DO_LED_Speed2 = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Like the other DO_ properties, this only changes the local flag; SetDO_IMM or
        /// SetDO_QUEUE must be called to send it.
        /// </summary>
        public bool DO_Laser
        {
            get
            {
                return do_Laser;
            }
            set
            {
                do_Laser = value;
            }
        }

        public bool DO_Vacuum1
        {
            get
            {
                return do_Vacuum;
            }
            set
            {
                do_Vacuum = value;
            }
        }

        public bool DO_Vacuum2
        {
            get
            {
                return do_Vacuum2;
            }
            set
            {
                do_Vacuum2 = value;
            }
        }
        
        public bool DO_Blowing1
        {
            get
            {
                return do_Blowing;
            }
            set
            {
                do_Blowing = value;
            }
        }
        
        public bool DO_Blowing2
        {
            get
            {
                return do_Blowing2;
            }
            set
            {
                do_Blowing2 = value;
            }
        }

        public void SetDoVacumm(int axisNum,bool value)
        {
            // Only the A1 and A2 axes are served; any other index is ignored.
            if (axisNum == A1Axis)
                DO_Vacuum1 = value;
            else if (axisNum == A2Axis)
                DO_Vacuum2 = value;
        }
        public void SetDoBlowing(int axisNum, bool value)
        {
            if (axisNum == A1Axis)
                DO_Blowing1 = value;
            else if (axisNum == A2Axis)
                DO_Blowing2 = value;
        }

        public bool GetDiPressure(int axisNum)
        {
            if (axisNum == A1Axis)
                return DI_Pressure;
            else if (axisNum == A2Axis)
                return DI_Pressure2;
            // Any axis other than A1 or A2 reads as no pressure.
            return false;
        }
        public bool DO_Pump
        {
            get
            {
                return do_Pump;
            }
            set
            {
                do_Pump = value;
            }
        }

        /// <summary>
        /// Only the local flag changes here, and no SetDO frame packs it.
        /// </summary>
        public bool DO_LED_Connect
        {
            get
            {
                return do_LED1;
            }
            set
            {
                do_LED1 = value;
            }
        }

        public bool DO_LED_Working
        {
            get
            {
                return do_LED2;
            }
            set
            {
                do_LED2 = value;
            }
        }

        public bool DO_LED_Suspend
        {
            get
            {
                return do_LED3;
            }
            set
            {
                do_LED3 = value;
            }
        }

        public bool DO_LED_Speed1
        {
            get
            {
                return do_LED4;
            }
            set
            {
                do_LED4 = value;
            }
        }
        public bool DO_LED_Speed2
        {
            get
            {
                return do_LED5;
            }
            set
            {
                do_LED5 = value;
            }
        }
        public bool DO_LED_Vision
        {
            get
            {
                return do_LED_Vision;
            }
            set
            {
                do_LED_Vision = value;
            }
        }

        public bool DO_Buzzer
        {
            get
            {
                return do_Buzzer ;
            }

            set
            {
                do_Buzzer = value;
            }
        }

        public bool DO_Prick
        {
            get
            {
                return do_Prick;
            }

            set
            {
                do_Prick = value;
            }
        }
        /// <summary>
        /// TcpClient.Connected reflects the socket state as of the last I/O operation, so a dropped
        /// link may only show up after a send or read fails.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (tcpClient != null)
                    return tcpClient.Connected;
                else
                    return false;
            }
        }

        /// <summary>
        /// Backed by controller parameter 500: writing stores 1 or 0, and reading reports any
        /// non-zero value as homed.
        /// </summary>
        public bool IsHomed
        {
            set
            {
                // One extra write attempt if the first fails; the result of the second attempt is
                // not checked.
                if (!WriteParam(500, (value == true) ? 1 : 0))
                {
                    WriteParam(500, (value == true) ? 1 : 0);
                }
            }

            get
            {
                int result;
                // A failed read is reported as not homed rather than as an error.
                if (!ReadParam(500, out result))
                {
                    return false;
                }
                else
                {
                    return (result!=0) ? true : false;
                }
            }
        }


        #endregion
        /// <summary>
        /// Bit mask of axes used in byte 2 of motion frames. All six axes together give 0x3F, which
        /// fits in that byte.
        /// </summary>
        [Flags]
        public enum AxisType : short
        {
            Null = 0,
            FMark = (1 << FAxis),
            ZMark = (1 << ZAxis),
            XMark = (1 << XAxis),
            A1Mark = (1 << A1Axis),
            YMark = (1 << YAxis),
            A2Mark = (1 << A2Axis),
            AxisAll = (FMark | ZMark | XMark | A1Mark | YMark | A2Mark)
        }

        /// <summary>
        /// Static, so every instance shares one connect result and one signal. The callback writes
        /// the flag before it sets the event that ConnectTo waits on.
        /// </summary>
        private static bool IsConnectionSuccessful = false;
        private static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
        //Connect to a TCP Server. Blocking method.        
        private bool ConnectTo(uint ipAdd, uint port, int timeoutMSec)
        {
            // An open connection is reused, so repeated calls cost nothing while connected.
            if (tcpClient != null && tcpClient.Connected == true)
            {
                return true;
            }
            // The 100 ms send and receive timeouts make a stalled Read or Write throw instead of
            // blocking. NoDelay sends the small frames immediately without Nagle batching.
            tcpClient = new TcpClient();
            tcpClient.SendTimeout = 100;
            tcpClient.ReceiveTimeout = 100;
            tcpClient.NoDelay = true;

            // The event is cleared before BeginConnect, so a signal left over from an earlier
            // attempt cannot end this wait early.
            TimeoutObject.Reset();
            tcpClient.BeginConnect(new IPAddress(ipAdd), (int)port, new AsyncCallback(CallBackMethod), tcpClient);
            // Succeeds only if the callback ran within the timeout and EndConnect did not throw.
            // On timeout, the client is closed while the connect may still be pending.
            if (TimeoutObject.WaitOne(timeoutMSec, false) &&
                IsConnectionSuccessful == true)
            {
                tcpStream = tcpClient.GetStream();
                // A stream that cannot both read and write is useless for the echo protocol, so
                // the connection is dropped.
                if (tcpStream.CanWrite == false ||
                    tcpStream.CanRead == false)
                {
                    tcpStream.Close();
                    tcpClient.Close();
                    tcpClient = null;
                    return false;
                }

                return true;
            }
            else
            {
                tcpClient.Close();
                tcpClient = null;
                return false;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread when the asynchronous connect finishes. It records the
        /// outcome in the shared flag.
        /// </summary>
        private static void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                IsConnectionSuccessful = false;
                TcpClient tcpclient = asyncresult.AsyncState as TcpClient;

                // After ConnectTo closes the client on timeout, Client may be null. The attempt
                // then counts as failed without calling EndConnect.
                if (tcpclient.Client != null)
                {
                    tcpclient.EndConnect(asyncresult);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception)
            {
                IsConnectionSuccessful = false;
            }
            finally
            {
                // Always signals, even when EndConnect throws, so ConnectTo never waits longer
                // than its timeout.
                TimeoutObject.Set();
            }
        }

        /// <summary>
        /// Uses the stored address and port with a 100 ms connect timeout.
        /// </summary>
        public bool ConnectTo()
        {
            return ConnectTo(this.IpAdd, this.Port, 100);
        }

        /// <summary>
        /// Returns true at once when connected. Otherwise it tries once, then loops on the address
        /// dialog until a connection opens (true) or the user cancels (false). Every motion and I/O
        /// command reaches it through Send.
        /// </summary>
        public bool CheckConnect()
        {
            if (IsConnected == false)
            {
                if (ConnectTo(IpAdd, Port, 100))
                {
                    return true;
                }
                else
                {
                    // The message box and dialog are centred on owner, so owner must already be
                    // set here.
                    MyMessageBox MyMessBox = new MyMessageBox(this, LocStrings.GetString("labelConnectionFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2);
                    MyMessBox.ShowDialog();

                    IpConfig ipConfig = new IpConfig(IpAdd, Port);
                    ipConfig.Location = new Point(owner.Location.X + owner.Size.Width / 2 - ipConfig.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2 - ipConfig.Size.Height / 2);
                    // The user's address and port replace IpAdd and Port before each attempt, so a
                    // successful entry becomes the stored default.
                    do
                    {
                        DialogResult result = ipConfig.ShowDialog();
                        if (result != DialogResult.OK)
                        {
                            return false;
                        }

                        IpAdd = ipConfig.IpAdd;
                        Port = (uint)ipConfig.Port;
                        if (!ConnectTo(IpAdd, Port, 100))
                        {
                            new MyMessageBox(this, LocStrings.GetString("labelConnectionFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2).ShowDialog();
                        }

                    } while (IsConnected == false);
                }
            }
            return true;
        }

        /// <summary>
        /// Closes the stream and the client. The next command that sends reconnects through
        /// CheckConnect.
        /// </summary>
        public void CloseConnect()
        {
            // Close network stream
            if (tcpStream != null)
            {
                tcpStream.Close();
            }

            // Close TcpClient connection
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
        }

        /// <summary>
        /// Reconnects if needed, throws away any unread bytes, then writes the frame. Any exception
        /// from the stream becomes a false result.
        /// </summary>
        bool Send(byte[] SendBuffer)
        {
            if (!CheckConnect())
            {
                return false;
            }
            try
            {
                // Clearing stale bytes keeps a late reply to an earlier frame from being taken as
                // the answer to this one.
                if (tcpStream.DataAvailable)
                {
                    tcpStream.Read(new byte[tcpClient.Available], 0, tcpClient.Available);
                }
                tcpStream.Write(SendBuffer, 0, SendBuffer.Length);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Form used to position dialogs. Update casts it to MainForm when vision position display
        /// is on.
        /// </summary>
        public  System.Windows.Forms.Form owner;

        /// <summary>
        /// Reads at most the buffer's length in one call. An empty buffer or no pending data
        /// returns false.
        /// </summary>
        bool Receive(byte[] ReceiveBuffer)
        {
            if (!tcpStream.DataAvailable)
            {
                return false;
            }
            int BytesRead = tcpStream.Read(ReceiveBuffer, 0, ReceiveBuffer.Length);
            if (BytesRead == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries the exchange up to five times. Each try sends the frame, waits 2 ms, reads
        /// whatever has arrived, and if nothing has, waits 2 ms more and reads again. A reply
        /// counts only if its first byte echoes the command byte; a failed send ends the loop at
        /// once.
        /// </summary>
        bool SendAndReceive(byte[] SendBuffer, out byte[] ReceiveBuffer)
        {
            for (int i = 0; i < 5; i++)
            {
                if (!Send(SendBuffer))
                {
                    ReceiveBuffer = null;
                    return false;
                }

                // The buffer is sized to the bytes already received, so a reply that is still
                // arriving comes back short. That is why Update and ReadParam check the length.
                System.Threading.Thread.Sleep(2);
                ReceiveBuffer = new byte[tcpClient.Available];
                if (!Receive(ReceiveBuffer))
                {
                    System.Threading.Thread.Sleep(2);
                    ReceiveBuffer = new byte[tcpClient.Available];
                    if (!Receive(ReceiveBuffer))
                    {
                        continue;
                    }
                }
                // A reply to a different command is discarded, and the whole frame is sent again.
                if (ReceiveBuffer[0] != SendBuffer[0])
                {
                    continue;
                }
                return true;
            }
            ReceiveBuffer = null;
            return false;
        }

        /// <summary>
        /// Z uses an arc formula rather than a linear factor. Height = 17·sin(angle), with 1600
        /// pulses per full turn. Height 8.5 gives asin(0.5) = π/6, which is 1600/12 ≈ 133.3 pulses.
        /// Heights beyond ±17 make Math.Asin return NaN.
        /// </summary>
        double ZAxisHeightToPulse(double height)
        {
            double l = 17;
            double a = Math.Asin(height / l);
            return (a * 1600.0 / 2.0 / Math.PI);
        }

        /// <summary>
        /// Inverse of ZAxisHeightToPulse: 400 pulses is a quarter turn and gives sin(π/2)·17 = 17.
        /// </summary>
        double ZAxisPulseToHeight(double pulse)
        {
            double l = 17;
            double a = pulse * 2 * Math.PI / 1600;
            return (Math.Sin(a) * l);
        }
        
        /// <summary>
        /// Sends a raw pulse target for one axis immediately, with no unit conversion and no check
        /// of the current position. A failure shows a non-modal message, and nothing is returned.
        /// </summary>
        public void SPulse(int axisNum,int gPulse)
        {
            int[] goalPulse = new int[6];
            goalPulse[axisNum] = gPulse;
            AxisType axisMark = (AxisType)(1 << axisNum);
            byte[] SendBuffer = new byte[28];
            SendBuffer[0] = (byte)CmdType.CMD_PTP_IMM;
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)axisMark;
            SendBuffer[3] = 0;
            int i = 4;
            for (int j = 0; j < 6; j++)
            {
                // The controller takes positions multiplied by 1000, so targets must stay within
                // about ±2147483 pulses to fit an int.
                int temp = goalPulse[j] * 1000;
                SendBuffer[i++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[i++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[i++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[i++] = (byte)((temp >>24) & 0XFF);
            }
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                MyMessageBox MyMessBox = new MyMessageBox(this,LocStrings.GetString("sendCommandFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2);
                MyMessBox.Show();
            }
        }

        #region 缓存队列
        /// <summary>
        /// Compares the free slot count with 7 − value. With value 0, all seven slots must be free;
        /// with value 2, five are enough.
        /// </summary>
        public bool IsBufRunDone(int value)
        {
            return (FreeBufNum >= (7 - value) ? true : false);
        }
        public bool IsBufRunDone()
        {
            return IsBufRunDone(0);
        }


        #endregion
        #region PTP位置命令
        /// <summary>
        /// Rounds the target to pulses the same way the motion commands do, so 10 on X (328.084)
        /// matches a reported 328.
        /// </summary>
        public bool InPos(int Axis, double pos)
        {
            return (Math.Round(pos * EFAC[Axis]) == this.PosPulse[Axis]);
        }
        /// <summary>
        /// Builds a motion frame for the masked axes and adds it to SendBuffers without sending it.
        /// Unlike MPTP_IMM, it keeps axes that are already at their goal. cmdType becomes the
        /// frame's command byte.
        /// </summary>
        public CmdResultType MPTP_QUEUE(AxisType axisMark, double[] goal, CmdType cmdType)
        {
            int[] goalPulse = new int[6];
            if ((axisMark & AxisType.FMark) == AxisType.FMark)
            {
                goalPulse[FAxis] = (int)Math.Round(goal[FAxis] * EFAC[FAxis]);

            }
            if ((axisMark & AxisType.A1Mark) == AxisType.A1Mark)
            {
                goalPulse[A1Axis] = (int)Math.Round(goal[A1Axis] * EFAC[A1Axis]);
            }

            if ((axisMark & AxisType.A2Mark) == AxisType.A2Mark)
            {
                goalPulse[A2Axis] = (int)Math.Round(goal[A2Axis] * EFAC[A2Axis]);

            }

            if ((axisMark & AxisType.ZMark) == AxisType.ZMark)
            {
                // Z goals are heights converted by the arc formula, not multiplied by EFAC.
                goalPulse[ZAxis] = (int)Math.Round(ZAxisHeightToPulse(goal[ZAxis]));
            }


            if ((axisMark & AxisType.XMark) == AxisType.XMark)
            {
                goalPulse[XAxis] = (int)Math.Round(goal[XAxis] * EFAC[XAxis]);
            }

            if ((axisMark & AxisType.YMark) == AxisType.YMark)
            {
                goalPulse[YAxis] = (int)Math.Round(goal[YAxis] * EFAC[YAxis]);
            }


            // An empty mask adds nothing to the queue and still reports Done.
            if (axisMark == AxisType.Null)
            {
                return CmdResultType.Done;
            }
            // Frame layout, 28 bytes: command, 0, axis mask, 0, then six 32-bit little-endian
            // targets ×1000 in axis index order. Unmasked axes carry 0.
            byte[] SendBuffer = new byte[28];
            SendBuffer[0] = (byte)cmdType;
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)axisMark;
            SendBuffer[3] = 0x00;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                int temp = goalPulse[i] * 1000;
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >>24) & 0XFF);
            }
            // SendQueueCmd sends queued frames in the order they were added.
            SendBuffers.Add(SendBuffer);
            return CmdResultType.Done;
        }

        /// <summary>
        /// Sends a motion frame at once. Axes whose rounded goal already equals the last pulse
        /// position from Update are first removed from the mask. Returns Done when nothing is left
        /// to move, Doing once the controller has echoed the frame, and Error after showing a
        /// message.
        /// </summary>
        public CmdResultType MPTP_IMM(AxisType axisMark, double[] goal)
        {
            int[] goalPulse = new int[6];
            if ((axisMark & AxisType.FMark) == AxisType.FMark)
            {
                goalPulse[FAxis] = (int)Math.Round(goal[FAxis] * EFAC[FAxis]);
                // Relies on PosPulse being current, so Update should have run since the last move.
                if (goalPulse[FAxis] == this.PosPulse[FAxis])
                {
                    axisMark &= ~AxisType.FMark;
                }
            }
            if ((axisMark & AxisType.A1Mark) == AxisType.A1Mark)
            {
                goalPulse[A1Axis] = (int)Math.Round(goal[A1Axis] * EFAC[A1Axis]);
                if (goalPulse[A1Axis] == this.PosPulse[A1Axis])
                {
                    axisMark &= ~AxisType.A1Mark;
                }
            }

            if ((axisMark & AxisType.A2Mark) == AxisType.A2Mark)
            {
                goalPulse[A2Axis] = (int)Math.Round(goal[A2Axis] * EFAC[A2Axis]);
                if (goalPulse[A2Axis] == this.PosPulse[A2Axis])
                {
                    axisMark &= ~AxisType.A2Mark;
                }
            }

            if ((axisMark & AxisType.ZMark) == AxisType.ZMark)
            {
                goalPulse[ZAxis] = (int)Math.Round(ZAxisHeightToPulse(goal[ZAxis]));
                if (goalPulse[ZAxis] == this.PosPulse[ZAxis])
                {
                    axisMark &= ~AxisType.ZMark;
                }
            }


            if ((axisMark & AxisType.XMark) == AxisType.XMark)
            {
                goalPulse[XAxis] = (int)Math.Round(goal[XAxis] * EFAC[XAxis]);
                if (goalPulse[XAxis] == this.PosPulse[XAxis])
                {
                    axisMark &= ~AxisType.XMark;
                }
            }

            if ((axisMark & AxisType.YMark) == AxisType.YMark)
            {
                goalPulse[YAxis] = (int)Math.Round(goal[YAxis] * EFAC[YAxis]);
                if (goalPulse[YAxis] == this.PosPulse[YAxis])
                {
                    axisMark &= ~AxisType.YMark;
                }
            }


            // Every requested axis was already in place, so no frame is sent.
            if (axisMark == AxisType.Null)
            {
                return CmdResultType.Done;
            }
            byte[] SendBuffer = new byte[28];
            SendBuffer[0] = (byte)(CmdType.CMD_PTP_IMM);
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)axisMark;
            SendBuffer[3] = 0x00;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                int temp = goalPulse[i] * 1000;
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                MyMessageBox MyMessBox = new MyMessageBox(this,LocStrings.GetString("sendCommandFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2);
                MyMessBox.Show();
                return CmdResultType.Error;
            }

            // Doing means only that the controller accepted the frame. Completion has to be seen
            // through Status and PosPulse from later Update calls.
            return CmdResultType.Doing;
        }

        /// <summary>
        /// Fills only the chosen axis of a zeroed goal array. CMD_PTP_IMM goes through MPTP_IMM,
        /// and any other command type is queued with that type.
        /// </summary>
        public CmdResultType SPTP(int axisNum, double goal, CmdType cmdType)
        {
            double[] pos = new double[6];
            pos[axisNum] = goal;
            if (cmdType == CmdType.CMD_PTP_IMM)
            {
                return MPTP_IMM((AxisType)(1 << axisNum), pos);
            }
            else
            {
                return MPTP_QUEUE((AxisType)(1 << axisNum), pos, cmdType);
            }
        }

        /// <summary>
        /// Same routing as SPTP for two axes. If both indices are the same, the second goal wins
        /// and only one bit is set.
        /// </summary>
        public CmdResultType DPTP(int axisNum1,int axisNum2,double goal1, double goal2, CmdType cmdType)
        {
            double[] pos = new double[6];
            pos[axisNum1] = goal1;
            pos[axisNum2] = goal2;
            if (cmdType == CmdType.CMD_PTP_IMM)
            {
                return MPTP_IMM((AxisType)((1 << axisNum1)|(1<<axisNum2)), pos);
            }
            else
            {
                return MPTP_QUEUE((AxisType)((1 << axisNum1) | (1 << axisNum2)), pos, cmdType);
            }
        }

        /// <summary>
        /// Three-axis form of DPTP.
        /// </summary>
        public CmdResultType TPTP(int axisNum1,int axisNum2,int axisNum3, double goal1, double goal2, double goal3, CmdType cmdType)
        {
            double[] pos = new double[6];
            pos[axisNum1] = goal1;
            pos[axisNum2] = goal2;
            pos[axisNum3] = goal3;
            if (cmdType == CmdType.CMD_PTP_IMM)
            {
                return MPTP_IMM((AxisType)((1 << axisNum1) | (1 << axisNum2)|(1<<axisNum3)), pos);
            }
            else
            {
                return MPTP_QUEUE((AxisType)((1 << axisNum1) | (1 << axisNum2) | (1 << axisNum3)), pos, cmdType);
            }
        }

        /// <summary>
        /// Four-axis form of DPTP.
        /// </summary>
        public CmdResultType FPTP(int axisNum1, int axisNum2, int axisNum3, int axisNum4,double goal1, double goal2, double goal3, double goal4, CmdType cmdType)
        {
            double[] pos = new double[6];
            pos[axisNum1] = goal1;
            pos[axisNum2] = goal2;
            pos[axisNum3] = goal3;
            pos[axisNum4] = goal4;
            if (cmdType == CmdType.CMD_PTP_IMM)
            {
                return MPTP_IMM((AxisType)((1 << axisNum1) | (1 << axisNum2) | (1 << axisNum3)|(1<<axisNum4)), pos);
            }
            else
            {
                return MPTP_QUEUE((AxisType)((1 << axisNum1) | (1 << axisNum2) | (1 << axisNum3) | (1 << axisNum4)), pos, cmdType);
            }
        }

        /// <summary>
        /// Sends a 4-byte halt frame for the masked axes immediately. A failure shows a non-modal
        /// message and returns Error.
        /// </summary>
        public CmdResultType MHalt(AxisType axisMark)
        {
            byte[] SendBuffer = new byte[4]; 
            SendBuffer[0] = (byte)(CmdType.CMD_HALT_IMM);
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)axisMark;
            SendBuffer[3] = 0x00;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                MyMessageBox MyMessBox = new MyMessageBox(this,LocStrings.GetString("sendCommandFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2);
                MyMessBox.Show();
                return CmdResultType.Error;
            }
            return CmdResultType.Done;
        }

        public CmdResultType SHalt(int axisNum)
        {
            return MHalt((AxisType)(1 << axisNum));
        }

        #endregion


        #region 刷新控制状态

        /// <summary>
        /// Polls the controller's status and refreshes FreeBufNum, the inputs, the positions and
        /// the axis states in that order. Nothing changes when the exchange fails.
        /// </summary>
        public CmdResultType Update()
        {
            // The reply must be at least 42 bytes long for the reads below. A reply that has only
            // partly arrived counts as an error.
            byte[] SendBuffer = new byte[4]; 
            SendBuffer[0] = (byte)(CmdType.CMD_UPDATE_IMM);
            SendBuffer[1] = 0;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer) || ReceiveBuffer.Length < 42)
            {
                return CmdResultType.Error;
            }
            // Byte 2 is a count that the controller reports in two forms. With the high bit clear,
            // 2 becomes 7 − 2 = 5 free slots. With it set, the result is 255 − byte, so 0xFE
            // becomes 1 and 0xFF becomes 0.
            if ((ReceiveBuffer[2] & 0x80) == 0)
            {
                FreeBufNum = 7 - ReceiveBuffer[2];
            }
            else
            {
                FreeBufNum = (byte)(-1 - ReceiveBuffer[2]);
            }
            // Limit inputs are active-high: a set bit means the limit is hit.
            XLMTP = (((ReceiveBuffer[8] & (0x1 << 0)) == (0x1 << 0)) ? true : false);
            XLMTN = (((ReceiveBuffer[8] & (0x1 << 1)) == (0x1 << 1)) ? true : false);
            YLMTP = (((ReceiveBuffer[8] & (0x1 << 2)) == (0x1 << 2)) ? true : false);
            YLMTN = (((ReceiveBuffer[8] & (0x1 << 3)) == (0x1 << 3)) ? true : false);
            // From here on, inputs are active-low: a cleared bit is reported as true.
            DI_Pressure = (((ReceiveBuffer[8] & (0x1 << 4)) == (0x1 << 4)) ? false : true);
            DI_NozzleHomeForA = (((ReceiveBuffer[8] & (0x1 << 5)) == (0x1 << 5)) ? false : true);
            DI_PrickHomeForA = (((ReceiveBuffer[8] & (0x1 << 6)) == (0x1 << 6)) ? false : true);
            DI_NozzleStack1 = (((ReceiveBuffer[8] & (0x1 << 7)) == (0x1 << 7)) ? false : true);
            DI_NozzleStack2 = (((ReceiveBuffer[9] & (0x1 << 0)) == (0x1 << 0)) ? false : true);
            DI_NozzleStack3 = (((ReceiveBuffer[9] & (0x1 << 1)) == (0x1 << 1)) ? false : true);
            DI_NozzleStack4 = (((ReceiveBuffer[9] & (0x1 << 2)) == (0x1 << 2)) ? false : true);
            DI_Button_Y_Down = (((ReceiveBuffer[9] & (0x1 << 3)) == (0x1 << 3)) ? false : true);
            DI_Button_X_Up = (((ReceiveBuffer[9] & (0x1 << 4)) == (0x1 << 4)) ? false : true);
            DI_Button_Step = (((ReceiveBuffer[9] & (0x1 << 5)) == (0x1 << 5)) ? false : true);
            DI_Button_Pause = (((ReceiveBuffer[9] & (0x1 << 6)) == (0x1 << 6)) ? false : true);
            DI_Button_Start = (((ReceiveBuffer[9] & (0x1 << 7)) == (0x1 << 7)) ? false : true);
            DI_Button_X_Down = (((ReceiveBuffer[10] & (0x1 << 0)) == (0x1 << 0)) ? false : true);
            DI_Button_Speed_Grade = (((ReceiveBuffer[10] & (0x1 << 1)) == (0x1 << 1)) ? false : true);
            DI_Button_Y_Up = (((ReceiveBuffer[10] & (0x1 << 2)) == (0x1 << 2)) ? false : true);
            DI_PrickHome = (((ReceiveBuffer[10] & (0x1 << 3)) == (0x1 << 3)) ? false : true);
            DI_Pressure2 = (((ReceiveBuffer[10] & (0x1 << 4)) == (0x1 << 4)) ? false : true);

            // Positions sit at byte 12 + 4·axis as 32-bit little-endian values ×1000, covering
            // bytes 12–35.
            for (int i = 0; i < 6; i++)
            {
                int temp = (ReceiveBuffer[(i << 2) + 12] <<  0) + 
                           (ReceiveBuffer[(i << 2) + 13] <<  8) + 
                           (ReceiveBuffer[(i << 2) + 14] << 16) + 
                           (ReceiveBuffer[(i << 2) + 15] << 24);
                PosPulse[i] = temp/1000;
                switch (i)
                {
                    case FAxis:
                    case A1Axis:
                    case A2Axis:
                        PosMM[i] = PosPulse[i] / EFAC[i];
                        break;
                    case ZAxis:
                        PosMM[ZAxis] = ZAxisPulseToHeight(PosPulse[ZAxis]);
                        break;
                    case XAxis:
                        PosMM[XAxis] = PosPulse[XAxis] / EFAC[XAxis];
                        // Vision mode adds the main form's offsets to X and Y, so owner must be a
                        // MainForm then. PosPulse keeps the raw value.
                        if (PosShow == PosShowType.VisionPosShow)
                            PosMM[XAxis] += ((MainForm)owner).VisionOffsetX;
                        break;
                    case YAxis:
                        PosMM[YAxis] = PosPulse[YAxis] / EFAC[YAxis];
                        if (PosShow == PosShowType.VisionPosShow)
                            PosMM[YAxis] += ((MainForm)owner).VisionOffsetY;
                        break;
                    default:
                        break;
                }
            }
            // Axis states are one byte each at 36–41, which is why the reply must be at least 42
            // bytes long.
            for (int i = 0; i < 6; i++)
            {
                Status[i] = (AxisStateType)(ReceiveBuffer[i + 36]);
            }
            return CmdResultType.Done;
        }

        /// <summary>
        /// Packs every local output flag into two bytes and sends them immediately. Returns Error
        /// if the controller does not echo the frame.
        /// </summary>
        public CmdResultType SetDO_IMM()
        {
            byte[] SendBuffer = new byte[8]; 
            SendBuffer[0] = (byte)(CmdType.CMD_SET_DO_IMM);
            SendBuffer[1] = 0;
            SendBuffer[2] = 0;
            SendBuffer[3] = 0;
            // Byte 4: laser, blowing 1, vacuum 1 and pump in bits 0–3. Bit 4 stays 0. The working,
            // suspend and speed-1 LEDs in bits 5–7 are written inverted, so the bit is set when
            // the LED flag is false.
            SendBuffer[4] = (byte)(((DO_Laser == true) ? (0x1 << 0) : (0x0 << 0)) |
                         ((DO_Blowing1 == true) ? (0x1 << 1) : (0x0 << 1)) |
                         ((DO_Vacuum1 == true) ? (0x1 << 2) : (0x0 << 2)) |
                         ((DO_Pump == true) ? (0x1 << 3) : (0x0 << 3)) |
                         ((DO_LED_Working == false) ? (0x1 << 5) : (0x0 << 5)) |
                         ((DO_LED_Suspend == false) ? (0x1 << 6) : (0x0 << 6)) |
                         ((DO_LED_Speed1 == false) ? (0x1 << 7) : (0x0 << 7)));
            // Byte 5: the speed-2 LED is inverted in bit 0. The vision LED, pump again, buzzer,
            // blowing 2, vacuum 2 and prick follow in bits 1–6.
            SendBuffer[5] = (byte)(((DO_LED_Speed2 == false) ? (0x1 << 0) : (0x0 << 0)) |
                         ((DO_LED_Vision == true) ? (0x1 << 1) : (0x0 << 1)) |
                         ((DO_Pump == true) ? (0x1 << 2) : (0x0 << 2)) |
                         ((DO_Buzzer == true) ? (0x1 << 3) : (0x0 << 3)) |
                         ((DO_Blowing2 == true) ? (0x1 << 4) : (0x0 << 4)) |
                         ((DO_Vacuum2 == true) ? (0x1 << 5) : (0x0 << 5)) |
                         ((DO_Prick == true) ? (0x1 << 6) : (0x0 << 6)));
            SendBuffer[6] = 0;
            SendBuffer[7] = 0;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return CmdResultType.Error;
            }
            return CmdResultType.Done;
        }

        /// <summary>
        /// Same output frame as SetDO_IMM but queued. The flags are taken now, so later changes to
        /// them do not alter this frame.
        /// </summary>
        public CmdResultType SetDO_QUEUE()
        {

            byte[] SendBuffer = new byte[8]; 
            SendBuffer[0] = (byte)(CmdType.CMD_SET_DO_QUEUE);
            SendBuffer[1] = 0;
            SendBuffer[2] = 0;
            SendBuffer[3] = 0;
            SendBuffer[4] = (byte)(((DO_Laser == true) ? (0x1 << 0) : (0x0 << 0)) |
                         ((DO_Blowing1 == true) ? (0x1 << 1) : (0x0 << 1)) |
                         ((DO_Vacuum1 == true) ? (0x1 << 2) : (0x0 << 2)) |
                         ((DO_Pump == true) ? (0x1 << 3) : (0x0 << 3)) |
                         ((DO_LED_Working == false) ? (0x1 << 5) : (0x0 << 5)) |
                         ((DO_LED_Suspend == false) ? (0x1 << 6) : (0x0 << 6)) |
                         ((DO_LED_Speed1 == false) ? (0x1 << 7) : (0x0 << 7)));
            SendBuffer[5] = (byte)(((DO_LED_Speed2 == false) ? (0x1 << 0) : (0x0 << 0)) |
                         ((DO_LED_Vision == true) ? (0x1 << 1) : (0x0 << 1)) |
                         ((DO_Pump == true) ? (0x1 << 2) : (0x0 << 2)) |
                         ((DO_Buzzer == true) ? (0x1 << 3) : (0x0 << 3)) |
                         ((DO_Blowing2 == true) ? (0x1 << 4) : (0x0 << 4)) |
                         ((DO_Vacuum2 == true) ? (0x1 << 5) : (0x0 << 5)) |
                         ((DO_Prick == true) ? (0x1 << 6) : (0x0 << 6)));
            SendBuffer[6] = 0;
            SendBuffer[7] = 0;
            SendBuffers.Add(SendBuffer);
            return CmdResultType.Done;
        }

        /// <summary>
        /// Queues a 12-byte frame that holds the queue until the prick-home input reaches a level.
        /// Bytes 4–7 carry the input mask, and bytes 8–11 carry the required level.
        /// </summary>
        public CmdResultType WaitPrickHome_QUEUE(bool value)
        {

            byte[] SendBuffer = new byte[12]; 
            SendBuffer[0] = (byte)(CmdType.CMD_WAIT_DI_QUEUE);
            SendBuffer[1] = 0;
            SendBuffer[2] = 0;
            SendBuffer[3] = 0;
            SendBuffer[4] = 0;
            SendBuffer[5] = 0;
            // Bit 3 of the third byte, the same place Update reads DI_PrickHome from (status byte
            // 10, bit 3).
            SendBuffer[6] = (byte)(1 << 3);
            SendBuffer[7] = 0;
            // true waits for a raw 0, which Update reports as DI_PrickHome true. false waits for a
            // raw 1.
            if (value)
            {
                SendBuffer[8] = 0;
                SendBuffer[9] = 0;
                SendBuffer[10] = 0;
                SendBuffer[11] = 0;
            }
            else
            {
                SendBuffer[8] = 0;
                SendBuffer[9] = 0;
                SendBuffer[10] = (byte)(1 << 3);
                SendBuffer[11] = 0;
            }
            SendBuffers.Add(SendBuffer);
            return CmdResultType.Done;
        }

        /// <summary>
        /// Sends the read request and returns only whether it was echoed. The reply's contents are
        /// not used.
        /// </summary>
        public bool ReadSpeed()
        {
            byte[] SendBuffer = new byte[8]; 
            SendBuffer[0] = (byte)(CmdType.CMD_READ_SPEED_IMM);
            SendBuffer[1] = 0;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the acceleration, deceleration and velocity for grade value (0–11) for all six
        /// axes in one 76-byte frame: a 4-byte header plus three blocks of six 32-bit values. Any
        /// other grade throws IndexOutOfRangeException on the table lookup.
        /// </summary>
        public CmdResultType WriteSpeed_IMM(int value,int scale)
        {
            // Byte 2 repeats the grade index, and byte 3 stays 0.
            byte[] SendBuffer = new byte[76]; 
            SendBuffer[0] = (byte)(CmdType.CMD_WRITE_SPEED_IMM);
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)value;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                // Acceleration and deceleration are sent unscaled. Only velocity uses scale.
                int temp= AccDictionary[i, value];
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            for (int i = 0; i < 6; i++)
            {
                int temp = DecDictionary[i, value];
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            for (int i = 0; i < 6; i++)
            {
                // scale is a percentage with integer division. Grade 4 at scale 50 gives X
                // 5000·50/100 = 2500.
                int temp = (VelDictionary[i, value]) * scale / 100;
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return CmdResultType.Error;
            }
            return CmdResultType.Done;
        }

        /// <summary>
        /// Queued form of WriteSpeed_IMM, with the same layout and the same grade range.
        /// </summary>
        public CmdResultType WriteSpeed_QUEUE(int value, int scale)
        {
            byte[] SendBuffer = new byte[76]; 
            SendBuffer[0] = (byte)(CmdType.CMD_WRITE_SPEED_QUEUE);
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)value;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                int temp = AccDictionary[i, value];
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            for (int i = 0; i < 6; i++)
            {
                int temp = DecDictionary[i, value];
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            for (int i = 0; i < 6; i++)
            {
                int temp = (VelDictionary[i, value])*scale / 100;
                SendBuffer[k++] = (byte)((temp >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((temp >> 24) & 0XFF);
            }
            SendBuffers.Add(SendBuffer);
            return CmdResultType.Done;
        }

        /// <summary>
        /// Reads one controller parameter. The address goes out in bytes 4–7, and a 32-bit
        /// little-endian value comes back in reply bytes 8–11. A short or failed reply sets data to
        /// 0 and returns false.
        /// </summary>
        public bool ReadParam(uint address,out int data)
        {
            byte[] SendBuffer = new byte[12]; 
            SendBuffer[0] = (byte)(CmdType.CMD_PARAM_READ_IMM);
            SendBuffer[1] = 0;
            // Bytes 2–3 are left at 0 by the array allocation.
            SendBuffer[4] = (byte)((address >> 0) & 0xFF);
            SendBuffer[5] = (byte)((address >> 8) & 0xFF);
            SendBuffer[6] = (byte)((address >> 16) & 0xFF);
            SendBuffer[7] = (byte)((address >> 24) & 0xFF);
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer) || ReceiveBuffer.Length < 12)
            {
                data=0;
                return false;
            }
            // The & 0xFF masks change nothing for byte values. Byte 11 becomes the top byte, so
            // negative parameters come back signed.
            data = (ReceiveBuffer[8] & 0xFF) + ((ReceiveBuffer[9] & 0xFF) << 8) + ((ReceiveBuffer[10] & 0xFF) << 16) + ((ReceiveBuffer[11] & 0xFF) << 24);
            return true;
        }

        /// <summary>
        /// Writes one 32-bit parameter using the same address layout as ReadParam, with the value
        /// in bytes 8–11. Success means only that the frame was echoed.
        /// </summary>
        public bool WriteParam(uint address,int data)
        {
            
            byte[] SendBuffer = new byte[12]; 
            SendBuffer[0] = (byte)(CmdType.CMD_PARAM_WRITE_IMM);
            SendBuffer[1] = 0;
            SendBuffer[4] = (byte)((address >> 0) & 0xFF);
            SendBuffer[5] = (byte)((address >> 8) & 0xFF);
            SendBuffer[6] = (byte)((address >> 16) & 0xFF);
            SendBuffer[7] = (byte)((address >> 24) & 0xFF);
            SendBuffer[8] = (byte)((data >> 0) & 0xFF);
            SendBuffer[9] = (byte)((data >> 8) & 0xFF);
            SendBuffer[10] = (byte)((data >> 16) & 0xFF);
            SendBuffer[11] = (byte)((data >> 24) & 0xFF);
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the save command with no arguments. Success means only that the frame was echoed.
        /// </summary>
        public bool SaveParam()
        {
            byte[] SendBuffer = new byte[4]; 
            SendBuffer[0] = (byte)(CmdType.CMD_PARAM_SAVE_IMM);
            SendBuffer[1] = 0;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends new position values for the masked axes immediately, in the same 28-byte layout as
        /// motion frames. A failure shows a non-modal message and returns false.
        /// </summary>
        public bool WritePos(AxisType axisNum, double[] pos)
        {
            int[] posTemp = new int[6];
            for (int i = 0; i < 6; i++)
            {
                // The array is converted to pulses, Z with its arc formula and the others through
                // EFAC, and then scaled by 1000 like the motion frames. Only the axes in axisNum are
                // applied.
                posTemp[i] = (int)Math.Round(i == ZAxis ? ZAxisHeightToPulse(pos[i]) : pos[i] * EFAC[i]) * 1000;
            }
            // Values are rounded to whole pulses before the ×1000, so 1 on X gives 32.8084, then
            // 33, then 33000.
            byte[] SendBuffer = new byte[28];
            SendBuffer[0] = (byte)CmdType.CMD_WRITE_POS_IMM;
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)(axisNum);
            SendBuffer[3] = 0x00;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                SendBuffer[k++] = (byte)((posTemp[i] >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 24) & 0XFF);
            }
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                MyMessageBox MyMessBox = new MyMessageBox(this, LocStrings.GetString("sendCommandFailed"), owner.Location.X + owner.Size.Width / 2, owner.Location.Y + owner.Size.Height / 2);
                MyMessBox.Show();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queued form of WritePos. It always reports true because nothing is sent here.
        /// </summary>
        public bool WritePos_QUEUE(AxisType axisNum, double[] pos)
        {
            int[] posTemp = new int[6];
            for (int i = 0; i < 6; i++)
            {
                posTemp[i] = (int)Math.Round(i == ZAxis ? ZAxisHeightToPulse(pos[i]) : pos[i] * EFAC[i]) * 1000;
            }
            byte[] SendBuffer = new byte[28];
            SendBuffer[0] = (byte)CmdType.CMD_WRITE_POS_QUEUE;
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)(axisNum);
            SendBuffer[3] = 0x00;
            int k = 4;
            for (int i = 0; i < 6; i++)
            {
                SendBuffer[k++] = (byte)((posTemp[i] >> 0) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 8) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 16) & 0XFF);
                SendBuffer[k++] = (byte)((posTemp[i] >> 24) & 0XFF);
            }
            SendBuffers.Add(SendBuffer);
            return true;
        }

        /// <summary>
        /// Queues a pause in the command stream, up to 65535 ms.
        /// </summary>
        public CmdResultType SetDelayMs_QUEUE(UInt16 delayMs)
        {
            // A zero delay is queued as 1 ms.
            if(delayMs == 0)
            {
                delayMs = 1;
            }
            byte[] SendBuffer = new byte[4]; 
            SendBuffer[0] = (byte)CmdType.CMD_DEALY_QUEUE;
            SendBuffer[1] = 0;
            // The delay is 16-bit little-endian in bytes 2–3, so 300 ms is 0x2C, 0x01.
            SendBuffer[2] = (byte)((delayMs >> 0) & 0XFF);
            SendBuffer[3] = (byte)((delayMs >> 8) & 0XFF);
            SendBuffers.Add(SendBuffer);
            return CmdResultType.Done;
        }

        /// <summary>
        /// Sends a buffer control command immediately.
        /// </summary>
        public CmdResultType ControlCmdBuf(ControlBufType cb)
        {
            byte[] SendBuffer = new byte[4]; 
            SendBuffer[0] = (byte)CmdType.CMD_CONTROL_BUF_IMM;
            SendBuffer[1] = 0;
            SendBuffer[2] = (byte)cb;
            SendBuffer[3] = 0;
            byte[] ReceiveBuffer;
            if (!SendAndReceive(SendBuffer, out ReceiveBuffer))
            {
                return CmdResultType.Error;
            }
            // ControlState changes only after the controller has echoed the command.
            ControlState = cb;
            return CmdResultType.Done;
        }

        /// <summary>
        /// Drains SendBuffers in order while the controller has free slots. Stops at the first
        /// failed exchange and returns Error. Update should run before each call so FreeBufNum is
        /// current.
        /// </summary>
        public CmdResultType SendQueueCmd()
        {
            while (FreeBufNum > 0 && SendBuffers.Count > 0)
            {
                // The slot is counted before sending, so a failed send still uses up one slot
                // until the next Update.
                FreeBufNum--;
                byte[] ReceiveBuffer;
                if (!SendAndReceive(SendBuffers[0], out ReceiveBuffer))
                {
                    return CmdResultType.Error;
                }
                // The frame is removed only after it is acknowledged, so a failed frame stays
                // first and is resent on the next call.
                SendBuffers.RemoveAt(0);
            }
            return CmdResultType.Done;
        }
        /// <summary>
        /// Pending queued frames, filled by the _QUEUE methods and MPTP_QUEUE and emptied only by
        /// SendQueueCmd.
        /// </summary>
        public List<byte[]> SendBuffers = new List<byte[]>();

        #endregion
    }
}
