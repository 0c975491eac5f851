using System.Windows.Controls;

namespace Cydevex.JukeDoX.Main
{
    public partial class FastSetting : UserControl
    {
        public FastSetting()
        {
            // Named XAML elements stay null until InitializeComponent has run.
            InitializeComponent();
            // It loads after the shell, whose region manager has then added FastSettingContentRegion:
            // with no item, the panel opens on its first page.
            Loaded += (_, _) => (DataContext as FastSettingViewModel)?.SelectionChanged.Execute(null!);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is FastSettingViewModel vm && ((ListBox)sender).SelectedItem is SettingViewDescriptor item) vm.SelectionChanged.Execute(item);
        }
    }
}
