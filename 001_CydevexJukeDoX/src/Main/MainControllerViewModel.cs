/*
 * Gathers the main controller's services and option owners into one bindable object for the view,
 * passing most of them through unchanged. Only two members are derived: IsPlaying is the playback
 * service's own property, and ResetController runs the controller options' Reset on each
 * execution.
 */
using System.Reactive;
using Prism.Ioc;
using Prism.Mvvm;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX4.Playback.LowLevel;
using Cydevex.JukeDoX.Recording;
using Cydevex.SourceGenerators.Disposable;

namespace Cydevex.JukeDoX.Main;

[Disposable("_d")]
public sealed partial class MainControllerViewModel : BindableBase
{
    public MainControllerViewModel(PlaybackService service, 
        MainControllerPlayService playService, MainControllerRecordService recordService, MainControllerPlayControlService controlService,
        JukeDoX4.Playback.Setting.PlaybackOptionOwner playbackSetting, MainControllerOptionOwner controllerSetting)
    {
        // Must exist before the AddTo call below, which adds the reset command to it.
        _d = new();
        PlayService = playService;
        RecordService = recordService;
        ControlService = controlService;
        PlaybackSetting = playbackSetting;
        ControllerSetting = controllerSetting;
        // Assigns the playback service's property object itself, so the view follows its changes.
        IsPlaying = service.IsPlaying;
        ResetController = new ReactiveCommand().WithSubscribe(controllerSetting.Reset).AddTo(_d);
    }

    public MainControllerPlayService PlayService { get; }
    public MainControllerRecordService RecordService { get; }
    public MainControllerPlayControlService ControlService { get; }
    public JukeDoX4.Playback.Setting.PlaybackOptionOwner PlaybackSetting { get; }
    public MainControllerOptionOwner ControllerSetting { get; }

    public IReadOnlyReactiveProperty<bool> IsPlaying { get; }
    public ReactiveCommand ResetController { get; }


}
