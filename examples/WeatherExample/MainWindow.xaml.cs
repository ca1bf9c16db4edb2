/*
 * Hosts the weather control (it asks for the weather of the stored place once loaded and closes
 * the window on its close button; each report shows in the title) and a visitor panel given one visitor's values.
 */
using System;
using System.Windows;

namespace WeatherExample
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            weatherReader.CloseClicked += Close;
            // The report arrives on the UI thread.
            weatherReader.WeatherReportChanged += report => Title = report.Location.FullName + " " + report.LatestWeather.TemperatureString;

            visitorInfo.VisitorName = "Visitor 1";
            visitorInfo.VisitorArea = "Seattle, WA";
            visitorInfo.VisitorTime = DateTime.Now.AddMinutes(-5);
            visitorInfo.VisitorPage = "/index.html";
            visitorInfo.VisitorOrigin = "search";
            visitorInfo.VisitorKeyword = "weather";
            visitorInfo.VisitorBrowser = "Firefox";
            visitorInfo.VisitorOs = "Windows 10";
            visitorInfo.VisitorScreen = "1920x1080";
            visitorInfo.VisitorIsp = "Example ISP";
            visitorInfo.VisitorCount = 3;
            visitorInfo.VisitorChatList = "none";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            weatherReader.SearchQueryWeather();
        }
    }
}
