// Stand-in for the machine's motion controller, a TCP device this machine lacks (see README).
// It listens on 127.0.0.1 and answers each frame as TcpControler reads the answers: the command
// byte first, then what the command asks for. Axes move toward their targets over time; X and Y
// stop on limit switches; queued frames run in order from a 7-slot buffer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SucfaceMount;

namespace ControllerStub
{
    public class Controller
    {
        private const int X = 2, Y = 4, BufSlots = 7;
        private const double DefaultVel = 5000; //pulses per second, until a speed table is written
        // Frame length of each CmdType, by its value
        private static readonly int[] FrameLength = { 4, 12, 12, 4, 8, 8, 76, 28, 28, 4, 4, 4, 28, 28, 8, 76, 4, 4, 28, 12 };
        // The limit switches of X and Y, in pulses from where the axes stand at start
        private const double LimitP = 3300, LimitN = -3300;

        private double[] phys = new double[6];   //where the axis stands
        private double[] offset = new double[6]; //position = phys + offset, set by a position write
        private double[] target = new double[6];
        private bool[] moving = new bool[6];
        private int[] acc = new int[6], dec = new int[6], vel = new int[6];
        private byte[] outputs = new byte[2];
        private Dictionary<uint, int> param = new Dictionary<uint, int>();
        private Queue<byte[]> buffer = new Queue<byte[]>();
        private ControlBufType bufState = ControlBufType.STOP_BUF;
        private bool headStarted;
        private double delayEnd;
        private Stopwatch clock = Stopwatch.StartNew();
        private double lastTime;
        private TcpListener listener;

        /// <summary>
        /// Listens on 127.0.0.1 at port (0: any free one) and returns the port.
        /// </summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread serve = new Thread(() => Serve(client));
                    serve.IsBackground = true;
                    serve.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            client.NoDelay = true;
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte[] head = new byte[1];
                    while (ReadFull(stream, head, 1))
                    {
                        if (head[0] >= FrameLength.Length)
                        {
                            continue;
                        }
                        byte[] frame = new byte[FrameLength[head[0]]];
                        frame[0] = head[0];
                        if (!ReadFull(stream, frame, frame.Length - 1, 1))
                        {
                            break;
                        }
                        byte[] answer;
                        lock (this)
                        {
                            answer = Answer(frame);
                        }
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                catch (System.IO.IOException)
                {
                }
            }
        }

        private static bool ReadFull(NetworkStream stream, byte[] buf, int count, int at = 0)
        {
            while (count > 0)
            {
                int n = stream.Read(buf, at, count);
                if (n == 0)
                {
                    return false;
                }
                at += n;
                count -= n;
            }
            return true;
        }

        /// <summary>
        /// Carries out one frame and gives the answer, which is the frame itself unless the command
        /// reads something back.
        /// </summary>
        public byte[] Answer(byte[] frame)
        {
            Advance();
            byte[] answer = (byte[])frame.Clone();
            switch ((CmdType)frame[0])
            {
                case CmdType.CMD_UPDATE_IMM:
                    answer = new byte[44];
                    answer[0] = frame[0];
                    answer[2] = (byte)buffer.Count;
                    PutInt(answer, 8, (int)Inputs());
                    for (int i = 0; i < 6; i++)
                    {
                        PutInt(answer, 12 + 4 * i, (int)Math.Round((phys[i] + offset[i]) * 1000));
                        answer[36 + i] = (byte)(moving[i] ? 2 : 0); //AX_PTP_MOTION : AX_READY
                    }
                    break;
                case CmdType.CMD_PARAM_READ_IMM:
                    int value;
                    param.TryGetValue((uint)GetInt(frame, 4), out value);
                    PutInt(answer, 8, value);
                    break;
                case CmdType.CMD_PARAM_WRITE_IMM:
                    param[(uint)GetInt(frame, 4)] = GetInt(frame, 8);
                    break;
                case CmdType.CMD_READ_SPEED_IMM:
                    answer = new byte[76];
                    answer[0] = frame[0];
                    for (int i = 0; i < 6; i++)
                    {
                        PutInt(answer, 4 + 4 * i, acc[i]);
                        PutInt(answer, 28 + 4 * i, dec[i]);
                        PutInt(answer, 52 + 4 * i, vel[i]);
                    }
                    break;
                case CmdType.CMD_CONTROL_BUF_IMM:
                    bufState = (ControlBufType)frame[2];
                    if (bufState == ControlBufType.STOP_BUF)
                    {
                        buffer.Clear();
                        headStarted = false;
                    }
                    RunBuffer();
                    break;
                case CmdType.CMD_SET_DO_IMM:
                case CmdType.CMD_WRITE_SPEED_IMM:
                case CmdType.CMD_WRITE_POS_IMM:
                case CmdType.CMD_PTP_IMM:
                case CmdType.CMD_HALT_IMM:
                    Execute(frame);
                    break;
                default:
                    if (frame[0] >= (byte)CmdType.CMD_PTP_QUEUE_WAIT && buffer.Count < BufSlots)
                    {
                        buffer.Enqueue(frame);
                        RunBuffer();
                    }
                    break;
            }
            return answer;
        }

