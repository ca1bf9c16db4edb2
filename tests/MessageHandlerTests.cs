/*
 * Checks that MessageHandler turns a MessagePack into bytes and back. A full pack, with its
 * extension lists and routing pack, must come back with every field intact, and the bytes must
 * hold neither the content nor field names as plain text. An empty or null buffer throws, while
 * bytes that do not decrypt give null. Separately, MessagePack and BSMessage must act as one
 * HashSet key when their MessageID or Tick match.
 */
using System;
using System.Collections.Generic;
using ALVEVAN.MP.Package;
using ALVEVAN.MP.PackageHandler;
using ALVEVAN.Service.Entity;
using Xunit;

namespace ALVEVAN.Tests
{
    public class MessageHandlerTests
    {
        [Fact]
        public void RoundTripKeepsFieldsExtensionListsAndRoutingPack()
        {
            MessagePack pack = new MessagePack();
            pack.MessageCode = 7;
            pack.MessageContent = "你好 hello";
            pack.IsMsgEx = true;
            pack.MessagePackEx = new MessagePackEx();
            pack.MessagePackEx.MsgExType = EMsgExType.Image;
            pack.MessagePackEx.FontFamily = "SimSun";
            pack.MessagePackEx.ImageList.Add(new ImageItem { Index = 1, Code = "a.png", Data = new byte[] { 1, 2, 3 } });
            pack.MessagePackEx.MsgList.Add("part one");
            pack.RoutingPack = new RoutingPack();
            pack.RoutingPack.SendName = "alice";

            MessagePack back = MessageHandler.FromBytes(MessageHandler.ToBytes(pack));

            // MessageID is never set here, so whatever value the new pack holds must survive the
            // round trip unchanged.
            Assert.Equal(pack.MessageID, back.MessageID);
            Assert.Equal(7, back.MessageCode);
            Assert.Equal("你好 hello", back.MessageContent);
            Assert.True(back.IsMsgEx);
            Assert.Equal(EMsgExType.Image, back.MessagePackEx.MsgExType);
            Assert.Equal("SimSun", back.MessagePackEx.FontFamily);
            // Assert.Single checks that exactly one image came back and returns it, so its bytes
            // can be compared.
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(back.MessagePackEx.ImageList).Data);
            Assert.Equal(new List<string> { "part one" }, back.MessagePackEx.MsgList);
            Assert.Equal("alice", back.RoutingPack.SendName);
        }

        [Fact]
        public void ToBytesGivesNoPlainJson()
        {
            MessagePack pack = new MessagePack { MessageContent = "secret words" };
            // Reading the bytes as UTF-8 exposes any plain text they carry; neither the content
            // nor the property name may appear.
            string raw = System.Text.Encoding.UTF8.GetString(MessageHandler.ToBytes(pack));
            Assert.DoesNotContain("secret words", raw);
            Assert.DoesNotContain("MessageContent", raw);
        }

        [Fact]
        public void FromBytesOfEmptyBufferThrows()
        {
            Assert.Throws<NullReferenceException>(() => MessageHandler.FromBytes(new byte[0]));
            Assert.Throws<NullReferenceException>(() => MessageHandler.FromBytes(null));
        }

        [Fact]
        public void FromBytesOfBytesThatDoNotDecryptGivesNull()
        {
            // Five bytes that fail to decrypt give null rather than an exception, unlike the empty
            // or null buffers above.
            Assert.Null(MessageHandler.FromBytes(new byte[] { 1, 2, 3, 4, 5 }));
        }

        [Fact]
        public void PacketsAndMessagesThatAreEqualAreOneKeyInAHashSet()
        {
            MessagePack pack = new MessagePack();
            // The second pack shares only MessageID with the first, so the set holds one item only
            // if Equals and GetHashCode both go by MessageID; BSMessage is checked the same way by
            // Tick.
            Assert.Single(new HashSet<MessagePack> { pack, new MessagePack { MessageID = pack.MessageID } });
            BSMessage message = new BSMessage();
            Assert.Single(new HashSet<BSMessage> { message, new BSMessage { Tick = message.Tick } });
        }
    }
}
