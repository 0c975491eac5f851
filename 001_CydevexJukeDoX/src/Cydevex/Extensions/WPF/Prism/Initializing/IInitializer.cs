using Prism.Ioc;

namespace Cydevex.Extensions.WPF.Prism.Initializing;

/// <summary>
/// Start-up hook: App calls every registered one around showing the main window.
/// </summary>
public interface IInitializer
{
    void InitializeBeforeShowMainWindow(IContainerProvider containerProvider);

    void InitializeAfterShowMainWindow(IContainerProvider containerProvider);
}