        /// <summary>
        /// What a frame does to the machine, whether it came at once or from the buffer.
        /// </summary>
        private void Execute(byte[] frame)
        {
            int mask = frame[2];
            switch ((CmdType)frame[0])
            {
                case CmdType.CMD_SET_DO_IMM:
                case CmdType.CMD_SET_DO_QUEUE:
                    outputs[0] = frame[4];
                    outputs[1] = frame[5];
                    break;
                case CmdType.CMD_WRITE_SPEED_IMM:
                case CmdType.CMD_WRITE_SPEED_QUEUE:
                    for (int i = 0; i < 6; i++)
                    {
                        acc[i] = GetInt(frame, 4 + 4 * i);
                        dec[i] = GetInt(frame, 28 + 4 * i);
                        vel[i] = GetInt(frame, 52 + 4 * i);
                    }
                    break;
                case CmdType.CMD_WRITE_POS_IMM:
                case CmdType.CMD_WRITE_POS_QUEUE:
                    for (int i = 0; i < 6; i++)
                    {
                        if ((mask & (1 << i)) != 0)
                        {
                            offset[i] = GetInt(frame, 4 + 4 * i) / 1000.0 - phys[i];
                        }
                    }
                    break;
                case CmdType.CMD_PTP_IMM:
                case CmdType.CMD_PTP_QUEUE:
                case CmdType.CMD_PTP_QUEUE_WAIT:
                    for (int i = 0; i < 6; i++)
                    {
                        if ((mask & (1 << i)) != 0)
                        {
                            target[i] = GetInt(frame, 4 + 4 * i) / 1000.0 - offset[i];
                            moving[i] = true;
                        }
                    }
                    Move(0);
                    break;
                case CmdType.CMD_HALT_IMM:
                case CmdType.CMD_HALT_QUEUE:
                    for (int i = 0; i < 6; i++)
                    {
                        if ((mask & (1 << i)) != 0)
                        {
                            moving[i] = false;
                        }
                    }
                    break;
                case CmdType.CMD_DEALY_QUEUE:
                    delayEnd = lastTime + (frame[2] + (frame[3] << 8)) / 1000.0;
                    break;
            }
        }

        /// <summary>
        /// Brings the machine up to now: the axes move, and the buffer runs on.
        /// </summary>
        private void Advance()
        {
            double now = clock.Elapsed.TotalSeconds;
            double dt = now - lastTime;
            lastTime = now;
            Move(dt);
            RunBuffer();
        }

        private void Move(double dt)
        {
            for (int i = 0; i < 6; i++)
            {
                if (!moving[i])
                {
                    continue;
                }
                double step = (vel[i] > 0 ? vel[i] : DefaultVel) * dt;
                double dir = Math.Sign(target[i] - phys[i]);
                phys[i] = (Math.Abs(target[i] - phys[i]) <= step) ? target[i] : phys[i] + dir * step;
                if (phys[i] == target[i])
                {
                    moving[i] = false;
                }
                // X and Y stop on the switch they run into
                if ((i == X || i == Y) && ((dir > 0 && phys[i] >= LimitP) || (dir < 0 && phys[i] <= LimitN)))
                {
                    phys[i] = (dir > 0) ? LimitP : LimitN;
                    moving[i] = false;
                }
            }
        }

        /// <summary>
        /// While RUN_BUF is set, starts the frame at the head of the buffer and takes it out once it
        /// is done: a move when its axes stand, a delay when its time is up, a wait when the inputs
        /// match.
        /// </summary>
        private void RunBuffer()
        {
            while (bufState == ControlBufType.RUN_BUF && buffer.Count > 0)
            {
                byte[] frame = buffer.Peek();
                if (!headStarted)
                {
                    Execute(frame);
                    headStarted = true;
                }
                bool done = true;
                switch ((CmdType)frame[0])
                {
                    case CmdType.CMD_PTP_QUEUE:
                    case CmdType.CMD_PTP_QUEUE_WAIT:
                        for (int i = 0; i < 6; i++)
                        {
                            done &= !(moving[i] && (frame[2] & (1 << i)) != 0);
                        }
                        break;
                    case CmdType.CMD_DEALY_QUEUE:
                        done = lastTime >= delayEnd;
                        break;
                    case CmdType.CMD_WAIT_DI_QUEUE:
                        done = (Inputs() & (uint)GetInt(frame, 4)) == (uint)GetInt(frame, 8);
                        break;
                }
                if (!done)
                {
                    break;
                }
                buffer.Dequeue();
                headStarted = false;
            }
        }

        /// <summary>
        /// The input word: limit bits set while the switch is on; the other inputs are active low
        /// and inactive, but for the prick's home switch, active while the prick output is off.
        /// </summary>
        private uint Inputs()
        {
            uint inputs = 0xFFFFFFF0;
            if (phys[X] >= LimitP) inputs |= 1 << 0;
            if (phys[X] <= LimitN) inputs |= 1 << 1;
            if (phys[Y] >= LimitP) inputs |= 1 << 2;
            if (phys[Y] <= LimitN) inputs |= 1 << 3;
            if ((outputs[1] & (1 << 6)) == 0) inputs &= ~(1u << 19);
            return inputs;
        }

        private static int GetInt(byte[] b, int at)
        {
            return b[at] | (b[at + 1] << 8) | (b[at + 2] << 16) | (b[at + 3] << 24);
        }

        private static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)v;
            b[at + 1] = (byte)(v >> 8);
            b[at + 2] = (byte)(v >> 16);
            b[at + 3] = (byte)(v >> 24);
        }
    }
}
