// Stand-in for Master Server Toolkit's room server: only what src/ calls; no master server.
using System;
using System.Collections.Generic;
using MasterServerToolkit.Utils;
using UnityEngine.Events;

namespace MasterServerToolkit.MasterServer
{
    public class RoomServerManager
    {
        public UnityEvent<RoomController> OnRoomRegisteredEvent = new();
        public RoomController RoomController { get; private set; }

        // The master server's answer to this room server.
        public void RegisterRoom()
        {
            RoomController = new RoomController();
            OnRoomRegisteredEvent.Invoke(RoomController);
        }
    }

    public class RoomController
    {
        public RoomOptions Options { get; private set; } = new();

        /// <summary>
        /// Keeps the options and reports success at once; the toolkit's controller sends them to
        /// the master server and calls back on its reply.
        /// </summary>
        public void SaveOptions(RoomOptions options, Action<bool, string> callback)
        {
            Options = options;
            callback(true, null);
        }
    }

    public class RoomOptions
    {
        public MstProperties CustomOptions = new();
    }
}

namespace MasterServerToolkit.Utils
{
    public class MstProperties
    {
        private readonly Dictionary<string, string> _values = new();

        public void Set(string key, string value) => _values[key] = value;

        public T AsEnum<T>(string key, T defaultValue) where T : struct, Enum
            => _values.TryGetValue(key, out var value) && Enum.TryParse(value, out T result) ? result : defaultValue;
    }
}
