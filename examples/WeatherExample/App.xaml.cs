using System.Windows;

namespace WeatherExample
{
    public partial class App : Application
    {
    }
}
