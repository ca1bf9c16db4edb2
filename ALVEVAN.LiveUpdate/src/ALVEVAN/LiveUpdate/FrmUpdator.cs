/*
 * Runs a desktop self-updater that reads an XML update list, downloads every listed file whose
 * local copy is missing or has a different file version, and then installs and launches the main
 * program. Command-line arguments set the mode, the proxy settings and whether the window starts
 * minimized. The form's Load event reads the list, queues downloads in the shared DownloadManager
 * and fills the progress bar. At most three downloads are started at once, and each time one ends
 * the next is started from the _downs snapshot. When all have finished, CopyFile runs on the UI
 * thread, starts the program and closes the form, which exits the application.
 */
namespace ALVEVAN.LiveUpdate
{
	using ALVEVAN.DL;
	using ALVEVAN.DL.Args;
	using ALVEVAN.DL.Download;
	using ALVEVAN.DL.Enum;
	using ALVEVAN.DL.Formatter;
	using ALVEVAN.DL.Resource;
	using ALVEVAN.LiveUpdate.Entity;
	using ALVEVAN.LiveUpdate.UC;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices.ComTypes;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.XPath;

	public class FrmUpdator : FormEx
	{
		private const string REGEX_ARG = "(.+)=(.+)";
		private const int ARGS_COUNT = 1;
		private const int REGEX_GROUP_COUNT = 3;
		/// <summary>
		/// Temp download folder and update-list path, both formed by appending settings values to
		/// the application base directory, which ends with a path separator.
		/// </summary>
		private readonly string _tempPath;
		private readonly string _updatorFile;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlDown;
		private System.Windows.Forms.PictureBox pbLeftPic;
		private TabControlEx tabMain;
		private System.Windows.Forms.TabPage tpLogPage;
		private System.Windows.Forms.TabPage tpDownloadPage;
		private ButtonEx btnSkipVersion;
		private ButtonEx btnStart;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Timer timer1;
		private ProgressBarEx pbProgress;
		private System.Windows.Forms.Label lblNetFlow;
		private DownloadList downList;
		/// <summary>
		/// Entries from /update/files/file; their downloads go to the temp folder under a
		/// ".downing" name.
		/// </summary>
		private List<UpdateFile> _files = new List<UpdateFile>();
		private UpdateFile _selfFile = null;
		private string _logInfo = string.Empty;
		private bool _isRestartApp = false;
		/// <summary>
		/// Snapshot of the manager's downloads taken at the end of AddDownloadFile; it stays null
		/// if the update list failed to load.
		/// </summary>
		private Downloader[] _downs = null;
		/// <summary>
		/// 0 and 1 skip the proxy dialog; any other value shows it on load.
		/// </summary>
		private int _mode = 0;
		private bool _isStart = false;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		public FrmUpdator()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			_tempPath = string.Concat(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.TempFolder);
			_updatorFile = string.Concat(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.UpdatorFile);

			this.Load += new EventHandler(this.FrmUpdatorLoad);
			this.FormClosed += new FormClosedEventHandler(this.FrmUpdatorFormClosed);
			this.btnSkipVersion.Click += new EventHandler(this.BtnSkipVersionClick);
			this.btnStart.Click += new EventHandler(this.BtnStartClick);
			this.timer1.Tick += new EventHandler(this.Timer1Tick);
			this.notifyIcon1.Click += new System.EventHandler(this.FrmUpdator_Show);

			// Must run before the _isStart check below, because parsing the arguments is what sets
			// it.
			GetCommand();

