/*
 * Holds the program's downloads (one shared Instance), reports each one added, removed and
 * ended, pauses them all and sums the rate of those working.
 */
using System;
using System.Collections.Generic;
using ALVEVAN.DL.Args;
using ALVEVAN.DL.Enum;
using ALVEVAN.DL.Resource;

namespace ALVEVAN.DL.Download
{
    public class DownloadManager
    {
        private static readonly DownloadManager instance = new DownloadManager();
        private readonly List<Downloader> downloads = new List<Downloader>();

        public static DownloadManager Instance
        {
            get { return instance; }
        }

        public List<Downloader> Downloads
        {
            get { return downloads; }
        }

        public double TotalDownloadRate
        {
            get
            {
                double total = 0;
                foreach (Downloader downloader in downloads.ToArray())
                {
                    if (downloader.DownLoaderState == EDownloaderState.Working)
                    {
                        total += downloader.Rate;
                    }
                }
                return total;
            }
        }

        public event EventHandler<DownloaderEventArgs> DownloadAdded;
        public event EventHandler<DownloaderEventArgs> DownloadRemoved;
        public event EventHandler<DownloaderEventArgs> DownloadEnded;

        public Downloader Add(ResourceLocation location, string localFile, int segments, bool autoStart)
        {
            Downloader downloader = new Downloader(location, localFile);
            downloader.Ended += delegate
            {
                Raise(DownloadEnded, downloader);
            };
            downloads.Add(downloader);
            Raise(DownloadAdded, downloader);
            if (autoStart)
            {
                downloader.Start();
            }
            return downloader;
        }

        public void RemoveDownloadFile(Downloader downloader)
        {
            downloader.Pause();
            downloads.Remove(downloader);
            Raise(DownloadRemoved, downloader);
        }

        public void PauseAll()
        {
            foreach (Downloader downloader in downloads.ToArray())
            {
                downloader.Pause();
            }
        }

        private void Raise(EventHandler<DownloaderEventArgs> handler, Downloader downloader)
        {
            if (handler != null)
            {
                handler(this, new DownloaderEventArgs(downloader));
            }
        }
    }
}
