using System.Windows.Controls;

namespace Cydevex.JukeDoX.Main
{
    public partial class FastSetting : UserControl
    {
        public FastSetting()
        {
            // Named XAML elements stay null until InitializeComponent has run.
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is FastSettingViewModel vm && ((ListBox)sender).SelectedItem is SettingViewDescriptor item) vm.SelectionChanged.Execute(item);
        }
    }
}
