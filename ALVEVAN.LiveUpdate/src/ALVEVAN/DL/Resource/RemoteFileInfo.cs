/*
 * What the server told about a download: its size and whether it serves byte ranges.
 */
namespace ALVEVAN.DL.Resource
{
    public class RemoteFileInfo
    {
        public long FileSize { get; set; }

        public bool AcceptRanges { get; set; }
    }
}
