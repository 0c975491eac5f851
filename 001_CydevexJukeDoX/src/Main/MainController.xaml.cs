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
    }
}
