using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using static SucfaceMount.TcpControler;

namespace SucfaceMount.Tests
{
    public class ControllerTests : IDisposable
    {
        private readonly Bench bench = new Bench();
        private readonly TcpControler c;

        public ControllerTests()
        {
            c = bench.Connect();
        }

        public void Dispose()
        {
            c.CloseConnect();
            bench.Dispose();
        }

        /// <summary>
        /// Polls until a status reply has been read and the condition holds on it. The condition is
        /// evaluated only after Update returned Done, so it never judges fields left over from a
        /// failed read. It gives up after Pump's default of 15 s.
        /// </summary>
        private bool Updated(Func<bool> until)
        {
            return Bench.Pump(() => c.Update() == CmdResultType.Done && until());
        }

        [Fact]
        public void PointToPointMovesShowInUpdateUntilTheAxesStand()
        {
            // The move is sent, so DPTP reports Doing. The very next status reply already shows X
            // in point-to-point motion.
            Assert.Equal(CmdResultType.Doing, c.DPTP(XAxis, YAxis, -20, -30, CmdType.CMD_PTP_IMM));
            Assert.Equal(CmdResultType.Done, c.Update());
            Assert.Equal(AxisStateType.AX_PTP_MOTION, c.Status[XAxis]);

            // Wait until both axes stand, then check that they reached their targets.
            Assert.True(Updated(() => c.Status[XAxis] == AxisStateType.AX_READY && c.Status[YAxis] == AxisStateType.AX_READY));
            Assert.True(c.InPos(XAxis, -20) && c.InPos(YAxis, -30));
            Assert.Equal(-30, c.PosMM[YAxis], 1);
            // At the target already: nothing is sent
            Assert.Equal(CmdResultType.Done, c.DPTP(XAxis, YAxis, -20, -30, CmdType.CMD_PTP_IMM));

            // Z, A1 and A2 move together. The rotary axes are awaited first and Z separately,
            // because Z may still be moving when A1 and A2 arrive.
            c.TPTP(ZAxis, A1Axis, A2Axis, 8.5, 90, -45, CmdType.CMD_PTP_IMM);
            Assert.True(Updated(() => c.InPos(A1Axis, 90) && c.InPos(A2Axis, -45)));
            Assert.True(Updated(() => c.Status[ZAxis] == AxisStateType.AX_READY));
            Assert.Equal(8.5, c.PosMM[ZAxis], 1);
        }

        [Fact]
        public void HaltStopsOnlyTheMaskedAxes()
        {
            // Four axes start. The mask XMark | A1Mark stops just those two, so Y keeps moving and
            // X stands short of its -90 target.
            c.FPTP(FAxis, XAxis, YAxis, A1Axis, 300, -90, -90, 300, CmdType.CMD_PTP_IMM);
            Assert.Equal(CmdResultType.Done, c.MHalt(AxisType.XMark | AxisType.A1Mark));
            c.Update();
            Assert.Equal(AxisStateType.AX_READY, c.Status[XAxis]);
            Assert.Equal(AxisStateType.AX_READY, c.Status[A1Axis]);
            Assert.Equal(AxisStateType.AX_PTP_MOTION, c.Status[YAxis]);
            Assert.False(c.InPos(XAxis, -90));

            // SHalt takes a single axis index rather than a mask.
            c.SHalt(YAxis);
            c.Update();
            Assert.Equal(AxisStateType.AX_READY, c.Status[YAxis]);
        }

        [Fact]
        public void LimitSwitchesStopXAndYAndReadOnWhileTheAxisStandsThere()
        {
            c.SPTP(XAxis, 1000, CmdType.CMD_PTP_IMM);
            Assert.True(Updated(() => c.Status[XAxis] == AxisStateType.AX_READY));
            Assert.True(c.XLMTP);
            Assert.False(c.XLMTN || c.YLMTP || c.YLMTN);
            Assert.True(c.PosMM[XAxis] < 1000);

            // Backing off 5 mm clears XLMTP once the axis stands, so the flag follows the position
            // rather than latching.
            c.SPTP(XAxis, c.PosMM[XAxis] - 5, CmdType.CMD_PTP_IMM);
            Assert.True(Updated(() => c.Status[XAxis] == AxisStateType.AX_READY));
            Assert.False(c.XLMTP);
        }

        [Fact]
        public void ParametersPositionsOutputsAndSpeedsReachTheController()
        {
            // Parameter 17 round-trips a negative value, so its sign survives the frame.
            Assert.True(c.WriteParam(17, -123456));
            int value;
            Assert.True(c.ReadParam(17, out value));
            Assert.Equal(-123456, value);
            Assert.True(c.SaveParam());

            Assert.False(c.IsHomed);
            c.IsHomed = true;
            Assert.True(c.IsHomed);

            // The array is indexed by the axis constants. With only XMark in the mask, X becomes
            // 150 while Y stays at 0 even though the array holds 99 for it.
            double[] pos = new double[6];
            pos[XAxis] = 150;
            pos[YAxis] = 99;
            Assert.True(c.WritePos(AxisType.XMark, pos));
            c.Update();
            Assert.Equal(150, c.PosMM[XAxis], 1);
            Assert.Equal(0, c.PosMM[YAxis], 1);

            c.DO_Prick = true;
            Assert.Equal(CmdResultType.Done, c.SetDO_IMM());
            c.Update();
            Assert.False(c.DI_PrickHome);

            Assert.Equal(CmdResultType.Done, c.WriteSpeed_IMM(11, 100));
            Assert.True(c.ReadSpeed());
        }

