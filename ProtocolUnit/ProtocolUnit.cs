namespace ProtocolUnit
{
    public enum DevAgentCommand
    {
        /// <summary>
        /// NoCommand is the zero value, so a default or uninitialized command reads as no command.
        /// </summary>
        NoCommand = 0,
        OpenConnection,
        SayHello,
        Disconnect,
        ReadConfig,
        WriteConfig,
        ReadMaps,
        WriteMaps,
        ReadStatus,
        
    }
    public enum BoxStatus
    {
        /// <summary>
        /// Disconnected is zero, so a default status means no connection.
        /// </summary>
        Disconnected = 0,
        Searching,
        Connected,
    }
    /// <summary>
    /// The box's working mode, as it reports it in status key 110.
    /// </summary>
    public enum WorkingMode
    {
        Disabled = 0,
        Enabled,
        LearningNoThrottle,
        LearningFullThrottle,
    }
}
