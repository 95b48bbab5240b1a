// Plays the host's part, then runs typed lines.
using System;
using FishNet;
using FishNet.Connection;
using Game.Loop;
using General.Interface;
using MasterServerToolkit.MasterServer;

// Installed before the handler starts and before any client connects, since Connect below reads
// the server through InstanceFinder.
InstanceFinder.ServerManager = new ServerManager();
var chat = new ChatBroadcastHandler();
chat.OnStartServer();
var clients = new[] { Connect(1), Connect(2) };
var roomServer = new RoomServerManager();
// The reader is made before the room registers, in the same order as the first room test, so later
// set and get commands reach the registered room.
var reader = new CustomPropertyReader(roomServer);
roomServer.RegisterRoom();

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits into at most three parts so the message keeps its spaces: "1 Ann hello there" gives
    // "1", "Ann" and "hello there".
    var words = line.Split(' ', 3);
    if (words[0] == "system")
    {
        // Skips the 7 characters of "system "; a bare "system" gives an empty message instead of
        // throwing.
        chat.SendSystemMessage(line.Substring(Math.Min(7, line.Length)));
    }
    else if (words[0] == "set" && words.Length == 3)
    {
        reader.UpdateRoomProperty(words[1], words[2]);
    }
    else if (words[0] == "get" && words.Length > 1)
    {
        Console.WriteLine(reader.GetEnum<Mode>(words[1]));
    }
    else if (int.TryParse(words[0], out var id) && id is 1 or 2 && words.Length > 1)
    {
        clients[id - 1].Broadcast(new ChatBroadcast { Username = words[1], Message = words.Length > 2 ? words[2] : "" });
    }
}
chat.OnStopServer();

NetworkConnection Connect(int id)
{
    var client = InstanceFinder.ServerManager.Connect(id);
    // Each client prints what the server sends it, labelled with its id; anything that is not a
    // ChatBroadcast is printed as it is.
    client.Received = m => Console.WriteLine(m is ChatBroadcast c ? $"client {id}: {c.Username}: {c.Message}" : m);
    return client;
}

enum Mode
{
    None,
    Duel,
    Race
}