			if (_isStart)
			{
				// In start mode the window is hidden in the tray; clicking the notify icon
				// restores it through FrmUpdator_Show.
				this.ShowInTaskbar = false;
				this.WindowState = FormWindowState.Minimized;
			}
		}
		/// <summary>
		/// 解析命令行参数
		/// </summary>
		private void GetCommand()
		{
			string[] args = Environment.GetCommandLineArgs();
			// The greedy first group splits on the last '='; for example "a=b=c" gives the name
			// "a=b" and the value "c".
			Regex regex = new Regex(REGEX_ARG,
				RegexOptions.Compiled | RegexOptions.IgnoreCase);
			foreach (string arg in args)
			{
				if (regex.IsMatch(arg))
				{
					Match match = regex.Match(arg);
					// A successful match always yields 3 groups: the whole match plus the two
					// captures.
					if (match.Groups.Count == REGEX_GROUP_COUNT)
					{
						string argName = match.Groups[1].Value;
						string argValue = match.Groups[2].Value;
						if (string.Compare(argName, "mode", true) == 0)
						{
							int mode = 0;
							// A value that does not parse leaves mode at 0.
							int.TryParse(argValue, out mode);
							_mode = mode;
						}
						else if (string.Compare(argName, "ProxyHostName", true) == 0)
						{
							// Curly braces are removed from proxy values, so "{host}" is stored as
							// "host".
							VarDefine.ProxyHostName = argValue.Replace("{", "").Replace("}", "");
						}
						else if (string.Compare(argName, "ProxyHostPort", true) == 0)
						{
							int port = 0;
							int.TryParse(argValue, out port);
							VarDefine.ProxyHostPort = port;
						}
						else if (string.Compare(argName, "ProxyUserName", true) == 0)
						{
							VarDefine.ProxyUserName = argValue.Replace("{", "").Replace("}", "");
						}
						else if (string.Compare(argName, "ProxyPassword", true) == 0)
						{
							VarDefine.ProxyPassword = argValue.Replace("{", "").Replace("}", "");
						}
						else if (string.Compare(argName, "ProxyDomain", true) == 0)
						{
							VarDefine.ProxyDomain = argValue.Replace("{", "").Replace("}", "");
						}
						else if (string.Compare(argName, "IsStart", true) == 0)
						{
							bool isStart = false;
							// An unparsable IsStart value leaves the previous setting unchanged.
							if (bool.TryParse(argValue.Replace("{", "").Replace("}", ""), out isStart))
							{
								_isStart = isStart;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns false on any failure, including a file name rejected by EnsureFileNameInFolders,
		/// and in that case deletes the list file and puts an error message in _logInfo.
		/// </summary>
		private bool LoadUpdateListFile()
		{
			bool bResult = false;
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// With DTDs ignored and no resolver, the reader does not fetch external entities
				// while parsing the list.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				XPathDocument document;
				using (XmlReader reader = XmlReader.Create(_updatorFile, settings))
				{
					document = new XPathDocument(reader);
				}
				XPathNodeIterator options = document.CreateNavigator().Select("/update/options");
				options.MoveNext();
				_isRestartApp = ((options.Current.Value == "true") ? false : true);

				XPathNodeIterator files = document.CreateNavigator().Select("/update/files/file");
				foreach (XPathNavigator file in files)
				{
					UpdateFile updateFile = new UpdateFile();
					updateFile.FileName = file.GetAttribute("name", "");
					updateFile.Version = file.GetAttribute("version", "");
					updateFile.URL = file.GetAttribute("url", "");
					EnsureFileNameInFolders(updateFile.FileName);
					_files.Add(updateFile);
				}

				XPathNodeIterator self = document.CreateNavigator().Select("/update/self");
				self.MoveNext();
				{
					UpdateFile updateFile = new UpdateFile();
					updateFile.FileName = self.Current.GetAttribute("name", "");
					updateFile.Version = self.Current.GetAttribute("version", "");
					updateFile.URL = self.Current.GetAttribute("url", "");
					EnsureFileNameInFolders(updateFile.FileName);
					_selfFile = updateFile;
				}

				XPathNodeIterator log = document.CreateNavigator().Select("/update/log");
				log.MoveNext();
				_logInfo = log.Current.Value;

				bResult = true;
			}
			catch (Exception ex)
			{
				if (File.Exists(_updatorFile))
				{
					File.Delete(_updatorFile);
				}
				_logInfo = "无法读取更新文件。";
			}

			return bResult;
		}
		/// <summary>
		/// Throws unless the relative name stays inside both the base directory and the temp
		/// folder.
		/// </summary>
		private void EnsureFileNameInFolders(string fileName)
		{
			if (!IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory, fileName) || !IsInsideFolder(_tempPath, fileName))
			{
				throw new InvalidDataException(fileName);
			}
		}
		/// <summary>
		/// Rejects empty or rooted names, then compares full paths; for example, base C:\app\ with
		/// "..\x.dll" resolves to C:\x.dll, which does not start with C:\app\, so the method
		/// returns false.
		/// </summary>
		private static bool IsInsideFolder(string baseFolder, string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName))
			{
				return false;
			}
			string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
			string full = Path.GetFullPath(string.Concat(baseFolder, fileName));
			// The length test also rejects a name that resolves to the folder itself.
			return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Queues downloads only for files that need them, removes downloads that no longer match a
		/// listed URL, and hooks the progress and completion handlers.
		/// </summary>
		private void AddDownloadFile()
		{
			if (_files != null && _files.Count > 0)
			{
				foreach (UpdateFile file in _files)
				{
					string sFileName = AppDomain.CurrentDomain.BaseDirectory + file.FileName;
					if (!File.Exists(sFileName))
					{
						// The temp name replaces the text after the last dot; for example,
						// "lib\a.dll" is queued as temp folder + "lib\a.downing".
						Add(file.URL, file.FileName.Substring(0, file.FileName.LastIndexOf('.')) + ".downing", true);
						continue;
					}
					FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(sFileName);
					string sFileVersion = fileInfo.FileVersion;
					if (sFileVersion != file.Version)
					{
						// A changed file whose name contains "alvevan" (case-insensitive) makes
						// CopyFile pass the restart argument.
						if (!_isRestartApp && file.FileName.ToLower().Contains("alvevan"))
						{
							_isRestartApp = true;
						}
						Add(file.URL, file.FileName.Substring(0, file.FileName.LastIndexOf('.')) + ".downing", true);
					}
				}
			}

			{
				string sFileName = AppDomain.CurrentDomain.BaseDirectory + _selfFile.FileName;
				if (!File.Exists(sFileName))
				{
					// The self file is queued with its full path in the base directory, not in the
					// temp folder.
					Add(_selfFile.URL, sFileName, false);
				}
				else
				{
					FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(sFileName);
					string sFileVersion = fileInfo.FileVersion;
					if (sFileVersion != _selfFile.Version)
					{
						Add(_selfFile.URL, sFileName, false);
					}
				}
			}

			for (int i = 0; i < DownloadManager.Instance.Downloads.Count; i++)
			{
				Downloader dn = null;
				try
				{
					dn = DownloadManager.Instance.Downloads[i];
				}
				catch (IndexOutOfRangeException)
				{
					dn = null;
				}
				if (dn != null)
				{
					// A download is kept only if its URL is the self URL or appears in _files.
					bool bExists = dn.ResourceLocation.URL == _selfFile.URL || _files.Exists(file => file.URL == dn.ResourceLocation.URL);
					if (!bExists)
					{
						DownloadManager.Instance.RemoveDownloadFile(dn);
					}
				}
			}

			for (int i = 0; i < DownloadManager.Instance.Downloads.Count; i++)
			{
				DownloadManager.Instance.Downloads[i].StateChanged += new EventHandler(this.DonwloaderOneStateChanged);
			}
			DownloadManager.Instance.DownloadEnded += new EventHandler<DownloaderEventArgs>(this.FinishHandler);

			_downs = DownloadManager.Instance.Downloads.ToArray();

			if (_downs.Length == 0)
			{
				_logInfo = "已是最新版本。";
			}
		}
		/// <summary>
		/// Skips any URL that is already queued, deletes an existing file at the target path, and
		/// throws if no protocol provider matches the URL.
		/// </summary>
		private void Add(string url, string filename, bool inTempFolder)
		{
			bool alreadyAdded = false;
			foreach (Downloader downtask in DownloadManager.Instance.Downloads)
			{
				if (downtask.ResourceLocation.URL == url)
				{
					alreadyAdded = true;
					break;
				}
			}
			if (!alreadyAdded)
			{
				string sFilePath = filename;
				if (inTempFolder)
				{
					sFilePath = _tempPath + filename;
				}
				if (File.Exists(sFilePath))
				{
					File.Delete(sFilePath);
				}

				ResourceLocation resourceloc = new ResourceLocation();
				resourceloc.URL = url;
				resourceloc.BindProtocolProviderType();
				if (resourceloc.ProtocolProviderType == null)
				{
					throw new Exception("暂不支持文件下载!");
				}
				DownloadManager.Instance.Add(resourceloc, sFilePath, 1, false);
			}
		}

		/// <summary>
		/// Called on the UI thread once every download has finished.
		/// </summary>
		private void CopyFile()
		{
			string sTempFileName = _tempPath + _selfFile.FileName;
			string sFileName = AppDomain.CurrentDomain.BaseDirectory + _selfFile.FileName;
			if (File.Exists(sTempFileName))
			{
				try
				{
					File.Copy(sTempFileName, sFileName, true);
				}
				catch (Exception ex)
				{
					// If the copy fails, the method returns early, so the form stays open and
					// nothing is launched.
					MessageBox.Show("检测到文件拷贝错误，MPN正在运行，请尝试重启程序!");
					return;
				}
			}

			if (!_isStart)
			{
				if (_isRestartApp)
				{
					// The extra argument is passed only when the restart flag is set.
					StartupRegistry.ProcessHelper.Start(sFileName, "updatorsuccess");
				}
				else
				{
					StartupRegistry.ProcessHelper.Start(sFileName);
				}
			}
			else
			{
				notifyIcon1.ShowBalloonTip(2000, "信息提示", "升级完毕，已加载到DreamMapper中!", ToolTipIcon.Info);
				// Blocks the UI thread for the balloon's duration before the form closes.
				Thread.Sleep(2000);
			}

			this.Close();
		}

		/// <summary>
		/// Advances one step per finished download and shows a whole-number percentage; for
		/// example, 2 of 3 gives 2*10000/3 = 6666, then /100 = 66, shown as "66 %".
		/// </summary>
		private void AddProgressBarValue()
		{
			if (this.pbProgress.Value + 1 <= this.pbProgress.Maximum)
			{
				this.pbProgress.Value = this.pbProgress.Value + 1;
				if (this.pbProgress.Value != this.pbProgress.Maximum)//最后一次不弹
				{
					notifyIcon1.ShowBalloonTip(2000, "信息提示", string.Format("正在下载第{0}个文件，共{1}个", pbProgress.Value, pbProgress.Maximum), ToolTipIcon.Info);
				}
			}

			this.pbProgress.ProgressBarText = (this.pbProgress.Value * 10000 / this.pbProgress.Maximum / 100) + " %";
		}

		private void DonwloaderOneStateChanged(object sender, EventArgs e)
		{
			if (sender is Downloader)
			{
				Downloader dn = sender as Downloader;
				if (dn.DownLoaderState == EDownloaderState.StopFinish)
				{
					// State changes arrive from download threads, so the progress update is sent
					// to the UI thread.
					if (InvokeRequired)
					{
						Action action = () => { this.AddProgressBarValue(); };
						this.BeginInvoke(action);
						return;
					}
					else
					{
						AddProgressBarValue();
					}
				}
			}
		}

		/// <summary>
		/// Runs when any download ends. It first starts the next download that is neither stopping
		/// nor finished, which keeps the number of active downloads constant. Only when every
		/// download is StopFinish does it finish the progress bar and run CopyFile.
		/// </summary>
		private void FinishHandler(object sender, DownloaderEventArgs e)
		{
			for (int i = 0; i < _downs.Length; i++)
			{
				if (_downs[i].DownLoaderState != EDownloaderState.Stoping && _downs[i].DownLoaderState != EDownloaderState.StopFinish)
				{
					_downs[i].Start();
					return;
				}
			}

			for (int i = 0; i < _downs.Length; i++)
			{
				if (_downs[i].DownLoaderState != EDownloaderState.StopFinish)
				{
					return;
				}
			}

			// This handler can run off the UI thread, so the controls and CopyFile are marshalled
			// with BeginInvoke.
			this.BeginInvoke((Action)delegate()
			{
				this.pbProgress.Value = this.pbProgress.Maximum;
				this.pbProgress.ProgressBarText = "已下载完毕!";
				if (this.timer1.Enabled)
				{
					this.timer1.Stop();
				}
				this.lblNetFlow.Text = "";

				CopyFile();
			});
		}

		private void FrmUpdatorLoad(object sender, EventArgs e)
		{
			if (_mode != 0 && _mode != 1)
			{
				using (FrmProxy proxy = new FrmProxy(VarDefine.ProxyHostName, VarDefine.ProxyHostPort.ToString(), VarDefine.ProxyUserName, VarDefine.ProxyPassword))
				{
					proxy.StartPosition = FormStartPosition.CenterScreen;
					// The proxy values change only when the dialog is confirmed with OK.
					if (proxy.ShowDialog() == DialogResult.OK)
					{
						VarDefine.ProxyHostName = proxy.GetProxyHostName();
						VarDefine.ProxyHostPort = proxy.GetProxyHostPort();
						VarDefine.ProxyUserName = proxy.GetProxyUserName();
						VarDefine.ProxyPassword = proxy.GetProxyPassword();
					}
				}
			}

			if (LoadUpdateListFile())
			{
				AddDownloadFile();
				this.pbProgress.Value = 0;
				this.pbProgress.Minimum = 0;
				// One progress step per queued download, matching the one-step increments in
				// AddProgressBarValue.
				this.pbProgress.Maximum = _downs.Length;
			}

			if (StartupRegistry.ProcessHelper.Exists("DreamMapperClient"))
			{
				StartupRegistry.ProcessHelper.KillProcesses("DreamMapper");
			}

			this.tbDescription.Text = _logInfo;

			// No downloads, or a failed list load, hides the start button, so only the cancel
			// button remains.
			if (_downs == null || _downs.Length == 0)
			{
				this.btnStart.Visible = false;
			}

			if (_isStart && _downs != null)
			{
				// In start mode the download starts automatically, as if the start button had been
				// pressed.
				BtnStartClick(null, null);
				notifyIcon1.ShowBalloonTip(2000, "信息提示", "正在进行更新下载!", ToolTipIcon.Info);
			}
		}

		private void FrmUpdatorFormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing this form, whether by cancelling or by CopyFile, ends the whole process.
			Application.Exit();
		}

		private void Timer1Tick(object sender, EventArgs e)
		{
			// Runs every second (the designer sets the interval to 1000 ms) to refresh the total
			// transfer rate and the download list.
			this.lblNetFlow.Text = ByteFormatter.ToString(Convert.ToInt64(DownloadManager.Instance.TotalDownloadRate)) + " /s";
			downList.UpdateDownloadList();
		}

		private void BtnSkipVersionClick(object sender, EventArgs e)
		{
			this.Close();
		}
		private void BtnStartClick(object sender, EventArgs e)
		{
			// The button text serves as the state: "开始下载" starts up to three unfinished downloads,
			// and "暂停下载" pauses all of them and stops the timer.
			if (btnStart.Text == "开始下载")
			{
				this.btnStart.Text = "暂停下载";
				int count = 0;
				for (int i = 0; i < _downs.Length; i++)
				{
					if (_downs[i].DownLoaderState != EDownloaderState.StopFinish)
					{
						_downs[i].Start();
						count++;
						// FinishHandler starts the remaining downloads one by one as others end.
						if (count == 3)
						{
							break;
						}
					}
				}
				this.timer1.Enabled = true;
			}
			else if (btnStart.Text == "暂停下载")
			{
				this.btnStart.Text = "开始下载";
				for (int i = 0; i < _downs.Length; i++)
				{
					_downs[i].Pause();
				}
				this.timer1.Enabled = false;
			}
		}
		private void FrmUpdator_Show(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				ShowInTaskbar = true;
				WindowState = FormWindowState.Normal;
				// Centers the restored window in the primary screen's working area.
				Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
				Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
			}
		}
		/// <summary>
		/// 释放资源
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpdator));
			this.pnlDown = new System.Windows.Forms.Panel();
			this.lblNetFlow = new System.Windows.Forms.Label();
			this.pbProgress = new ProgressBarEx();
			this.btnStart = new ALVEVAN.LiveUpdate.UC.ButtonEx();
			this.btnSkipVersion = new ALVEVAN.LiveUpdate.UC.ButtonEx();
			this.tabMain = new TabControlEx();
			this.tpLogPage = new System.Windows.Forms.TabPage();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.tpDownloadPage = new System.Windows.Forms.TabPage();
			this.downList = new ALVEVAN.LiveUpdate.DownloadList();
			this.pbLeftPic = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.pnlDown.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.tpLogPage.SuspendLayout();
			this.tpDownloadPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbLeftPic)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlDown
			// 
			this.pnlDown.BackColor = System.Drawing.Color.Transparent;
			this.pnlDown.Controls.Add(this.lblNetFlow);
			this.pnlDown.Controls.Add(this.pbProgress);
			this.pnlDown.Controls.Add(this.btnStart);
			this.pnlDown.Controls.Add(this.btnSkipVersion);
			this.pnlDown.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlDown.Location = new System.Drawing.Point(0, 282);
			this.pnlDown.Margin = new System.Windows.Forms.Padding(4);
			this.pnlDown.Name = "pnlDown";
			this.pnlDown.Size = new System.Drawing.Size(579, 37);
			this.pnlDown.TabIndex = 1;
			// 
			// lblNetFlow
			// 
			this.lblNetFlow.AutoSize = true;
			this.lblNetFlow.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.lblNetFlow.Location = new System.Drawing.Point(266, 10);
			this.lblNetFlow.Name = "lblNetFlow";
			this.lblNetFlow.Size = new System.Drawing.Size(0, 17);
			this.lblNetFlow.TabIndex = 4;
			// 
			// pbProgress
			// 
			this.pbProgress.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(249)))));
			this.pbProgress.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
			this.pbProgress.Location = new System.Drawing.Point(32, 10);
			this.pbProgress.Name = "ModernProgress1";
			this.pbProgress.ProgressBarBorderColor = System.Drawing.Color.LightGray;
			this.pbProgress.ProgressBarColor = System.Drawing.Color.CornflowerBlue;
			this.pbProgress.ProgressBarText = "请开始下载...";
			this.pbProgress.ProgressBarTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(147)))));
			this.pbProgress.Radius = 8;
			this.pbProgress.Size = new System.Drawing.Size(216, 18);
			this.pbProgress.TabIndex = 3;
			// 
			// btnStart
			// 
			this.btnStart.BackColor = System.Drawing.Color.Transparent;
			this.btnStart.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnStart.DownImage = ((System.Drawing.Image)(resources.GetObject("btnStart.DownImage")));
			this.btnStart.Image = null;
			this.btnStart.IsShowBorder = true;
			this.btnStart.Location = new System.Drawing.Point(397, 4);
			this.btnStart.MoveImage = ((System.Drawing.Image)(resources.GetObject("btnStart.MoveImage")));
			this.btnStart.Name = "btnStart";
			this.btnStart.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnStart.NormalImage")));
			this.btnStart.Size = new System.Drawing.Size(75, 28);
			this.btnStart.TabIndex = 0;
			this.btnStart.Text = "开始下载";
			this.btnStart.UseVisualStyleBackColor = false;
			// 
			// btnSkipVersion
			// 
			this.btnSkipVersion.BackColor = System.Drawing.Color.Transparent;
			this.btnSkipVersion.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSkipVersion.DownImage = ((System.Drawing.Image)(resources.GetObject("btnSkipVersion.DownImage")));
			this.btnSkipVersion.Image = null;
			this.btnSkipVersion.IsShowBorder = true;
			this.btnSkipVersion.Location = new System.Drawing.Point(480, 4);
			this.btnSkipVersion.MoveImage = ((System.Drawing.Image)(resources.GetObject("btnSkipVersion.MoveImage")));
			this.btnSkipVersion.Name = "btnSkipVersion";
			this.btnSkipVersion.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSkipVersion.NormalImage")));
			this.btnSkipVersion.Size = new System.Drawing.Size(75, 28);
			this.btnSkipVersion.TabIndex = 1;
			this.btnSkipVersion.Text = "取消更新";
			this.btnSkipVersion.UseVisualStyleBackColor = false;
			// 
			// tabMain
			// 
			this.tabMain.BackColor = System.Drawing.Color.Transparent;
			this.tabMain.BaseColor = System.Drawing.SystemColors.Control;
			this.tabMain.BorderColor = System.Drawing.SystemColors.Control;
			this.tabMain.Controls.Add(this.tpLogPage);
			this.tabMain.Controls.Add(this.tpDownloadPage);
			this.tabMain.ItemSize = new System.Drawing.Size(120, 34);
			this.tabMain.Location = new System.Drawing.Point(103, 32);
			this.tabMain.Margin = new System.Windows.Forms.Padding(4);
			this.tabMain.Name = "tabMain";
			this.tabMain.PageColor = System.Drawing.Color.White;
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(474, 250);
			this.tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabMain.TabIndex = 3;
			this.tabMain.TabStop = false;
			// 
			// tpLogPage
			// 
			this.tpLogPage.BackColor = System.Drawing.Color.White;
			this.tpLogPage.Controls.Add(this.tbDescription);
			this.tpLogPage.Cursor = System.Windows.Forms.Cursors.Default;
			this.tpLogPage.Location = new System.Drawing.Point(4, 38);
			this.tpLogPage.Margin = new System.Windows.Forms.Padding(4);
			this.tpLogPage.Name = "tpLogPage";
			this.tpLogPage.Padding = new System.Windows.Forms.Padding(4);
			this.tpLogPage.Size = new System.Drawing.Size(466, 208);
			this.tpLogPage.TabIndex = 0;
			this.tpLogPage.Text = "更新日志";
			// 
			// tbDescription
			// 
			this.tbDescription.AcceptsReturn = true;
			this.tbDescription.AcceptsTab = true;
			this.tbDescription.BackColor = System.Drawing.Color.White;
			this.tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbDescription.Location = new System.Drawing.Point(4, 4);
			this.tbDescription.Margin = new System.Windows.Forms.Padding(0);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ReadOnly = true;
			this.tbDescription.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.tbDescription.Size = new System.Drawing.Size(458, 200);
			this.tbDescription.TabIndex = 0;
			// 
			// tpDownloadPage
			// 
			this.tpDownloadPage.BackColor = System.Drawing.Color.White;
			this.tpDownloadPage.Controls.Add(this.downList);
			this.tpDownloadPage.Cursor = System.Windows.Forms.Cursors.Default;
			this.tpDownloadPage.Location = new System.Drawing.Point(4, 38);
			this.tpDownloadPage.Margin = new System.Windows.Forms.Padding(0);
			this.tpDownloadPage.Name = "tpDownloadPage";
			this.tpDownloadPage.Size = new System.Drawing.Size(466, 208);
			this.tpDownloadPage.TabIndex = 1;
			this.tpDownloadPage.Text = "下载";
			// 
			// downList
			// 
			this.downList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.downList.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.downList.Location = new System.Drawing.Point(0, 0);
			this.downList.Margin = new System.Windows.Forms.Padding(4);
			this.downList.Name = "downList";
			this.downList.Size = new System.Drawing.Size(466, 208);
			this.downList.TabIndex = 0;
			// 
			// pbLeftPic
			// 
			this.pbLeftPic.BackColor = System.Drawing.Color.Transparent;
			this.pbLeftPic.Image = ((System.Drawing.Image)(resources.GetObject("pbLeftPic.Image")));
			this.pbLeftPic.Location = new System.Drawing.Point(2, 35);
			this.pbLeftPic.Margin = new System.Windows.Forms.Padding(4);
			this.pbLeftPic.Name = "pbLeftPic";
			this.pbLeftPic.Size = new System.Drawing.Size(102, 247);
			this.pbLeftPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbLeftPic.TabIndex = 2;
			this.pbLeftPic.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "DreamMapper升级中...";
			this.notifyIcon1.Visible = true;
			// 
			// FrmUpdator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(579, 319);
			this.Controls.Add(this.pbLeftPic);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.pnlDown);
			this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
			this.ForeColor = System.Drawing.Color.Black;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 0);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "FrmUpdator";
			this.ShowIcon = false;
			this.ShowInside = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.SysButton = ALVEVAN.LiveUpdate.UC.ESysButton.Close_Mini;
			this.Text = "DreamMapper自动升级程序";
			this.pnlDown.ResumeLayout(false);
			this.pnlDown.PerformLayout();
			this.tabMain.ResumeLayout(false);
			this.tpLogPage.ResumeLayout(false);
			this.tpLogPage.PerformLayout();
			this.tpDownloadPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbLeftPic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
