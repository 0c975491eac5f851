using System.Windows;

namespace Cydevex.JukeDoX.Main;

/// <summary>
/// The shell App creates. Its size, place and panels follow <see cref="WindowSettingOwner"/> through
/// <see cref="MainWindowViewModel"/>.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        // The shell loads after InitializeModules, so these panels' view models see what the plug-ins
        // registered. This handler runs before the one SetRegionManager adds, which then finds the
        // panels' regions.
        Loaded += (_, _) =>
        {
            MainMenuHost.Content = new MainMenu();
            MainControllerHost.Content = new MainController();
            FastSettingHost.Content = new FastSetting();
        };
    }
}
