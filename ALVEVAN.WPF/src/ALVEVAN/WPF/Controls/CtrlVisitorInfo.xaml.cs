/*
 * Panel showing one website visitor's details next to a small calendar with today's day and month.
 * Each of the twelve properties raises PropertyChanged only when its value really changes. The
 * control listens to its own event and copies the new value into the matching text box by hand,
 * with no data binding involved. The handler is attached last in the constructor, so the defaults
 * set there do not reach the text boxes; a text box first shows text when its property later
 * changes to a different value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ALVEVAN.WPF.Controls
{
    /// <summary>
    /// CtrlVisitorInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlVisitorInfo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for VisitorName; the short name does not clash with anything, because the
        /// control's own Name property is a different member.
        /// </summary>
        private string name;
        public string VisitorName
        {
            get { return name; }
            set
            {
                // String != compares contents, so assigning an equal string raises no event and
                // leaves the text box as it is.
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("VisitorName");
                }
            }
        }

        private string area;
        public string VisitorArea
        {
            get { return area; }
            set
            {
                if (area != value)
                {
                    area = value;
                    OnPropertyChanged("VisitorArea");
                }
            }
        }
        private DateTime visitorTime;
        public DateTime VisitorTime
        {
            get { return visitorTime;}
            set
            {
                // DateTime inequality compares ticks only, so the same instant with a different
                // Kind raises no event.
                if (visitorTime != value)
                {
                    visitorTime = value;
                    OnPropertyChanged("VisitorTime");
                }
            }
        }

        private string visitorPage;
        public string VisitorPage
        {
            get { return visitorPage; }
            set
            {
                if (visitorPage != value)
                {
                    visitorPage = value;
                    OnPropertyChanged("VisitorPage");
                }
            }
        }

        private string visitorOrigin;
        public string VisitorOrigin
        {
            get { return visitorOrigin; }
            set
            {
                if (visitorOrigin != value)
                {
                    visitorOrigin = value;
                    OnPropertyChanged("VisitorOrigin");
                }
            }
        }
        private string visitorKeyword;
        public string VisitorKeyword
        {
            get { return visitorKeyword; }
            set
            {
                if (visitorKeyword != value)
                {
                    visitorKeyword = value;
                    OnPropertyChanged("VisitorKeyword");
                }
            }
        }
        private string visitorBrowser;
        public string VisitorBrowser
        {
            get { return visitorBrowser; }
            set
            {
                if (visitorBrowser != value)
                {
                    visitorBrowser = value;
                    OnPropertyChanged("VisitorBrowser");
                }
            }
        }
        private string visitorOs;
        public string VisitorOs
        {
            get { return visitorOs; }
            set
            {
                if (visitorOs != value)
                {
                    visitorOs = value;
                    OnPropertyChanged("VisitorOs");
                }
            }
        }
        private string visitorScreen;
        public string VisitorScreen
        {
            get { return visitorScreen; }
            set
            {
                if (visitorScreen != value)
                {
                    visitorScreen = value;
                    OnPropertyChanged("VisitorScreen");
                }
            }
        }

        private string isp;
        public string VisitorIsp
        {
            get { return isp; }
            set
            {
                if (isp != value)
                {
                    isp = value;
                    OnPropertyChanged("VisitorIsp");
                }
            }
        }
        private int visitorCount;
        public int VisitorCount
        {
            get { return visitorCount; }
            set
            {
                if (visitorCount != value)
                {
                    visitorCount = value;
                    OnPropertyChanged("VisitorCount");
                }
            }
        }

        private string visitorChatList;
        public string VisitorChatList
        {
            get { return visitorChatList; }
            set
            {
                if (visitorChatList != value)
                {
                    visitorChatList = value;
                    OnPropertyChanged("VisitorChatList");
                }
            }
        }

        public CtrlVisitorInfo()
        {
            // InitializeComponent must run first, because the lines below use the named elements
            // month and day.
            InitializeComponent();
            VisitorName = string.Empty;
            VisitorArea = string.Empty;
            // The default visit time is the moment of construction; it is shown only after a
            // later, different time is set.
            VisitorTime = DateTime.Now;
            VisitorPage = string.Empty;
            VisitorOrigin = string.Empty;
            VisitorKeyword = string.Empty;
            VisitorBrowser = string.Empty;
            VisitorOs = string.Empty;
            VisitorScreen = string.Empty;
            VisitorIsp = string.Empty;
            // Because of the equality check, later setting VisitorCount to 1 again raises no
            // event, so "1 条" appears only after some other value has been set first.
            VisitorCount = 1;
            VisitorChatList = string.Empty;
            // Month names are indexed from zero, so January gives index 0. The calendar shows the
            // date at construction and is not tied to VisitorTime.
            month.Text = CalendarResources.CalendarText.MonthNames[DateTime.Now.Month - 1];
            day.Text = DateTime.Now.Day.ToString();
            // Attached after all defaults are set, so those assignments raise the event with no
            // handler at all.
            PropertyChanged += new PropertyChangedEventHandler(CtrlVisitorInfo_PropertyChanged);
        }

        void CtrlVisitorInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "VisitorName":
                    txtVisitorName.Text = VisitorName;
                    break;
                case "VisitorArea":
                    txtVisitorArea.Text = VisitorArea;
                    break;
                case "VisitorTime":
                    txtVisitorTime.Text = VisitorTime.ToString("HH:mm:ss");
                    break;
                case "VisitorPage":
                    txtVisitorPage.Text = VisitorPage;
                    break;
                case "VisitorOrigin":
                    txtVisitorOrigin.Text = VisitorOrigin;
                    break;
                case "VisitorKeyword":
                    txtVisitorKeyword.Text = VisitorKeyword;
                    break;
                case "VisitorBrowser":
                    txtVisitorBrowser.Text = VisitorBrowser;
                    break;
                case "VisitorOs":
                    txtVisitorOs.Text = VisitorOs;
                    break;
                case "VisitorScreen":
                    txtVisitorScreen.Text = VisitorScreen;
                    break;
                case "VisitorIsp":
                    txtVisitorIsp.Text = VisitorIsp;
                    break;
                case "VisitorCount":
                    // The count gets a unit suffix, so 3 is shown as "3 条".
                    txtVisitorCount.Text = VisitorCount + " 条";
                    break;
                case "VisitorChatList":
                    txtVisitorChatList.Text = VisitorChatList;
                    break;
            }
        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// The control subscribes to this event itself; outside listeners receive the same property
        /// names.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The null check lets setters run before anyone has subscribed, as the constructor's
            // setters do.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
