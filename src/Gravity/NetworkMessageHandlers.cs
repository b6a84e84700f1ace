/*
 * Table from a 16-bit message id to the handler that reads that message. Registering an id that is
 * already present replaces its handler, and AddHandlers copies another table over this one the
 * same way, so the table added last wins for an id both hold.
 */
using System.Collections.Generic;

namespace Gravity
{
    public class NetworkMessageHandlers
    {
        private readonly Dictionary<ushort, NetworkMessageDelegate> handlers = new Dictionary<ushort, NetworkMessageDelegate>();

        public void RegisterHandler(ushort msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        /// <summary>
        /// Null when no handler is registered for the id.
        /// </summary>
        public NetworkMessageDelegate GetHandler(ushort msgType)
        {
            NetworkMessageDelegate handler;
            handlers.TryGetValue(msgType, out handler);
            return handler;
        }

        public void ClearHandler()
        {
            handlers.Clear();
        }

        public void AddHandlers(NetworkMessageHandlers other)
        {
            foreach (var pair in other.handlers)
            {
                handlers[pair.Key] = pair.Value;
            }
        }
    }
}
