// Stand-in for the game server connection: keeps the packets sent, in order. Nothing answers.
using System.Collections.Generic;

namespace Games.Global
{
    public class NetworkSystem
    {
        public static readonly NetworkSystem Instance = new NetworkSystem();

        public readonly List<object> SentPackets = new List<object>();

        public void SendMessage(object packet)
        {
            SentPackets.Add(packet);
        }
    }
}
