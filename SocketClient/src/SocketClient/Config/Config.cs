namespace SocketClient.Config
{
    /// <summary>
    /// Settings of the socket client. FormEvents imports it (using Config = SocketClient.Config.Config) but reads
    /// no member of it yet, so it holds none.
    /// </summary>
    public static class Config
    {
    }
}
