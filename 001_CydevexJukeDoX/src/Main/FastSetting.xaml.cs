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
    }
}
