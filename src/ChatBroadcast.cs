/*
 * Holds one chat line's sender name, text and kind, passed as a broadcast between clients and the
 * server.
 */
using FishNet;

namespace General.Interface
{
    public struct ChatBroadcast : IBroadcast
    {
        public string Username;
        public string Message;
        public ChatMessageType MessageType;
    }

    public enum ChatMessageType
    {
        Global
    }
}
