/*
 * Code-behind for a UserControl whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Main
{
    /// <summary>
    /// DefaultEdit.xaml の相互作用ロジック
    /// </summary>
    public partial class DefaultEdit : UserControl
    {
        public DefaultEdit()
        {
            InitializeComponent();
        }
    }
}
