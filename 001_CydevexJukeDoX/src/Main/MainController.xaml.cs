/*
 * Code-behind that forwards the new values of two double-valued property-change events to commands
 * on the view model's ControlService.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Main
{
    /// <summary>
    /// MainController.xaml の相互作用ロジック
    /// </summary>
    public partial class MainController : UserControl
    {
        public MainController()
        {
            InitializeComponent();
        }

        private void OnAudioPositionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // This does nothing while DataContext is not a MainControllerViewModel, for example
            // before binding assigns it.
            if (DataContext is MainControllerViewModel vm) vm.ControlService.AudioPositionChanged.Execute(e.NewValue);
        }

        private void OnReadingIndexChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (DataContext is MainControllerViewModel vm) vm.ControlService.ReadingIndexChanged.Execute(e.NewValue);
        }
    }
}
