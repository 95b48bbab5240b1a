/*
 * Tests how CustomPropertyReader writes and reads a room's custom properties through the stub room
 * server, depending on when the room registers. xUnit builds a fresh manager for each test, so
 * registrations do not carry over.
 */
using Game.Loop;
using MasterServerToolkit.MasterServer;
using Xunit;

public class RoomTests
{
    private enum Mode
    {
        None,
        Duel
    }

    private readonly RoomServerManager _manager = new();

    [Fact]
    public void ReadsBackUpdatedPropertyOfRegisteredRoom()
    {
        var reader = new CustomPropertyReader(_manager);
        _manager.RegisterRoom();
        reader.UpdateRoomProperty("mode", "Duel");
        Assert.Equal("Duel", reader.GetEnum<Mode>("mode"));
    }

    [Fact]
    public void GivesDefaultBeforeAnyRoomRegisters()
    {
        var reader = new CustomPropertyReader(_manager);
        reader.UpdateRoomProperty("mode", "Duel");
        // An update made while no room is registered is not kept for the room registered later, so
        // the read still gives None.
        Assert.Equal("None", reader.GetEnum<Mode>("mode"));
        _manager.RegisterRoom();
        Assert.Equal("None", reader.GetEnum<Mode>("mode"));
    }

    [Fact]
    public void ReaderMadeLaterTakesRoomAndUnknownNameGivesDefault()
    {
        _manager.RegisterRoom();
        var reader = new CustomPropertyReader(_manager);
        // Bogus is not a Mode name, so the read falls back to None.
        reader.UpdateRoomProperty("mode", "Bogus");
        Assert.Equal("None", reader.GetEnum<Mode>("mode"));
        reader.UpdateRoomProperty("mode", "Duel");
        Assert.Equal("Duel", reader.GetEnum<Mode>("mode"));
    }
}
