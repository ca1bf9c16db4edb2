/*
 * One image list shared by the download lists, with one small image per file extension (blank
 * placeholders: no file-type art in this build).
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ALVEVAN.LiveUpdate.UC
{
    public static class FileTypeImageList
    {
        private static readonly ImageList imageList = new ImageList();
        private static readonly Dictionary<string, int> indexes = new Dictionary<string, int>();

        public static ImageList GetSharedInstance()
        {
            return imageList;
        }

        public static int GetImageIndexByExtention(string extension)
        {
            string key = (extension ?? string.Empty).ToLowerInvariant();
            int index;
            if (!indexes.TryGetValue(key, out index))
            {
                imageList.Images.Add(new Bitmap(16, 16));
                index = imageList.Images.Count - 1;
                indexes[key] = index;
            }
            return index;
        }
    }
}
