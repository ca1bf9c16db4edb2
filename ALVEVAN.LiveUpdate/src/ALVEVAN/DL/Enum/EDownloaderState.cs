/*
 * The states a Downloader passes through: a finished download goes Working, Complated (all bytes
 * in), Stoping (file closed), StopFinish; a paused one Pausing, Paused; a failed one Faild.
 */
namespace ALVEVAN.DL.Enum
{
    public enum EDownloaderState
    {
        NeedToPrepare,
        Preparing,
        Working,
        Pausing,
        Paused,
        Complated,
        Stoping,
        StopFinish,
        Faild
    }
}
