/*
 * Keeps a reference to the current room controller and reads or writes the room's custom options
 * through it. The constructor runs Init, which subscribes to the manager's room-registered event
 * and also takes the controller if it already exists. This sets the reference whichever happens
 * first. UpdateRoomProperty and GetEnum both fall back when no controller is known.
 */
using System;
using MasterServerToolkit.MasterServer;
using MasterServerToolkit.Utils;
using UnityEngine;

namespace Game.Loop
{
    public class CustomPropertyReader
    {
        RoomController _roomController;
        private RoomServerManager _roomServerManager;

        public CustomPropertyReader(RoomServerManager roomServerManager)
        {
            _roomServerManager = roomServerManager;
            Init();
        }

        public void Init()
        {
            if (_roomServerManager != null)
            {
                _roomServerManager.OnRoomRegisteredEvent.AddListener(OnRoomRegistered);
                if (_roomServerManager.RoomController is not null)
                {
                    _roomController = _roomServerManager.RoomController;
                }

            }
            else
            {

                Debug.LogWarning("ROOM SERVER MANAGER NOT FOUND");
            }
        }

        private void OnRoomRegistered(RoomController roomController)
        {
            _roomController = roomController;
        }

        public void UpdateRoomProperty(string key, string value)
        {
            if (_roomController is null)
            {
                Debug.LogWarning("RoomController не установлен. Невозможно обновить свойства комнаты.");
                return;
            }

            // Changes the in-memory options first, then saves them; a failed save is only logged
            // from the callback, and the local change stays.
            _roomController.Options.CustomOptions.Set(key, value);

            _roomController.SaveOptions(_roomController.Options, (success, error) =>
            {
                if (!success)
                {
                    Debug.LogError($"Ошибка при обновлении кастомного свойства комнаты '{key}': {error}");
                }
            });
        }

        public string GetEnum<T>(string key, string defaultValue = "None") where T : struct, Enum
        {
            if (_roomController is not null)
            {
                // Enum.Parse runs only on this path, so a defaultValue that is not a name of T
                // throws here but is returned unchanged when there is no controller. The value
                // comes back as its enum name string.
                return _roomController.Options.CustomOptions.AsEnum<T>(key, Enum.Parse<T>(defaultValue)).ToString();
            }

            return defaultValue;

        }
    }
}
