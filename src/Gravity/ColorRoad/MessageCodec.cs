/*
 * Codec every game message passes through: EncodeMessage runs on a finished outgoing message just
 * before it is sent, DecodeMessage on an incoming data message before its id is read. Messages go
 * as written (no compression or encryption is applied), so both ends read the plain layout.
 */
using Lidgren.Network;

namespace Gravity.ColorRoad
{
    public class MessageCodec
    {
        private readonly NetPeer peer;

        public MessageCodec(NetPeer peer)
        {
            this.peer = peer;
        }

        public void EncodeMessage(NetOutgoingMessage msg)
        {
        }

        public void DecodeMessage(NetIncomingMessage msg)
        {
        }
    }
}
