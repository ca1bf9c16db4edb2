using System.Drawing;
using System.IO;
using ALVEVAN.Emot;
using ALVEVAN.Face;
using Xunit;

namespace ALVEVAN.Tests
{
    public class EmotFaceCacheTests
    {
        [Fact]
        public void EmotCacheGetFindsEmbeddedEmoticonWithItsSources()
        {
            EmotItem item = EmotCache.Get("/wx");
            Assert.NotNull(item);
            Assert.Equal("app://alvevan.emot/emots/" + item.FileName, item.Source);
            Assert.Equal("app://alvevan.emot/emots/minis/" + item.MiniFileName, item.MiniSource);
            Assert.Contains(item, EmotCache.EmotList);
        }

        [Fact]
        public void EmotCacheGetOfUnknownCodeGivesNull()
        {
            Assert.Null(EmotCache.Get("/no-such-code"));
            // Lookup is case-sensitive: "/wx" exists, "/WX" does not.
            Assert.Null(EmotCache.Get("/WX"));
        }

        [Fact]
        public void FaceCacheGetNamesAnEmbeddedPicture()
        {
            FaceItem face = FaceCache.Get("50");
            Assert.NotNull(face);
            Assert.True(face.IsResource);
            using (Stream s = typeof(FaceCache).Assembly.GetManifestResourceStream(face.Path))
            using (Image image = Image.FromStream(s))
            {
                Assert.True(image.Width > 0);
            }
            // Every face in FaceDict, not only "50", must name an existing resource.
            Assert.All(FaceCache.FaceDict.Values, f => Assert.NotNull(typeof(FaceCache).Assembly.GetManifestResourceStream(f.Path)));
        }

        [Fact]
        public void FaceCacheGetOfBlankOrUnknownCodeGivesNull()
        {
            Assert.Null(FaceCache.Get(" "));
            Assert.Null(FaceCache.Get(null));
            Assert.Null(FaceCache.Get("7"));
        }
    }
}
