using Prism.Ioc;
using Cydevex.Extensions.WPF.Prism.Initializing;
using Cydevex.JukeDoX4.Playback.Setting;

namespace Cydevex.JukeDoX.Main;

/// <summary>
/// Saves the playback and controller options when the shell closes. It never keeps the shell open.
/// </summary>
public sealed class OptionsFinalizer(PlaybackOptionOwner playbackOption, MainControllerOptionOwner controllerOption) : IFinalizer
{
    public bool CanFinalize(IContainerProvider containerProvider) => true;

    public void Finalize(IContainerProvider containerProvider)
    {
        playbackOption.Save();
        controllerOption.Save();
    }
}
