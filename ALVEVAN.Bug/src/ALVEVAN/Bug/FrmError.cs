/*
 * Shows a crash report window holding the error text it was given, lets the user choose to send a
 * report with optional contact text, and posts that report as JSON to a fixed URL. The send button
 * builds the JSON from the static values on Program and the two text boxes, then starts an
 * asynchronous post. The form closes from the post's completion callback. Every close path runs
 * FrmError_FormClosing, which relaunches the main executable from this program's folder while the
 * restart box is ticked. The details button grows or shrinks the window to show or hide the
 * read-only error text.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALVEVAN.Bug.HTTP;
using ALVEVAN.Bug.UC;
using ALVEVAN.Helper;
using ALVEVAN.LiveUpdate.UC;
using Newtonsoft.Json.Linq;
using Startup;

#endregion

namespace ALVEVAN.Bug
{
    public class FrmError : FormEx
    {
        #region Constants and Fields

        /// <summary>
        /// Every report goes to this URL; SendReport posts to it through the system default proxy.
        /// </summary>
        private const string ErrorReportUrl = "http://bug.reports.example/error.ashx";

        /// <summary>
        /// Joined onto this process's base directory in FrmError_FormClosing, so the relaunched
        /// program must sit in the same folder as this dialog.
        /// </summary>
        private const string MainExecutableName = "ALVEVAN.exe";

        private IContainer components;

        private Label messageLabel;

        private PictureBox bugPictureBox;

        /// <summary>
        /// Starts checked, so the send button is usable from the start; its Click handler keeps
        /// sendButton.Enabled equal to its state.
        /// </summary>
        private CheckBoxEx sendReportCheckBox;

        /// <summary>
        /// Starts checked, so closing the form relaunches the main program unless the user unticks
        /// it first.
        /// </summary>
        private CheckBoxEx restartCheckBox;

        /// <summary>
        /// Starts unchecked, and contactTextBox starts disabled, so the contact field stays locked
        /// until the user opts in.
        /// </summary>
        private CheckBoxEx contactCheckBox;

        private Label contactLabel;

        private ButtonEx closeButton;

        private ButtonEx sendButton;

        private ButtonEx detailsButton;

        /// <summary>
        /// Hidden at start; DetailsButton_Click shows or hides it and resizes the window in the
        /// same step.
        /// </summary>
        private Panel detailsPanel;

        private Label detailsLabel;

        private TextBoxEx contactTextBox;

        /// <summary>
        /// Read-only; it shows the error text from the constructor and also supplies the report's
        /// description field.
        /// </summary>
        private TextBoxEx errorTextBox;

        #endregion

        #region Constructors and Destructors

        public FrmError ()
        {
            // Handlers are attached only after InitializeComponent, because the controls do not
            // exist before it runs.
            this.InitializeComponent();

            this.detailsButton.Click += this.DetailsButton_Click;
            this.closeButton.Click += this.CloseButton_Click;
            this.sendButton.Click += this.SendButton_Click;
            this.sendReportCheckBox.Click += this.SendReportCheckBox_Click;
            this.contactCheckBox.Click += this.ContactCheckBox_Click;
            this.FormClosing += this.FrmError_FormClosing;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls are built and wired
        /// before the text is set; a null, empty or whitespace-only value leaves the error box with
        /// no text.
        /// </summary>
        public FrmError (string errorText) : this()
        {
            if (!string.IsNullOrWhiteSpace(errorText))
            {
                this.errorTextBox.Text = errorText;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing in this class assigns components, so it stays null and only the base disposal
        /// runs.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the report from Program's static values and the form's text boxes, starts the
        /// upload, then disables the button and the send-report box so repeated clicks cannot
        /// post duplicates.
        /// </summary>
        private void SendButton_Click (object sender, EventArgs e)
        {
            JObject report = new JObject();
            // Program.AppName and Program.AppVersion are empty strings unless Main received
            // exactly three arguments.
            report.Add(new JProperty("appName", Program.AppName));
            report.Add(new JProperty("appVersion", Program.AppVersion));
            // mailAddress carries only a boolean: whether the contact box is ticked. The contact
            // text itself goes into contackWay below.
            if (this.contactCheckBox.Checked)
            {
                report.Add(new JProperty("mailAddress", true));
            }
            else
            {
                report.Add(new JProperty("mailAddress", false));
            }

            // Trimmed of surrounding whitespace. The value is empty whenever the contact box is
            // unticked, because the box starts empty and ContactCheckBox_Click clears it.
            report.Add(new JProperty("contackWay", this.contactTextBox.Text.Trim()));
            report.Add(new JProperty("description", this.errorTextBox.Text.Trim()));
            // Returns as soon as the asynchronous post has started; the form is closed later by
            // OnReportSent, not here.
            this.SendReport(report, this.OnReportSent);
            this.sendButton.Text = "发送中...";
            this.sendButton.Enabled = false;
            this.sendReportCheckBox.Enabled = false;
        }

        /// <summary>
        /// Keeps the contact box editable only while it is ticked. Unticking also empties it, so
        /// text typed earlier cannot reach the report after the user opts out.
        /// </summary>
        private void ContactCheckBox_Click (object sender, EventArgs e)
        {
            if (this.contactCheckBox.Checked)
            {
                this.contactTextBox.Enabled = true;
            }
            else
            {
                this.contactTextBox.Enabled = false;
                this.contactTextBox.Clear();
            }
        }

        private void CloseButton_Click (object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Example: with the panel hidden, the client area is 351 by 304. A click adds 120 pixels,
        /// giving 424. The bottom-anchored buttons move from y 268 to 388, while the panel,
        /// anchored to the top by default, stays at y 268 and fills 268 to 375 above them. A second
        /// click reverses both changes.
        /// </summary>
        private void DetailsButton_Click (object sender, EventArgs e)
        {
            if (this.detailsPanel.Visible)
            {
                // Each branch pairs the height change with the visibility flip, so the window size
                // stays in step with the panel as long as nothing else changes either one.
                this.Height -= 120;
                this.detailsPanel.Visible = false;
            }
            else
            {
                this.Height += 120;
                this.detailsPanel.Visible = true;
            }
        }

        /// <summary>
        /// Runs on every close path: the close button, OnReportSent after a send, and any other
        /// call to Close.
        /// </summary>
        private void FrmError_FormClosing (object sender, FormClosingEventArgs e)
        {
            if (this.restartCheckBox.Checked)
            {
                // The path comes from this process's base directory, so the main executable must
                // be in the same folder as this dialog.
                ProcessHelper.StartProcess(AppDomain.CurrentDomain.BaseDirectory + MainExecutableName);
            }
        }

        /// <summary>
        /// Posts data to ErrorReportUrl. The handler passed to Connect discards its sender and
        /// arguments and only calls completeAction, so the caller receives no result from the
        /// client.
        /// </summary>
        private void SendReport (object data, Action completeAction)
        {
            IHttpClient httpClient = new HttpClient();
            // DefaultWebProxy follows the system proxy settings, so the post takes the same route
            // as other web requests on the machine.
            httpClient.Connect(ErrorReportUrl, data, System.Net.WebRequest.DefaultWebProxy, (sender, args) => completeAction());
            httpClient.SendAsync();
        }

        /// <summary>
        /// Keeps sendButton.Enabled equal to the checkbox state.
        /// </summary>
        private void SendReportCheckBox_Click (object sender, EventArgs e)
        {
            if (this.sendReportCheckBox.Checked)
            {
                this.sendButton.Enabled = true;
            }
            else
            {
                this.sendButton.Enabled = false;
            }
        }

        /// <summary>
        /// Completion callback given to SendReport. Closing here also raises FormClosing, so
        /// sending a report still leads to the relaunch when the restart box is ticked.
        /// </summary>
        private void OnReportSent()
        {
            this.Close();
        }

        /// <summary>
        /// Creates every control and sets its position and initial state, then adds the controls to
        /// the form. All of this happens inside suspended layout, so layout runs once at the end.
        /// </summary>
        private void InitializeComponent ()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmError));
            this.messageLabel = new Label();
            this.sendReportCheckBox = new CheckBoxEx();
            this.restartCheckBox = new CheckBoxEx();
            this.contactCheckBox = new CheckBoxEx();
            this.contactLabel = new Label();
            this.contactTextBox = new TextBoxEx();
            this.detailsPanel = new Panel();
            this.detailsLabel = new Label();
            this.errorTextBox = new TextBoxEx();
            this.sendButton = new ButtonEx();
            this.detailsButton = new ButtonEx();
            this.closeButton = new ButtonEx();
            this.bugPictureBox = new PictureBox();
            // Layout of the panel and the form is suspended and the picture box is put into
            // initialization, so the property changes below do not each trigger a layout pass. All
            // three are resumed at the end of this method.
            this.detailsPanel.SuspendLayout();
            ((ISupportInitialize)this.bugPictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.BackColor = Color.Transparent;
            this.messageLabel.Font = new Font("", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.messageLabel.Location = new Point(62, 33);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(277, 50);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "";
            // 
            // sendReportCheckBox
            // 
            this.sendReportCheckBox.AutoSize = true;
            this.sendReportCheckBox.BackColor = Color.Transparent;
            // Checked and CheckState are both set, so the box starts ticked; the restart box below
            // is set the same way.
            this.sendReportCheckBox.Checked = true;
            this.sendReportCheckBox.CheckState = CheckState.Checked;
            this.sendReportCheckBox.Location = new Point(14, 94);
            this.sendReportCheckBox.Name = "sendReportCheckBox";
            this.sendReportCheckBox.Size = new Size(96, 16);
            this.sendReportCheckBox.TabIndex = 2;
            this.sendReportCheckBox.Text = "";
            this.sendReportCheckBox.UseVisualStyleBackColor = false;
            // 
            // restartCheckBox
            // 
            this.restartCheckBox.AutoSize = true;
            this.restartCheckBox.BackColor = Color.Transparent;
            this.restartCheckBox.Checked = true;
            this.restartCheckBox.CheckState = CheckState.Checked;
            this.restartCheckBox.Location = new Point(14, 117);
            this.restartCheckBox.Name = "restartCheckBox";
            this.restartCheckBox.Size = new Size(72, 16);
            this.restartCheckBox.TabIndex = 2;
            this.restartCheckBox.Text = "";
            this.restartCheckBox.UseVisualStyleBackColor = false;
            // 
            // contactCheckBox
            // 
            this.contactCheckBox.AutoSize = true;
            this.contactCheckBox.BackColor = Color.Transparent;
            this.contactCheckBox.Location = new Point(14, 140);
            this.contactCheckBox.Name = "contactCheckBox";
            this.contactCheckBox.Size = new Size(198, 16);
            this.contactCheckBox.TabIndex = 2;
            this.contactCheckBox.Text = "";
            this.contactCheckBox.UseVisualStyleBackColor = false;
            // 
            // contactLabel
            // 
            this.contactLabel.AutoSize = true;
            this.contactLabel.BackColor = Color.Transparent;
            this.contactLabel.Location = new Point(14, 163);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new Size(137, 12);
            this.contactLabel.TabIndex = 3;
            this.contactLabel.Text = "";
            // 
            // contactTextBox
            // 
            this.contactTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Starts disabled; ContactCheckBox_Click enables it when the contact box is ticked.
            this.contactTextBox.Enabled = false;
            this.contactTextBox.Location = new Point(15, 182);
            this.contactTextBox.Multiline = true;
            this.contactTextBox.Name = "contactTextBox";
            this.contactTextBox.Size = new Size(320, 80);
            this.contactTextBox.TabIndex = 4;
            // 
            // detailsPanel
            // 
            this.detailsPanel.BackColor = Color.Transparent;
            this.detailsPanel.Controls.Add(this.detailsLabel);
            this.detailsPanel.Controls.Add(this.errorTextBox);
            // Placed at the same y as the buttons; it only appears once DetailsButton_Click has
            // added 120 pixels and the bottom-anchored buttons have moved below it.
            this.detailsPanel.Location = new Point(15, 268);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new Size(320, 107);
            this.detailsPanel.TabIndex = 6;
            this.detailsPanel.Visible = false;
            // 
            // detailsLabel
            // 
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.Location = new Point(5, 9);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new Size(65, 12);
            this.detailsLabel.TabIndex = 6;
            this.detailsLabel.Text = "";
            // 
            // errorTextBox
            // 
            this.errorTextBox.BackColor = Color.White;
            // Docked to the bottom of the panel, so it spans the panel's width under detailsLabel;
            // the dock overrides the location set below.
            this.errorTextBox.Dock = DockStyle.Bottom;
            this.errorTextBox.Location = new Point(0, 27);
            this.errorTextBox.Multiline = true;
            this.errorTextBox.Name = "errorTextBox";
            this.errorTextBox.ReadOnly = true;
            this.errorTextBox.Size = new Size(320, 80);
            this.errorTextBox.TabIndex = 5;
            // 
            // sendButton
            // 
            this.sendButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.sendButton.BackColor = Color.Transparent;
            this.sendButton.DownImage = ((Image)(resources.GetObject("sendButton.DownImage")));
            this.sendButton.Image = null;
            this.sendButton.IsShowBorder = true;
            this.sendButton.Location = new Point(261, 268);
            this.sendButton.MoveImage = ((Image)(resources.GetObject("sendButton.MoveImage")));
            this.sendButton.Name = "sendButton";
            this.sendButton.NormalImage = ((Image)(resources.GetObject("sendButton.NormalImage")));
            this.sendButton.Size = new Size(75, 28);
            this.sendButton.TabIndex = 0;
            this.sendButton.Text = "";
            this.sendButton.UseVisualStyleBackColor = false;
            // 
            // detailsButton
            // 
            this.detailsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.detailsButton.BackColor = Color.Transparent;
            this.detailsButton.DownImage = ((Image)(resources.GetObject("detailsButton.DownImage")));
            this.detailsButton.Image = null;
            this.detailsButton.IsShowBorder = true;
            this.detailsButton.Location = new Point(14, 268);
            this.detailsButton.MoveImage = ((Image)(resources.GetObject("detailsButton.MoveImage")));
            this.detailsButton.Name = "detailsButton";
            this.detailsButton.NormalImage = ((Image)(resources.GetObject("detailsButton.NormalImage")));
            this.detailsButton.Size = new Size(99, 28);
            this.detailsButton.TabIndex = 5;
            this.detailsButton.Text = "";
            this.detailsButton.UseVisualStyleBackColor = false;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.BackColor = Color.Transparent;
            this.closeButton.DownImage = ((Image)(resources.GetObject("closeButton.DownImage")));
            this.closeButton.Image = null;
            this.closeButton.IsShowBorder = true;
            this.closeButton.Location = new Point(179, 268);
            this.closeButton.MoveImage = ((Image)(resources.GetObject("closeButton.MoveImage")));
            this.closeButton.Name = "closeButton";
            this.closeButton.NormalImage = ((Image)(resources.GetObject("closeButton.NormalImage")));
            this.closeButton.Size = new Size(75, 28);
            this.closeButton.TabIndex = 5;
            this.closeButton.Text = "";
            this.closeButton.UseVisualStyleBackColor = false;
            // 
            // bugPictureBox
            // 
            this.bugPictureBox.BackColor = Color.Transparent;
            this.bugPictureBox.Image = global::ALVEVAN.Bug.Properties.Resources.bug;
            this.bugPictureBox.Location = new Point(12, 33);
            this.bugPictureBox.Name = "bugPictureBox";
            this.bugPictureBox.Size = new Size(50, 50);
            this.bugPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.bugPictureBox.TabIndex = 1;
            this.bugPictureBox.TabStop = false;
            // 
            // FrmError
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(119, 198, 255);
            // Client size with the details panel hidden; DetailsButton_Click adds or removes 120
            // pixels from this height.
            this.ClientSize = new Size(351, 304);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.detailsButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.contactTextBox);
            this.Controls.Add(this.contactLabel);
            this.Controls.Add(this.contactCheckBox);
            this.Controls.Add(this.restartCheckBox);
            this.Controls.Add(this.sendReportCheckBox);
            this.Controls.Add(this.bugPictureBox);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.detailsPanel);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Location = new Point(0, 0);
            this.Name = "FrmError";
            this.ShowIcon = false;
            this.ShowInside = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.SysButton = ESysButton.Close;
            this.Text = "";
            this.detailsPanel.ResumeLayout(false);
            this.detailsPanel.PerformLayout();
            ((ISupportInitialize)this.bugPictureBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
