/*
 * Downloads one resource over HTTP into LocalFile on a background thread, creating the folder.
 * Start on a running download changes nothing; Pause stops it at the next block (Paused); a
 * paused download whose server takes byte ranges goes on from the bytes it has. A finished one
 * passes Complated and Stoping, reaches StopFinish (StateChanged) and only then tells the manager
 * (Ended); a failed one is Faild with LastError.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using ALVEVAN.DL.Enum;
using ALVEVAN.DL.Resource;

namespace ALVEVAN.DL.Download
{
    public class Downloader
    {
        private readonly object sync = new object();
        private volatile bool pauseRequested;

        internal Downloader(ResourceLocation location, string localFile)
        {
            ResourceLocation = location;
            LocalFile = localFile;
            CreatedDateTime = DateTime.Now;
        }

        public ResourceLocation ResourceLocation { get; private set; }
        public string LocalFile { get; private set; }
        public RemoteFileInfo ResourceInfo { get; private set; }
        public DateTime CreatedDateTime { get; private set; }
        public EDownloaderState DownLoaderState { get; private set; }
        public Exception LastError { get; private set; }
        public long DownloadedCompletedTotal { get; private set; }
        public double Rate { get; private set; }

        public long FileSize
        {
            get { return ResourceInfo == null ? 0 : ResourceInfo.FileSize; }
        }

        public double Progress
        {
            get { return FileSize > 0 ? Math.Round(DownloadedCompletedTotal * 100.0 / FileSize, 2) : 0; }
        }

        public TimeSpan LeaveTime
        {
            get { return Rate > 0 ? TimeSpan.FromSeconds(Math.Max(0, FileSize - DownloadedCompletedTotal) / Rate) : TimeSpan.Zero; }
        }

        public event EventHandler StateChanged;

        internal event EventHandler Ended;

        private bool IsRunning
        {
            get
            {
                EDownloaderState s = DownLoaderState;
                return s == EDownloaderState.Preparing || s == EDownloaderState.Working || s == EDownloaderState.Pausing
                    || s == EDownloaderState.Complated || s == EDownloaderState.Stoping;
            }
        }

        public void Start()
        {
            lock (sync)
            {
                if (IsRunning)
                {
                    return;
                }
                pauseRequested = false;
                LastError = null;
                DownLoaderState = EDownloaderState.Preparing;
            }
            OnStateChanged();
            new Thread(Work) { IsBackground = true }.Start();
        }

        public void Pause()
        {
            lock (sync)
            {
                if (DownLoaderState != EDownloaderState.Preparing && DownLoaderState != EDownloaderState.Working)
                {
                    return;
                }
                pauseRequested = true;
                DownLoaderState = EDownloaderState.Pausing;
            }
            OnStateChanged();
        }

        private void Work()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ResourceLocation.URL);
                VarDefine.ApplyProxy(request);
                long from = ResourceInfo != null && ResourceInfo.AcceptRanges && File.Exists(LocalFile) ? new FileInfo(LocalFile).Length : 0;
                if (from > 0)
                {
                    request.AddRange(from);
                }
                bool paused = false;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                    {
                        from = 0;
                    }
                    ResourceInfo = new RemoteFileInfo
                    {
                        FileSize = from + Math.Max(0, response.ContentLength),
                        AcceptRanges = string.Equals(response.Headers["Accept-Ranges"], "bytes", StringComparison.OrdinalIgnoreCase)
                    };
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LocalFile)));
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = new FileStream(LocalFile, from > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                    {
                        DownloadedCompletedTotal = from;
                        if (!SetStateUnlessPaused(EDownloaderState.Working))
                        {
                            paused = true;
                        }
                        Stopwatch watch = Stopwatch.StartNew();
                        byte[] buffer = new byte[8192];
                        int read;
                        while (!paused && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            DownloadedCompletedTotal += read;
                            Rate = (DownloadedCompletedTotal - from) / Math.Max(watch.Elapsed.TotalSeconds, 0.001);
                            paused = pauseRequested;
                        }
                    }
                }
                Rate = 0;
                if (paused)
                {
                    SetState(EDownloaderState.Paused);
                    return;
                }
                SetState(EDownloaderState.Complated);
                SetState(EDownloaderState.Stoping);
                SetState(EDownloaderState.StopFinish);
                if (Ended != null)
                {
                    Ended(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Rate = 0;
                LastError = ex;
                SetState(EDownloaderState.Faild);
            }
        }

        private bool SetStateUnlessPaused(EDownloaderState state)
        {
            lock (sync)
            {
                if (pauseRequested)
                {
                    return false;
                }
                DownLoaderState = state;
            }
            OnStateChanged();
            return true;
        }

        private void SetState(EDownloaderState state)
        {
            lock (sync)
            {
                DownLoaderState = state;
            }
            OnStateChanged();
        }

        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
    }
}
