/*
 * Handler type that takes one incoming Lidgren message and returns nothing.
 */
using Lidgren.Network;

namespace Gravity
{
    public delegate void NetworkMessageDelegate(NetIncomingMessage netMsg);
}
