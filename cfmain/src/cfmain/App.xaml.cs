using System.Windows;

namespace cfmain
{
    /// <summary>
    /// Interaction logic for App.xaml: cfmain starts with Root, which opens the window for its
    /// command.
    /// </summary>
    public partial class App : Application
    {
    }
}
