namespace SocketClient.Transport
{
    /// <summary>
    /// The int markers of the relay link, each sent as a 4-byte big-endian int.
    /// HealthCheck is the heartbeat the client sends; the relay answers it with the same 1, which
    /// TransportClient.ReceiveMessage reads as the heartbeat reply. GetData marks a data frame (marker, then
    /// length, then payload) in both directions: the client marks its answers with it, and the relay's
    /// command frames come marked 13. The registration in Init: the client sends Version and Partition, the relay
    /// answers ReadSub, the client sends SendData, the length and the "DES\t" string.
    /// </summary>
    public enum TransportStatusEnum
    {
        HealthCheck = 1,
        Version = 2,
        Partition = 3,
        ReadSub = 4,
        SendData = 5,
        GetData = 13
    }
}
