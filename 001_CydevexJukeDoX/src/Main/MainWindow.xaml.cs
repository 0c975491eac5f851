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
    }
}
