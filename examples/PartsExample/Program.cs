/*
 * Example of the libraries ALVEVAN.Emot, ALVEVAN and ALVEVAN.Face: looks up an emoticon and a face
 * value, opens the face's embedded picture, and sends a packet with an extension through
 * MessageHandler and back.
 */
using System;
using System.Drawing;
using System.IO;
using ALVEVAN.Emot;
using ALVEVAN.Face;
using ALVEVAN.MP.Package;
using ALVEVAN.MP.PackageHandler;

namespace PartsExample
{
    class Program
    {
        static void Main()
        {
            // Codes are matched exactly as typed: the tests show "/wx" is found but "/WX" is not,
            // and a null result would make the next line throw.
            EmotItem emot = EmotCache.Get("/wx");
            Console.WriteLine("emoticon {0}: {1} (small: {2}), {3} in all", emot.Code, emot.Source, emot.MiniSource, EmotCache.EmotList.Count);

            FaceItem face = FaceCache.Get("50");
            // The face's Path is a manifest resource name in the face library's assembly, so the
            // picture is opened from that assembly, not from disk.
            using (Stream s = typeof(FaceCache).Assembly.GetManifestResourceStream(face.Path))
            using (Image picture = Image.FromStream(s))
            {
                Console.WriteLine("face {0}: {1}, {2}x{3} picture", face.Code, face.Path, picture.Width, picture.Height);
            }

            // The packet carries an extension with two text parts, a font and a routing pair, all
            // of which are printed again from the bytes after the round trip.
            MessagePack pack = new MessagePack { MessageCode = 1, MessageContent = "hello", IsMsgEx = true };
            pack.MessagePackEx = new MessagePackEx { MsgExType = EMsgExType.Text, FontFamily = "SimSun" };
            pack.MessagePackEx.MsgList.Add("hello ");
            pack.MessagePackEx.MsgList.Add("world");
            pack.RoutingPack = new RoutingPack { SendName = "alice", ReceiveName = "bob" };
            // ToBytes and FromBytes run back to back, so the output shows what survives
            // serialization; MessageID is read from the result and is not set in this code.
            byte[] bytes = MessageHandler.ToBytes(pack);
            MessagePack back = MessageHandler.FromBytes(bytes);
            Console.WriteLine("packet {0} ({1} bytes): code {2}, \"{3}\", extension {4} \"{5}\" in {6}, from {7} to {8}",
                back.MessageID, bytes.Length, back.MessageCode, back.MessageContent, back.MessagePackEx.MsgExType,
                back.MessagePackEx.GetMsgListStr(), back.MessagePackEx.FontFamily, back.RoutingPack.SendName, back.RoutingPack.ReceiveName);
        }
    }
}
