/*
 * Code-behind for the settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Settings;

public partial class SettingDialog : UserControl
{
  public SettingDialog()
  {
    InitializeComponent();
  }
}
