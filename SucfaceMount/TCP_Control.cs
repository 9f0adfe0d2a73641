using System.Runtime.InteropServices;//DllImport

namespace SucfaceMount
{
    //For return value
    public enum CmdResultType : int
    {
        Error = 0,
        Doing,//CMD is executing
        Done //CMD done
    }

    //CMD type
    public enum CmdType : byte
    {
        CMD_UPDATE_IMM = 0,
        CMD_PARAM_READ_IMM,
        CMD_PARAM_WRITE_IMM,
        CMD_PARAM_SAVE_IMM,
        CMD_SET_DO_IMM,
        CMD_READ_SPEED_IMM,
        CMD_WRITE_SPEED_IMM,
        CMD_WRITE_POS_IMM,
        CMD_PTP_IMM,
        CMD_HALT_IMM,
        CMD_STOP_IMM,
        CMD_CONTROL_BUF_IMM,

        //for ready queue
        CMD_PTP_QUEUE_WAIT,
        //for run queue
        CMD_PTP_QUEUE,
        CMD_SET_DO_QUEUE,
        CMD_WRITE_SPEED_QUEUE,
        CMD_HALT_QUEUE,
        CMD_DEALY_QUEUE,
        CMD_WRITE_POS_QUEUE,
        CMD_WAIT_DI_QUEUE,
    };

    //Control buffer CMD type
    public enum ControlBufType : byte
    {
        STOP_BUF = 0,
        RUN_BUF,
        PAUSE_BUF,
        NULL_BUF,
    }
}
