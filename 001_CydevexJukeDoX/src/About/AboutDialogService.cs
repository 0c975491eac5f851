/*
 * Opens the About dialog modally: it builds the window and content through the base class,
 * resolves a view model from the container, binds the three with Initialize, then blocks in
 * ShowDialog until the window is closed.
 */
using Prism.Ioc;
using Cydevex.Extensions.WPF.Prism.Dialogs;
using Cydevex.Extensions.WPF.Prism.Ioc;

namespace Cydevex.JukeDoX.About;

public sealed class AboutDialogService(IContainerExtension containerExtension) : DialogServiceBase<About,AboutViewModel>(containerExtension)
{
  public void ShowDialog()
    {
      var window = CreateDialogWindow();
      var content = CreateDialogContent();
      var viewModel = ContainerExtension.Resolve<AboutViewModel>();
      
      Initialize(window, content, viewModel);
      window.ShowDialog();
    }
}