        [Fact]
        public void QueuedFramesRunInOrderWhileTheBufferRuns()
        {
            // Eight frames are queued here: two single moves, a delay, a double move, an output
            // write, a wait, a speed write and a position write.
            c.SPTP(XAxis, -10, CmdType.CMD_PTP_QUEUE);
            c.SetDelayMs_QUEUE(300);
            c.DPTP(XAxis, YAxis, -20, -5, CmdType.CMD_PTP_QUEUE);
            c.DO_Prick = false;
            c.SetDO_QUEUE();
            c.WaitPrickHome_QUEUE(true);
            c.WriteSpeed_QUEUE(3, 50);
            c.WritePos_QUEUE(AxisType.YMark, new double[] { 0, 0, 0, 0, 40, 0 });
            c.SPTP(A1Axis, 45, CmdType.CMD_PTP_QUEUE);

            // Nothing is sent before Update has told how many slots are free
            Assert.Equal(CmdResultType.Done, c.SendQueueCmd());
            Assert.Equal(8, c.SendBuffers.Count);
            c.Update();
            Assert.Equal(7, c.FreeBufNum);
            Assert.Equal(CmdResultType.Done, c.SendQueueCmd());
            Assert.Single(c.SendBuffers);
            c.Update();
            Assert.Equal(0, c.FreeBufNum);
            // The frames are loaded but not yet run.
            Assert.False(c.IsBufRunDone());

            // Held until the buffer runs
            Assert.Equal(CmdResultType.Done, c.ControlCmdBuf(ControlBufType.RUN_BUF));
            Assert.Equal(ControlBufType.RUN_BUF, c.ControlState);
            Assert.True(Updated(() => c.InPos(XAxis, -10)));
            // 100 ms after X reached -10 it is still there, because the 300 ms delay frame holds
            // back the next move.
            System.Threading.Thread.Sleep(100);
            c.Update();
            Assert.True(c.InPos(XAxis, -10)); //in the delay
            // While the buffer runs, slots free up and the last frame is sent. The loop ends once
            // SendBuffers is empty.
            Assert.True(Updated(() => c.FreeBufNum > 0 && c.SendQueueCmd() == CmdResultType.Done && c.SendBuffers.Count == 0));
            Assert.True(Updated(() => c.IsBufRunDone()));
            // Y ends at 40 rather than the DPTP's -5, because the queued WritePos comes after that
            // move.
            Assert.True(c.InPos(XAxis, -20) && c.InPos(A1Axis, 45));
            Assert.Equal(40, c.PosMM[YAxis], 1);
        }

        [Fact]
        public void PausedBufferHoldsAndStopEmptiesIt()
        {
            // With the buffer paused, the two frames are loaded (7 − 2 = 5 slots stay free) but X
            // does not move.
            c.ControlCmdBuf(ControlBufType.PAUSE_BUF);
            c.SPTP(XAxis, -10, CmdType.CMD_PTP_QUEUE);
            c.SPTP(YAxis, -10, CmdType.CMD_PTP_QUEUE);
            c.Update();
            c.SendQueueCmd();
            c.Update();
            Assert.Equal(5, c.FreeBufNum);
            Assert.True(c.IsBufRunDone(2));
            Assert.Equal(AxisStateType.AX_READY, c.Status[XAxis]);

            // STOP_BUF discards the loaded frames, so X stays at 0.
            c.ControlCmdBuf(ControlBufType.STOP_BUF);
            c.Update();
            Assert.True(c.IsBufRunDone());
            Assert.True(c.InPos(XAxis, 0));
        }

        [Fact]
        public void UpdateTakesAStatusReplyOnlyOnceItHasWhollyArrived()
        {
            // A controller whose first reply comes in two parts
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The peer thread stands in for a controller on its own port. It answers each 4-byte
            // request with the shared stub's reply, taken under a lock on the stub.
            Thread peer = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    byte[] frame = new byte[4];
                    for (int n = 0; stream.Read(frame, 0, 4) == 4; n++)
                    {
                        byte[] answer;
                        lock (bench.Stub) answer = bench.Stub.Answer(frame);
                        int sent = 0;
                        // Only the first reply is split: 20 bytes, a 100 ms pause, then the rest.
                        if (n == 0)
                        {
                            sent = 20;
                            stream.Write(answer, 0, sent);
                            Thread.Sleep(100);
                        }
                        stream.Write(answer, sent, answer.Length - sent);
                    }
                }
            });
            peer.IsBackground = true;
            peer.Start();
            TcpControler split = new TcpControler();
            split.IpAdd = Bench.Loopback;
            split.Port = (uint)((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.True(split.ConnectTo());
            // The move goes through c to the same stub, so the split connection sees X move as
            // well.
            c.DPTP(XAxis, YAxis, -20, -30, CmdType.CMD_PTP_IMM);

            // After the first request only 20 bytes have arrived, so Update returns Error instead
            // of taking a partial reply. After the wait, the rest is in and later Updates succeed.
            Assert.Equal(CmdResultType.Error, split.Update());
            Thread.Sleep(200);
            Assert.True(Bench.Pump(() => split.Update() == CmdResultType.Done && split.Status[XAxis] == AxisStateType.AX_READY));
            Assert.True(split.InPos(XAxis, -20));
            split.CloseConnect();
            listener.Stop();
        }

        [Fact]
        public void ZeroDelayIsQueuedAsOneMillisecond()
        {
            // A zero delay is queued with the value 1 in the frame's middle bytes rather than 0.
            c.SetDelayMs_QUEUE(0);
            Assert.Equal(new byte[] { (byte)CmdType.CMD_DEALY_QUEUE, 0, 1, 0 }, c.SendBuffers[0]);
        }
    }
}
