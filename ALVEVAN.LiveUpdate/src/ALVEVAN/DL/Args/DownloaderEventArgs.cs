/*
 * Names the download a DownloadManager event is about.
 */
using System;
using ALVEVAN.DL.Download;

namespace ALVEVAN.DL.Args
{
    public class DownloaderEventArgs : EventArgs
    {
        public DownloaderEventArgs(Downloader downloader)
        {
            Downloader = downloader;
        }

        public Downloader Downloader { get; private set; }
    }
}
