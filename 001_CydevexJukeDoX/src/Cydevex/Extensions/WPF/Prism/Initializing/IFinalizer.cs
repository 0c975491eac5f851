using Prism.Ioc;

namespace Cydevex.Extensions.WPF.Prism.Initializing;

/// <summary>
/// Shut-down hook: App asks every registered one whether the main window may close, then finalizes them once it has.
/// </summary>
public interface IFinalizer
{
    bool CanFinalize(IContainerProvider containerProvider);

    void Finalize(IContainerProvider containerProvider);
}
