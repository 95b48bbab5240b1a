/*
 * Tests the chat handler through the stub server with two connected clients, which log each
 * broadcast they receive as a (client id, message) pair in one list. Each test gets a fresh
 * server, handler and list, and sends from client 1.
 */
using System.Collections.Generic;
using System.Threading;
using FishNet;
using FishNet.Connection;
using Game.Loop;
using General.Interface;
using UnityEngine;
using Xunit;

public class ChatTests
{
    private readonly List<(int, object)> _received = new();
    private readonly NetworkConnection _client;
    private readonly ChatBroadcastHandler _handler = new();

    public ChatTests()
    {
        InstanceFinder.ServerManager = new ServerManager();
        _client = Connect(1);
        Connect(2);
        _handler.OnStartServer();
        // Blocks until the stub clock, which counts from process start, reaches 1.1 seconds; once
        // that has passed, later tests skip the wait.
        while (Time.time < 1.1f)
        {
            Thread.Sleep(50);
        }
    }

    private NetworkConnection Connect(int id)
    {
        var client = InstanceFinder.ServerManager.Connect(id);
        client.Received = m => _received.Add((id, m));
        return client;
    }

    private static ChatBroadcast Line(string username, string message) => new ChatBroadcast { Username = username, Message = message };

    private void Send(string username, string message) => _client.Broadcast(Line(username, message));

    /// <summary>
    /// Checks order, client 1 then client 2, and compares the boxed ChatBroadcast values field by
    /// field; Line leaves MessageType at Global, its only member.
    /// </summary>
    private void AssertEveryClientGot(object line) => Assert.Equal(new[] { (1, line), (2, line) }, _received);

    [Fact]
    public void RelaysLineToEveryClient()
    {
        Send("Ann", "hi");
        AssertEveryClientGot(Line("Ann", "hi"));
        Connect(3).Broadcast(Line("Bob", "hi"));
        // Client 3 joined before Bob's line, so that line reaches three clients: 2 + 3 = 5
        // entries.
        Assert.Equal(5, _received.Count);
    }

    [Fact]
    public void DropsEmptyAndSpamAndCutsLongLines()
    {
        Send("Ann", "");
        Send("", "hi");
        Send("Ann", new string('a', 230));
        Send("Ann", "again");
        // Only the 230-character line arrives, cut to 200 characters plus "..."; the empty lines
        // and the quick follow-up are dropped.
        AssertEveryClientGot(Line("Ann", new string('a', 200) + "..."));
    }

    [Fact]
    public void RelaysNothingAfterStopServer()
    {
        _handler.OnStopServer();
        Send("Ann", "hi");
        Assert.Empty(_received);
    }

    [Fact]
    public void SendsSystemMessageToEveryClient()
    {
        _handler.SendSystemMessage("start");
        AssertEveryClientGot(Line("Система", "start"));
    }
}
