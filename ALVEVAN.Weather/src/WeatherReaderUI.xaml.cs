/*
 * Shows the weather for a stored place and lets the user pick another place and unit system in a
 * settings popup. The constructor restores the place and units from LocationStorage, then caches
 * two ObjectDataProvider resources that the XAML binds to: one holds location search results for
 * the list box, the other holds the current WeatherReport for both the full and the compact grid.
 * Typing in the search box runs a location query on one background worker, while picking a result,
 * changing units or refreshing runs a weather query on a second worker, which publishes the report
 * and raises WeatherReportChanged on the UI thread. userLocation and unitsSystem are the shared
 * state: CommitLocation copies them into storage, OK or unload then saves it, and Cancel reloads
 * storage and fetches again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using LocationCache;
using ALVEVAN.Business;
using ALVEVAN.Helper;

namespace ALVEVAN.Weather
{
    /// <summary>
    /// 天气信息读取的界面(WPF)
    /// </summary>
    public partial class WeatherReaderUI : UserControl
    {
        /// <summary>
        /// 当前获取到的天气 [This is an event]
        /// </summary>
        public event Action<WeatherReport> WeatherReportChanged;

        /// <summary>
        /// Raised by the close button after the settings popup has been shut; what closing means is
        /// left to the subscriber.
        /// </summary>
        public event Action CloseClicked;

        /// <summary>
        /// Setting it to true swaps the full grid for the compact grid; the callback does nothing
        /// on false, so btnMinimized_Click sets the grids itself when going back.
        /// </summary>
        public static readonly DependencyProperty MinimizedProperty = DependencyProperty.Register("Minimized", typeof(bool), typeof(WeatherReaderUI), new UIPropertyMetadata(false, new PropertyChangedCallback(OnMinimizedPropertyChanged)));
        public bool Minimized
        {
            get { return (bool)GetValue(MinimizedProperty); }
            set { SetValue(MinimizedProperty, value); }
        }

        /// <summary>
        /// On true the buttons border is resized to fit the settings button; false leaves the
        /// height unchanged.
        /// </summary>
        public static readonly DependencyProperty HideMinimizeButtonProperty = DependencyProperty.Register("HideMinimizeButton", typeof(bool), typeof(WeatherReaderUI), new UIPropertyMetadata(false, new PropertyChangedCallback(OnHideMinimizeButtonPropertyChanged)));
        public bool HideMinimizeButton
        {
            get { return (bool)GetValue(HideMinimizeButtonProperty); }
            set { SetValue(HideMinimizeButtonProperty, value); }
        }

        /// <summary>天气信息的服务提供商(从哪获取数据，如微软还是中国天气)</summary>
        IWeatherDataProvider weatherDataProvider;
        /// <summary>
        /// Worker results are assigned to ObjectInstance, which refreshes every binding that uses
        /// this provider as its source.
        /// </summary>
        ObjectDataProvider locationsDataProvider;
        ObjectDataProvider weatherReportDataProvider;

        /// <summary>
        /// The place being reported on; replaced by the selected search result and restored from
        /// storage by StartUp.
        /// </summary>
        private MsnLocation userLocation;
        private UnitsSystems unitsSystem;

        /// <summary>
        /// Settings button animation: paused near its end while the popup is open, resumed on
        /// close, and its Completed handler re-enables the button.
        /// </summary>
        Storyboard buttonBgStoryboard;

        public WeatherReaderUI()
        {
            InitializeComponent();

            StartUp();

            weatherDataProvider = new MsnWeatherDataProvider();
            // FindResource needs the resources loaded by InitializeComponent; a key of another
            // type gives null through the as-cast.
            locationsDataProvider = this.FindResource("LocationsDataProvider") as ObjectDataProvider; // 搜索的位置列表
            weatherReportDataProvider = this.FindResource("WeatherReportDataProvider") as ObjectDataProvider; // 激活WeatherReport的同时并通知指定属性也更改

            // 设置弹出框打开、关闭的动作
            SettingsPopup.Opened += new EventHandler(Popup_Opened);
            SettingsPopup.Closed += new EventHandler(Popup_Closed);

            // 设置配置菜单的位置
            SettingsPopup.PlacementTarget = WeatherReader;
            SettingsPopup.HorizontalAlignment = HorizontalAlignment.Left;
            // Shifts the popup up and to the left of the control it is placed against.
            SettingsPopup.HorizontalOffset = -50;
            SettingsPopup.VerticalOffset = -100;

            buttonBgStoryboard = FindResource("ButtonBgStoryboard") as Storyboard;
            buttonBgStoryboard.CurrentTimeInvalidated += buttonBgStoryboard_CurrentTimeInvalidated;
            buttonBgStoryboard.AutoReverse = true;

            // Completed fires after the auto-reversed run ends; resetting OkBtnResetState lets the
            // next popup opening start the animation again.
            buttonBgStoryboard.Completed += (s, e) => { OkBtnResetState = true; btnSettings.IsEnabled = true; };
        }

        /// <summary>
        /// 读取保存的天气位置设置
        /// </summary>
        void StartUp()
        {
            userLocation = LocationStorage.Location();
            userLocation.LocationCode = LocationStorage.Location().LocationCode;
            userLocation.FullName = LocationStorage.Location().FullName;
            userLocation.Country = LocationStorage.Location().Country;
            userLocation.State = LocationStorage.Location().State;
            userLocation.City = LocationStorage.Location().City;
            userLocation.ZipCode = LocationStorage.Location().ZipCode;
            userLocation.Longitude = LocationStorage.Location().Longitude;
            userLocation.Latitude = LocationStorage.Location().Latitude;
            // A stored degree type of 'F' selects imperial units; any other character selects
            // metric.
            unitsSystem = LocationStorage.Location().DegreeType == 'F' ? UnitsSystems.Imperial : UnitsSystems.Metric;
        }

        /// <summary>
        ///  将更改提交到位置存储
        /// </summary>
        void CommitLocation()
        {
            LocationStorage.Location().LocationCode = userLocation.LocationCode;
            LocationStorage.Location().FullName = userLocation.FullName;
            LocationStorage.Location().Country = userLocation.Country;
            LocationStorage.Location().State = userLocation.State;
            LocationStorage.Location().City = userLocation.City;
            int zipCode;
            // Each value is round-tripped through its text and TryParse; a zip that does not parse
            // is stored as -1, and a longitude or latitude as -1000.
            LocationStorage.Location().ZipCode = int.TryParse(userLocation.ZipCode.ToString(), out zipCode ) ? zipCode : -1;
            double Longitude;
            LocationStorage.Location().Longitude = double.TryParse(userLocation.Longitude.ToString(), out Longitude) ? Longitude : -1000;
            double Latitude;
            LocationStorage.Location().Latitude = double.TryParse(userLocation.Latitude.ToString(), out Latitude) ? Latitude : -1000;
            // Inverse of the mapping in StartUp: imperial is written as 'F', anything else as 'C'.
            LocationStorage.Location().DegreeType = unitsSystem == UnitsSystems.Imperial ? 'F' : 'C';
        }

        private static void OnMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool isMini = (bool)e.NewValue;
            WeatherReaderUI weatherReader = (WeatherReaderUI)d;
            if (isMini)
            {
                weatherReader.MiniGrid.Visibility = Visibility.Visible;
                weatherReader.MainGrid.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnHideMinimizeButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool hide = (bool)e.NewValue;

            WeatherReaderUI weatherReader = (WeatherReaderUI)d;
            if (hide)
                weatherReader.UpdateButtonsBorderHeight();
        }

        private void UpdateButtonsBorderHeight()
        {
            // Border is 20 units taller than the rendered settings button; before layout
            // ActualHeight is 0, so the border would be 20 high.
            ButtonsBorder.Height = btnSettings.ActualHeight + 20;
        }

        /// <summary>
        /// 显示或隐藏按钮
        /// </summary>
        public void ShowButtons(bool show)
        {
            if (show)
                ButtonsBorder.Visibility = Visibility.Visible;
            else
                ButtonsBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// <区域一>
        /// 关于天气的显示搜索 - Start
        /// </summary>

        private void searchQueryTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Trimmed so edits that only add or remove outer spaces do not start a new query.
            string TextBoxText = ((TextBox)sender).Text.Trim();
            if (TextBoxText != searchText)
            {
                searchText = TextBoxText;

                //搜索匹配项
                SearchLocations();
            }
            else
                return;
        }

        private string searchText;
        private bool isSearchingLocations = false;
        private BackgroundWorker searchLocationsWorker = new BackgroundWorker();
        private BackgroundWorker SearchWeatherWorker = new BackgroundWorker();

        private void SearchLocations()
        {
            // Only one location query runs at a time; text typed meanwhile only updates
            // searchText, which the running handler checks when it finishes.
            if (!isSearchingLocations && !searchLocationsWorker.IsBusy)
            {
                isSearchingLocations = true;
                // Removing before adding keeps exactly one DoWork handler however many times a
                // search starts.
                searchLocationsWorker.DoWork -= searchLocationsWorker_DoWork;
                searchLocationsWorker.DoWork += searchLocationsWorker_DoWork;
                searchLocationsWorker.RunWorkerAsync();
            }
            else
                return;
        }

        private void searchLocationsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string query = searchText;
            List<MsnLocation> locations = weatherDataProvider.QueryLocations(query);
            locationsDataProvider.ObjectInstance = locations;

            // If searchText changed during the query, the handler calls itself to query the newer
            // text, so the list ends on the latest input; for example, typing "Par" then "Paris"
            // mid-query leads to a second query for "Paris".
            if (query.Equals(searchText))
            {
                isSearchingLocations = false;
                hasResult = true;
            }
            else
            {
                searchLocationsWorker_DoWork(sender, e);
            }
        }
        /// <summary>
        /// 输入区域 - End
        /// <区域一>
        /// </summary>

        bool hasResult = false;

        /// <summary>
        /// <区域二>
        /// 关于城市改变刷新天气 - Start
        /// </summary>

        private void searchResultsListBox_Change(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // SelectedItem is null when the list is refilled or the selection is cleared;
            // returning keeps the current place.
            if (listBox.SelectedItem == null)
                return;

            userLocation = listBox.SelectedItem as MsnLocation;
            // Committing writes the place into the in-memory storage object; it reaches disk only
            // when OK is pressed or the control unloads.
            CommitLocation();
            SearchQueryWeather();//更新天气显示
        }

        /// <summary>
        /// 关于城市改变刷新天气 - End
        /// <区域二>
        /// </summary>

        /// <summary>
        /// < 区域三 >
        /// 更改温度类型查询天气，和选择搜索结果查询天气 - Start
        /// </summary>
        private void SettingsClicked(object sender, RoutedEventArgs e)
        {
            SettingsPopup.IsOpen = true;
            // Checking a radio button fires its Checked handler, which sets unitsSystem and starts
            // a weather query.
            if (unitsSystem == UnitsSystems.Imperial)
                fahrenheitRadioBtn.IsChecked = true;
            else celsiusRadioBtn.IsChecked = true;
        }

        bool isSearchingWeather = false;
        public void SearchQueryWeather()
        {
            // A call made while a weather query is running is dropped, not queued; the running
            // handler picks up the new place or units through its match check.
            if (!isSearchingWeather && !SearchWeatherWorker.IsBusy)
            {
                isSearchingWeather = true;
                SearchWeatherWorker.DoWork -= searchWeatherWorker_DoWork;
                SearchWeatherWorker.DoWork += searchWeatherWorker_DoWork;
                SearchWeatherWorker.RunWorkerAsync();
            }
            else return;
        }

        /// <summary>
        /// 查询天气的方法，根据用户选择的Location
        /// </summary>
        private void searchWeatherWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MsnLocation location = userLocation;
            UnitsSystems units = unitsSystem;
            WeatherReport weatherReport = weatherDataProvider.GetLatestWeatherReport(location, units);

            // A report is accepted only if it matches the current unit system and location code;
            // otherwise, if the place or units changed during the fetch, the handler fetches again
            // with the values current at that moment, so the change is reflected. A failed (null)
            // or unmatched reply for unchanged values ends the query.
            if (weatherReport != null && userLocation != null && weatherReport.Location != null && weatherReport.UnitsSystem == unitsSystem && weatherReport.Location.LocationCode == userLocation.LocationCode)
            {
                hasResult = true;
                isSearchingWeather = false;
                // Refreshes the bindings of both MainGrid and MiniGrid, which share this provider
                // as DataContext.
                weatherReportDataProvider.ObjectInstance = weatherReport;

                if (WeatherReportChanged != null)
                    Dispatcher.BeginInvoke(WeatherReportChanged, weatherReport); // 通知天气报告已更新
            }
            else if (location == userLocation && units == unitsSystem)
            {
                isSearchingWeather = false;
            }
            else
            {
                searchWeatherWorker_DoWork(sender, e);
            }
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Resumes a run paused in buttonBgStoryboard_CurrentTimeInvalidated so it finishes
            // reversing and Completed re-enables the button.
            buttonBgStoryboard.Resume(this);
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            if (OkBtnResetState)
            {
                // The settings button stays disabled while the animation runs, so the popup cannot
                // restart it mid-run.
                btnSettings.IsEnabled = false;
                buttonBgStoryboard.Begin(this, true);
                OkBtnResetState = false;
            }
        }

        private void buttonBgStoryboard_CurrentTimeInvalidated(object sender, EventArgs e)
        {
            var time = buttonBgStoryboard.GetCurrentTime(this).Value;
            Console.WriteLine(time.ToString());
            // Milliseconds is only the millisecond part of the current time, not the total; at
            // 0.975 s it is 975, so the run pauses while the popup is open.
            if (time.Milliseconds >= 970)
                if (SettingsPopup.IsOpen)
                    buttonBgStoryboard.Pause(this);
        }

        /// <summary>
        /// True while no animation run is in progress.
        /// </summary>
        bool OkBtnResetState = true;

        /// <summary>
        /// A double click applies the clicked result as the selection, then closes and saves
        /// exactly as OK does.
        /// </summary>
        private void searchResultsListBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) { searchResultsListBox_Change(sender, e); OkBtn_Click(sender, e); }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            SettingsPopup.IsOpen = false;
            // Committed again before saving so a unit change made after the last selection is also
            // written.
            CommitLocation();

            LocationStorage.Save();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            SettingsPopup.IsOpen = false;

            // Reload discards unsaved changes in storage; StartUp then re-reads place and units,
            // and the weather is fetched for them.
            LocationStorage.Reload();
            StartUp();
            SearchQueryWeather();
        }

        private void WeatherReader_Unloaded(object sender, EventArgs e)
        {
            // Persists the current place and units when the control leaves the visual tree.
            CommitLocation();

            LocationStorage.Save();
        }

        private void celsiusRadioBtn_Checked(object sender, EventArgs e)
        {
            unitsSystem = UnitsSystems.Metric;
            SearchQueryWeather();
        }

        private void fahrenheitRadioBtn_Checked(object sender, EventArgs e)
        {
            unitsSystem = UnitsSystems.Imperial;
            SearchQueryWeather();
        }

        /// <summary>
        /// 更改温度类型查询天气，和选择搜索结果查询天气 - End
        /// < 区域三 >
        /// </summary>

        private void btnMinimized_Click(object sender, RoutedEventArgs e)
        {
            // Sets the grids directly because the Minimized callback only handles the change to
            // true.
            if (Minimized)
            {
                Minimized = false;
                MiniGrid.Visibility = Visibility.Collapsed;
                MainGrid.Visibility = Visibility.Visible;
            }
            else
            {
                Minimized = true;
                MainGrid.Visibility = Visibility.Collapsed;
                MiniGrid.Visibility = Visibility.Visible;
            }
        }

        private void Hyperlink_Click(object sender, RequestNavigateEventArgs e)
        {
            ProcessHelper.OpenUrl(((Hyperlink)sender).NavigateUri.ToString());
            // Marking it handled stops the event from routing further up.
            e.Handled = true; //设置已经处理事件，该事件不会再向上级元素抛出，到此结束，相当于类似WPF中事件冒泡到顶
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            SearchQueryWeather();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // The popup is shut first so it is not left open when the subscriber closes the panel.
            if (SettingsPopup.IsOpen)
                SettingsPopup.IsOpen = false;
            if (CloseClicked != null)
                CloseClicked();
        }

        public void SetWeatherReport(WeatherReport weatherReport)
        {
            // A null report is ignored, leaving the last report on screen.
            if (weatherReport == null)
                return;
            weatherReportDataProvider.ObjectInstance = weatherReport;
        }

        private void currentLocationHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens settings just as the gear button does; SettingsClicked does not use its
            // arguments, so nulls are passed.
            SettingsClicked(null, null);
        }
    }
}
