/*
 * Sends messages through the Sproto packer and unpacks the resulting bytes, checking the message
 * id and fields come back unchanged. It also checks that an unknown id yields no frame at all, and
 * that a town save encoded with Enco decodes through its constructor.
 */
using Xunit;

// Every request: a message made by the game's own classes goes through the packer and comes back equal.
public class NetTests
{
    [Fact]
    public void PushComesBackFromThePackersBytesAsAnEqualObject()
    {
        bool response;
        byte[] frame = SprotoMessagePacker.GenSprotoMessageData(new SprotoType.DelayPing.request { pid = 42 }, 1012, out response);
        NetMessage message = SprotoMessagePacker.GenNetMessage(frame);
        // A push is not flagged as expecting a response.
        Assert.False(response);
        Assert.Equal(1012, message.id);
        Assert.Equal(42, ((SprotoType.DelayPing.request)message.data).pid);
    }

    [Fact]
    public void AnIdTheProtocolDoesNotKnowMakesNoFrame()
    {
        bool response;
        // The unknown id alone is enough for a null result; no data object is passed.
        Assert.Null(SprotoMessagePacker.GenSprotoMessageData(null, 99999, out response));
    }

    [Fact]
    public void TownSaveOfANonAsciiNameComesBackWithTheFieldsAfterTheTown()
    {
        CS_TownSave save = new CS_TownSave();
        // A name with a non-ASCII letter checks that the text round-trips, and HeroChanged, set
        // after it, checks that the fields written after the town still decode.
        save.TownChange.NickName = "Zoë";
        save.HeroChanged = 1;
        CS_TownSave back = new CS_TownSave(save.Enco(null));
        Assert.Equal("Zoë", back.TownChange.NickName);
        Assert.Equal(1, back.HeroChanged);
    }
}
