/*
 * Shows every download of the shared DownloadManager as one row in an owner-drawn list and lets
 * callers start or pause the selected ones. Rows are built when the control is constructed and
 * whenever the manager reports an added download; removed downloads lose their rows, on the UI
 * thread once the window exists. Disposing the control takes its handlers off the manager. Two
 * hashtables link each row to its downloader and back, and every action finds its downloader
 * through them. Cell values are not refreshed on their own: callers run
 * UpdateDownloadList, as PauseAll does, and UpdateUI to raise SelectionChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ALVEVAN.DL.Download;
using ALVEVAN.DL.Enum;
using ALVEVAN.DL.Args;
using ALVEVAN.LiveUpdate.UC;
using ALVEVAN.DL.Formatter;

namespace ALVEVAN.LiveUpdate
{
    public class DownloadList : UserControl
    {
        private IContainer components;
        private ListViewEx listView;
        private ColumnHeader colName;
        private ColumnHeader colSize;
        private ColumnHeader colDownloaded;
        private ColumnHeader colProgress;
        private ColumnHeader colTimeLeft;
        private ColumnHeader colRate;
        private ColumnHeader colSavedTo;
        private ColumnHeader colCreated;
        private ColumnHeader colState;
        private ColumnHeader colMode;
        /// <summary>
        /// Row to downloader, used to resolve selected rows and during refresh.
        /// </summary>
        private Hashtable itemToDownloader;
        /// <summary>
        /// Downloader to row, used to find the row when the manager reports a removal.
        /// </summary>
        private Hashtable downloaderToItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DownloadManager.Instance.DownloadAdded -= DownloadAdded;
            DownloadManager.Instance.DownloadRemoved -= DownloadRemoved;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The saved-to, state and mode columns get zero width, so they stay in the list but are
        /// not visible.
        /// </summary>
        private void InitializeComponent()
        {
            listView = new ListViewEx();
            colName = new ColumnHeader();
            colSize = new ColumnHeader();
            colDownloaded = new ColumnHeader();
            colProgress = new ColumnHeader();
            colTimeLeft = new ColumnHeader();
            colRate = new ColumnHeader();
            colSavedTo = new ColumnHeader();
            colCreated = new ColumnHeader();
            colState = new ColumnHeader();
            colMode = new ColumnHeader();
            SuspendLayout();
            listView.Columns.AddRange(new ColumnHeader[10]
			{
				colName,
				colSize,
				colDownloaded,
				colProgress,
				colTimeLeft,
				colRate,
				colCreated,
				colState,
				colMode,
				colSavedTo
			});
            listView.Dock = DockStyle.Fill;
            listView.FullRowSelect = true;
            listView.GridLines = false;
            listView.HeadColor = Color.FromArgb(209, 231, 243);
            listView.Location = new Point(0, 0);
            listView.Name = "_listViewEx";
            listView.OwnerDraw = true;
            listView.SelectedColor = Color.FromArgb(52, 139, 203);
            listView.Size = new Size(722, 402);
            listView.TabIndex = 0;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            colName.Text = "名称";
            colName.Width = 150;
            colSize.Text = "大小";
            colSize.Width = 70;
            colDownloaded.Text = "已下载";
            colDownloaded.Width = 70;
            colProgress.Text = "进度";
            colTimeLeft.Text = "剩余时间";
            colTimeLeft.Width = 70;
            colRate.Text = "速度";
            colRate.Width = 70;
            colSavedTo.Text = "保存在";
            colSavedTo.Width = 0;
            colCreated.Text = "创建时间";
            colCreated.Width = 80;
            colState.Text = "状态";
            colState.Width = 0;
            colMode.Text = "下载方式";
            colMode.Width = 0;
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listView);
            Name = "DownloadList";
            Size = new Size(722, 402);
            ResumeLayout(false);
        }

        public DownloadList()
        {
            itemToDownloader = new Hashtable();
            downloaderToItem = new Hashtable();
            InitializeComponent();
            DownloadManager.Instance.DownloadAdded += DownloadAdded;
            DownloadManager.Instance.DownloadRemoved += DownloadRemoved;
            // Downloads already held by the manager get rows here; later ones arrive through
            // DownloadAdded.
            for (int index = 0; index < DownloadManager.Instance.Downloads.Count; index++)
            {
                AddDownloadToList(DownloadManager.Instance.Downloads[index]);
            }
            listView.SmallImageList = FileTypeImageList.GetSharedInstance();
        }

        public void StartSelections()
        {
            ExecActionToDownloader(delegate(ALVEVAN.DL.Download.Downloader downloader)
            {
                downloader.Start();
            });
        }

        public void Pause()
        {
            ExecActionToDownloader(delegate(ALVEVAN.DL.Download.Downloader downloader)
            {
                downloader.Pause();
            });
        }

        public void PauseAll()
        {
            DownloadManager.Instance.PauseAll();
            UpdateDownloadList();
        }

        public void UpdateUI()
        {
            OnSelectionChange();
        }

        public event EventHandler SelectionChange;

        protected virtual void OnSelectionChange()
        {
            if (SelectionChange != null)
            {
                SelectionChange(this, EventArgs.Empty);
            }
        }

        public int SelectedCount
        {
            get
            {
                return listView.SelectedItems.Count;
            }
        }

        public string TotalDownloadRate
        {
            get
            {
                return ByteFormatter.ToString(Convert.ToInt64(DownloadManager.Instance.TotalDownloadRate));
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing is selected.
        /// </summary>
        public ALVEVAN.DL.Download.Downloader[] SelectedDownloaders
        {
            get
            {
                if (listView.SelectedItems.Count > 0)
                {
                    ALVEVAN.DL.Download.Downloader[] downloaders = new ALVEVAN.DL.Download.Downloader[listView.SelectedItems.Count];
                    for (int index = 0; index < downloaders.Length; index++)
                    {
                        downloaders[index] = (itemToDownloader[listView.SelectedItems[index]] as ALVEVAN.DL.Download.Downloader);
                    }
                    return downloaders;
                }
                return null;
            }
        }

        private void DownloadAdded(object sender, DownloaderEventArgs e)
        {
            // Once the window handle exists, the row is added on the UI thread through
            // BeginInvoke; before that it is added directly.
            if (IsHandleCreated)
            {
                MethodInvoker method = delegate
                {
                    AddDownloadToList(e.Downloader);
                };
                BeginInvoke(method);
            }
            else
            {
                AddDownloadToList(e.Downloader);
            }
        }

        private void DownloadRemoved(object sender, DownloaderEventArgs e)
        {
            // Once the window handle exists, removal goes through BeginInvoke, so the row
            // disappears later on the UI thread; before that it is removed directly.
            MethodInvoker method = delegate
            {
                ListViewItem listViewItem = downloaderToItem[e.Downloader] as ListViewItem;
                if (listViewItem != null)
                {
                    // The map entries are set to null rather than deleted, so later lookups for
                    // this row or downloader return null.
                    downloaderToItem[e.Downloader] = null;
                    itemToDownloader[listViewItem] = null;
                    listViewItem.Remove();
                }
            };
            if (IsHandleCreated)
            {
                BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        /// <summary>
        /// Sub-items are added in a fixed order, from size at index 1 to the URL at index 9, and
        /// UpdateDownloadList writes to them by those indexes. Changing the order here therefore
        /// means changing those indexes too. The rate cell starts empty and is filled on the first
        /// refresh.
        /// </summary>
        private void AddDownloadToList(ALVEVAN.DL.Download.Downloader downloader)
        {
            string extension = Path.GetExtension(downloader.LocalFile);
            ListViewItem listViewItem = new ListViewItem();
            listViewItem.ImageIndex = FileTypeImageList.GetImageIndexByExtention(extension);
            listViewItem.Text = Path.GetFileName(downloader.LocalFile);
            listViewItem.SubItems.Add(ByteFormatter.ToString(downloader.FileSize));
            listViewItem.SubItems.Add(ByteFormatter.ToString(downloader.DownloadedCompletedTotal));
            listViewItem.SubItems.Add($"{downloader.Progress}");
            listViewItem.SubItems.Add(TimeSpanFormatter.ToString(downloader.LeaveTime));
            listViewItem.SubItems.Add("");
            listViewItem.SubItems.Add(string.Concat(downloader.CreatedDateTime.ToShortDateString(), " ", downloader.CreatedDateTime.ToShortTimeString()));
            listViewItem.SubItems.Add(downloader.DownLoaderState.ToString());
            listViewItem.SubItems.Add(SupportResume(downloader));
            listViewItem.SubItems.Add(downloader.ResourceLocation.URL);
            downloaderToItem[downloader] = listViewItem;
            itemToDownloader[listViewItem] = downloader;
            listView.Items.Add(listViewItem);
        }

        /// <summary>
        /// Gives the chunked-download label when the resource info reports range support. It gives
        /// the single-stream label otherwise, including when no resource info is known yet.
        /// </summary>
        private static string SupportResume(ALVEVAN.DL.Download.Downloader downloader)
        {
            if (downloader.ResourceInfo != null && downloader.ResourceInfo.AcceptRanges)
            {
                return "分块下载";
            }
            return "单文件流式下载";
        }

        public void UpdateDownloadList()
        {
            for (int index = 0; index < listView.Items.Count; index++)
            {
                ListViewItem item = listView.Items[index];
                // A missing row or downloader ends the whole refresh, leaving all later rows
                // unchanged.
                if (item == null)
                {
                    return;
                }
                ALVEVAN.DL.Download.Downloader downloader = itemToDownloader[item] as ALVEVAN.DL.Download.Downloader;
                if (downloader == null)
                {
                    return;
                }
                // The Tag holds the state written at the last refresh; a row never refreshed has
                // no Tag and counts as Faild, so its first refresh always happens.
                EDownloaderState cachedState = (item.Tag != null) ? ((EDownloaderState)item.Tag) : EDownloaderState.Faild;
                // A row is rewritten when its state changed since the last refresh or its cached
                // state is Working, Faild or Complated. Any other row whose state stayed the same
                // keeps its old size, progress, time and rate text.
                if (cachedState != downloader.DownLoaderState || cachedState == EDownloaderState.Working || cachedState == EDownloaderState.Faild || cachedState == EDownloaderState.Complated)
                {
                    item.SubItems[1].Text = ByteFormatter.ToString(downloader.FileSize);
                    item.SubItems[2].Text = ByteFormatter.ToString(downloader.DownloadedCompletedTotal);
                    item.SubItems[3].Text = $"{downloader.Progress}";
                    item.SubItems[4].Text = TimeSpanFormatter.ToString(downloader.LeaveTime);
                    // The rate is converted to a whole number of bytes before formatting, then
                    // shown with a per-second suffix.
                    item.SubItems[5].Text = $"{ByteFormatter.ToString(Convert.ToInt64(downloader.Rate))}/s";
                    // When the downloader holds an error, the state cell shows the state followed
                    // by the error message.
                    if (downloader.LastError != null)
                    {
                        item.SubItems[7].Text = string.Concat(downloader.DownLoaderState, ", ", downloader.LastError.Message);
                    }
                    else
                    {
                        item.SubItems[7].Text = downloader.DownLoaderState.ToString();
                    }
                    item.SubItems[8].Text = SupportResume(downloader);
                    item.SubItems[9].Text = downloader.ResourceLocation.URL;
                    item.Tag = downloader.DownLoaderState;
                }
            }
        }

        private void ExecActionToDownloader(Action<ALVEVAN.DL.Download.Downloader> action)
        {
            if (listView.SelectedItems.Count > 0)
            {
                try
                {
                    // BeginUpdate holds off repainting while the actions run, and EndUpdate in
                    // finally restores it even if an action throws.
                    listView.BeginUpdate();
                    // Selected rows are visited from the last to the first.
                    for (int index = listView.SelectedItems.Count - 1; index >= 0; index--)
                    {
                        ListViewItem item = listView.SelectedItems[index];
                        action(itemToDownloader[item] as ALVEVAN.DL.Download.Downloader);
                    }
                }
                finally
                {
                    listView.EndUpdate();
                }
            }
        }
    }
}
