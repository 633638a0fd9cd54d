namespace TALVIRIX.Reader.InstallManager
{
    /// <summary>
    /// Service states. GetStatus answers with the first group (frmMain.WakeUpService switches on
    /// it); Query, Start, Stop, Install and Uninstall answer with the STATE names sc.exe prints
    /// (frmServiceManagement paints them), or NotRegister when the service is not installed.
    /// </summary>
    public enum eState
    {
        Running, Stop, Waiting, NotRegister, Error, RequestStart, StartPending, RequestStop, StopPending,
        RUNNING, STOPPED, START_PENDING, STOP_PENDING, PAUSED, PAUSE_PENDING, CONTINUE_PENDING, STARTING, UNKNOWN
    }
}
