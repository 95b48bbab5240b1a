/*
 * Relays chat between clients on the server. Once the server starts, it listens for ChatBroadcast
 * messages from clients. It drops messages sent too soon after the same client's last accepted
 * one, trims overlong text, and rejects messages that lack text or a username. Messages that pass
 * are resent to every client when global chat is enabled. SendSystemMessage lets server code push
 * a message to all clients without any of these checks.
 */
using System.Collections.Generic;
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Transporting;
using UnityEngine;
using General.Interface;

namespace Game.Loop
{
    public class ChatBroadcastHandler : NetworkBehaviour
    {
        [Header("Chat Settings")]
        [SerializeField] private bool _enableGlobalChat = true;
        [SerializeField] private int _maxMessageLength = 200;
        [SerializeField] private float _spamProtectionTime = 1f; // Защита от спама
        /// <summary>
        /// Time of each client's last accepted message, keyed by client id; it is written only
        /// after a message passes validation, so blocked or invalid messages do not restart the
        /// cooldown.
        /// </summary>
        private readonly Dictionary<int, float> _lastMessageTime = new();

        public override void OnStartServer()
        {
            base.OnStartServer();

            // Регистрируем обработчик broadcast от клиентов
            InstanceFinder.ServerManager.RegisterBroadcast<ChatBroadcast>(OnChatBroadcastReceived, true);
            Debug.Log("ChatBroadcastHandler: Server started, broadcast handler registered");
        }

        public override void OnStopServer()
        {
            base.OnStopServer();

            // The manager may already be gone during shutdown, so unregistering is skipped then.
            if (InstanceFinder.ServerManager != null)
            {
                InstanceFinder.ServerManager.UnregisterBroadcast<ChatBroadcast>(OnChatBroadcastReceived);
            }
            Debug.Log("ChatBroadcastHandler: Server stopped, broadcast handler unregistered");
        }

        private void OnChatBroadcastReceived(NetworkConnection sender, ChatBroadcast chatMsg, Channel channel)
        {
            Debug.Log($"ChatBroadcastHandler: Received message from {sender.ClientId}: {chatMsg.Message}");

            // Проверка на спам
            if (Time.time - _lastMessageTime.GetValueOrDefault(sender.ClientId) < _spamProtectionTime)
            {
                // With the default 1 second, a message at 10.4s following an accepted one at 10.0s
                // is dropped here.
                Debug.LogWarning($"ChatBroadcastHandler: Spam protection triggered for {sender.ClientId}");
                return;
            }

            // Проверка длины сообщения
            if (chatMsg.Message?.Length > _maxMessageLength)
            {
                // The result can exceed the limit by three characters: with the default 200, a
                // 250-character message becomes 203. A null message skips this branch because
                // comparing null with an int gives false, and it is rejected just below.
                chatMsg.Message = chatMsg.Message.Substring(0, _maxMessageLength) + "...";
            }

            // Валидация сообщения
            if (string.IsNullOrEmpty(chatMsg.Message) || string.IsNullOrEmpty(chatMsg.Username))
            {
                Debug.LogWarning($"ChatBroadcastHandler: Invalid message from {sender.ClientId}");
                return;
            }

            HandleGlobalMessage(sender, chatMsg);

            // The timestamp is recorded even when global chat is disabled and nothing was sent.
            _lastMessageTime[sender.ClientId] = Time.time;
        }

        private void HandleGlobalMessage(NetworkConnection sender, ChatBroadcast chatMsg)
        {
            if (!_enableGlobalChat)
            {
                Debug.LogWarning($"ChatBroadcastHandler: Global chat disabled, message from {sender.ClientId} ignored");
                return;
            }

            // Рассылаем сообщение всем клиентам
            InstanceFinder.ServerManager.Broadcast(chatMsg);
            Debug.Log($"ChatBroadcastHandler: Global message from {chatMsg.Username}: {chatMsg.Message}");
        }


        // Метод для отправки системных сообщений от сервера
        public void SendSystemMessage(string message)
        {
            // Built and broadcast directly, so it bypasses the cooldown, length and enabled
            // checks.
            var chatMsg = new ChatBroadcast
            {
                Username = "Система",
                Message = message,
                MessageType = ChatMessageType.Global
            };
            InstanceFinder.ServerManager.Broadcast(chatMsg);
        }
    }
}
