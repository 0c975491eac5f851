/*
 * Code-behind for the About view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.About;

public partial class About : UserControl
{
  public About()
    {
      InitializeComponent();
    }
}
