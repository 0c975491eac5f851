/*
 * Code-behind for the dictionary dialog view; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Dictionaries;

public partial class CompositeDictionary : UserControl
{
  public CompositeDictionary()
  {
    InitializeComponent();
  }
}
