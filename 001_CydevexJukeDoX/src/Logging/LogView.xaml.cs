/*
 * Code-behind for LogView; its constructor only builds the XAML components.
 */
namespace Cydevex.JukeDoX.Logging;

public partial class LogView
{
    public LogView()
    {
        InitializeComponent();
    }
}
