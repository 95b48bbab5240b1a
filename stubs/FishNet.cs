// Stand-in for FishNet: only what src/ calls; routes broadcasts inside one process.
using System;
using System.Collections.Generic;
using FishNet.Connection;
using FishNet.Transporting;

namespace FishNet
{
    public interface IBroadcast
    {
    }

    public static class InstanceFinder
    {
        public static ServerManager ServerManager { get; set; }
    }

    public class ServerManager
    {
        private readonly Dictionary<Type, Delegate> _handlers = new();
        private readonly List<NetworkConnection> _clients = new();

        public NetworkConnection Connect(int clientId)
        {
            var client = new NetworkConnection(this, clientId);
            _clients.Add(client);
            return client;
        }

        /// <summary>
        /// requireAuthentication is ignored here, so broadcasts from every connection reach the
        /// handlers; in FishNet, a handler registered with it true is not called for a connection
        /// that has not authenticated.
        /// </summary>
        public void RegisterBroadcast<T>(Action<NetworkConnection, T, Channel> handler, bool requireAuthentication = true)
        {
            _handlers[typeof(T)] = Delegate.Combine(_handlers.GetValueOrDefault(typeof(T)), handler);
        }

        public void UnregisterBroadcast<T>(Action<NetworkConnection, T, Channel> handler)
        {
            _handlers[typeof(T)] = Delegate.Remove(_handlers.GetValueOrDefault(typeof(T)), handler);
        }

        // Sends to every connected client.
        public void Broadcast<T>(T message)
        {
            foreach (var client in _clients)
            {
                client.Received?.Invoke(message);
            }
        }

        internal void Receive<T>(NetworkConnection sender, T message)
        {
            (_handlers.GetValueOrDefault(typeof(T)) as Action<NetworkConnection, T, Channel>)?.Invoke(sender, message, Channel.Reliable);
        }
    }
}

namespace FishNet.Connection
{
    public class NetworkConnection
    {
        private readonly ServerManager _server;

        public int ClientId { get; }
        // Gets each broadcast that the server sends.
        public Action<object> Received;

        public NetworkConnection(ServerManager server, int clientId)
        {
            _server = server;
            ClientId = clientId;
        }

        // Sends to the server.
        public void Broadcast<T>(T message) => _server.Receive(this, message);
    }
}

namespace FishNet.Object
{
    public class NetworkBehaviour : UnityEngine.MonoBehaviour
    {
        public virtual void OnStartServer()
        {
        }

        public virtual void OnStopServer()
        {
        }
    }
}

namespace FishNet.Transporting
{
    public enum Channel
    {
        Reliable
    }
}

namespace FishNet.Serializing
{
}
