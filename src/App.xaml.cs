using System.Windows;

namespace YoutubeProject
{
    public partial class App : Application
    {
    }
}
