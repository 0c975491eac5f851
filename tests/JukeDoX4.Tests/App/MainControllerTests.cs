/*
 * Registers the app's playback and controller services around a recording IPlayback engine and
 * checks the main controller. Commands are enabled by the engine's flags, and slider values flow
 * both ways without echoing engine updates back. Loop toggles write the playback option, plug-in
 * sections appear only when the play and record services are registered, and the toolbar resets to
 * its defaults. The UI scheduler is set up once for the whole test assembly, before any test runs.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Cydevex.Documents.DataModel.Chapter;
using Cydevex.Documents.Editor;
using Cydevex.Extensions.Options;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Main;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX4.Playback.LowLevel;
using Cydevex.JukeDoX4.Playback.Setting;
using Cydevex.Voices.Playback;
using Prism.Ioc;
using Reactive.Bindings;
using Xunit;
using Flag = Reactive.Bindings.IReadOnlyReactiveProperty<bool>;

namespace JukeDoX4.Tests.App;

public sealed class MainControllerTests
{
    // As App.OnStartup does, before any ReactiveCommand reads the scheduler; posts run inline.
    [ModuleInitializer]
    internal static void InitializeUIDispatcher()
    {
        // UIDispatcherScheduler takes the current context when initialized, so the inline context
        // is set around that call and the previous one is restored afterwards.
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new InlineContext());
        UIDispatcherScheduler.Initialize();
        SynchronizationContext.SetSynchronizationContext(previous);
    }

    /// <summary>
    /// xUnit builds a new class instance per test, so each test gets a fresh engine with an empty
    /// Calls list.
    /// </summary>
    private readonly TestEngine _engine = new();

    // App's registrations; the test engine is the current session.
    private IContainerExtension Create(bool withPlugInServices = false)
    {
        var c = AppContainer.Create();
        c.RegisterSingleton<JsonSettingRegistry>();
        c.RegisterSingleton<PlaybackOptionOwner>();
        c.RegisterSingleton<MainControllerOptionOwner>();
        c.RegisterSingleton<PlaybackService>();
        c.RegisterSingleton<DocumentSelector>();
        c.RegisterSingleton<ITextDocumentContext, TextDocumentContext>();
        c.RegisterSingleton<ITableDocumentContext, TableDocumentContext>();
        // Without these registrations the view model's play and record sections stay hidden.
        if (withPlugInServices)
        {
            c.RegisterInstance(DispatchProxy.Create<IPlayService, CommandProxy>());
            c.RegisterInstance(DispatchProxy.Create<IRecordService, CommandProxy>());
        }
        // PlaybackService is registered as a singleton, so this assignment persists for later
        // resolves from the same container.
        c.Resolve<PlaybackService>().Playback.Value = _engine;
        return c;
    }

    [Fact]
    public void PlayStartsWhileStoppedAndTheOtherControlsWorkOnlyWhileTheEnginePlays()
    {
        var control = Create().Resolve<MainControllerPlayControlService>();
        ReactiveCommand[] commands = [control.Pause, control.Stop, control.Next, control.Previous, control.NextChapter, control.Right];

        Assert.All(commands, x => Assert.False(x.CanExecute()));
        Assert.True(control.Play.CanExecute());
        // The engine does not change Playing itself, so the test switches it to represent playback
        // starting.
        control.Play.Execute();

        _engine.Playing.Value = true;
        Assert.All(commands, x => Assert.True(x.CanExecute()));
        Assert.False(control.Play.CanExecute());
        control.NextChapter.Execute();
        Assert.Equal(["Play", "NextChapter"], _engine.Calls);

        _engine.Playing.Value = false;
        Assert.All(commands, x => Assert.False(x.CanExecute()));
        Assert.True(control.Play.CanExecute());
    }

    [Fact]
    public void SlidersFollowTheEngineAndSendOnlyUserMoves()
    {
        var control = Create().Resolve<MainControllerPlayControlService>();
        // The view's slider raises AudioPositionChanged when its bound value changes.
        control.AudioPosition.PropertyChanged += (_, _) => control.AudioPositionChanged.Execute(control.AudioPosition.Value);

        // Engine updates also reach the handler above, so the empty Calls below shows the service
        // does not send back values that only echo the engine.
        _engine.Position.Value = 1234;
        Assert.Equal(1234, control.AudioPosition.Value);
        Assert.Empty(_engine.Calls);

        control.AudioPositionChanged.Execute(500.6);
        // The slider's 500.6 reaches the engine as the long 501.
        Assert.Equal(["SeekAudio 501"], _engine.Calls);

        _engine.Line.Value = 3;
        Assert.Equal(3, control.ReadingIndex.Value);
        control.ReadingIndexChanged.Execute(3.0);
        control.ReadingIndexChanged.Execute(5.0);
        Assert.Equal(["SeekAudio 501", "GoTo 5"], _engine.Calls);
    }

    [Fact]
    public void LoopTogglesWriteThePlaybackOption()
    {
        var c = Create();
        var control = c.Resolve<MainControllerPlayControlService>();
        var option = c.Resolve<PlaybackOptionOwner>();

        control.TextLoop.Value = true;

        // The toggle writes through to the owner's record, and the owner's ContextualLoop flows
        // back to the control.
        Assert.True(option.CurrentValue.LoopInReadings);
        option.ContextualLoop = true;
        Assert.True(control.ContextualLoop.Value);
    }

    [Fact]
    public void SectionsShowOnlyWithPlugInServicesAndFollowTheSelectedChapter()
    {
        var hidden = Create().Resolve<MainControllerViewModel>();
        Assert.False(hidden.PlayService.Show.Value || hidden.RecordService.Show.Value);
        Assert.False(hidden.PlayService.PlayAuto.CanExecute() || hidden.RecordService.RecordCell.CanExecute());

        var c = Create(withPlugInServices: true);
        var vm = c.Resolve<MainControllerViewModel>();
        var selector = c.Resolve<DocumentSelector>();

        Assert.True(vm.PlayService.Show.Value && vm.RecordService.Show.Value && vm.PlayService.PlayAuto.CanExecute());
        // No chapter is selected yet, so the text parts stay hidden; a TextChapter shows them and
        // a TableChapter hides them again.
        Assert.False(vm.PlayService.ShowText.Value || vm.RecordService.ShowText.Value);

        selector.SelectedChapter.Value = new TextChapter();
        Assert.True(vm.PlayService.ShowText.Value && vm.RecordService.ShowText.Value);

        selector.SelectedChapter.Value = new TableChapter();
        Assert.False(vm.PlayService.ShowText.Value || vm.RecordService.ShowText.Value);
    }

    [Fact]
    public void ResetControllerRestoresTheToolbarDefaults()
    {
        var c = Create();
        var vm = c.Resolve<MainControllerViewModel>();
        var owner = c.Resolve<MainControllerOptionOwner>();
        owner.PlayToolBarBand = 3;
        owner.FileToolBandIndex = 0;

        vm.ResetController.Execute();

        // Records compare by value, so this proves CurrentValue equals a freshly constructed
        // default option.
        Assert.Equal(new MainControllerOption(), owner.CurrentValue);
    }

    sealed class InlineContext : SynchronizationContext
    {
        /// <summary>
        /// The base class would queue Post to the thread pool; here the callback completes before
        /// Post returns.
        /// </summary>
        public override void Post(SendOrPostCallback d, object? state) => d(state);
    }

    // A plug-in's service: every member is a runnable command.
    public class CommandProxy : DispatchProxy
    {
        /// <summary>
        /// Property getters are methods too, so every member of the proxied interface yields a new
        /// ReactiveCommand, which, made without a condition, can execute. DispatchProxy.Create
        /// needs a non-sealed class, unlike the other nested types.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => new ReactiveCommand();
    }

    // A plug-in's engine, recording the commands it receives.
    sealed class TestEngine : IPlayback
    {
        public readonly ReactivePropertySlim<bool> Playing = new();
        public readonly ReactivePropertySlim<long> Position = new();
        public readonly ReactivePropertySlim<int> Line = new();
        public readonly List<string> Calls = [];

        /// <summary>
        /// Every capability flag returns Playing, so one switch enables or disables every
        /// controller command at once.
        /// </summary>
        public Flag IsPlaying => Playing;
        public Flag CanSeek => Playing;
        public Flag CanGoto => Playing;
        public Flag CanChapterMove => Playing;
        public Flag CanDocumentMove => Playing;
        public Flag CanTableMove => Playing;
        public IReadOnlyReactiveProperty<long> AudioLength { get; } = new ReactivePropertySlim<long>();
        public IReadOnlyReactiveProperty<long> AudioPosition => Position;
        public IReadOnlyReactiveProperty<int> ReadingCount { get; } = new ReactivePropertySlim<int>();
        public IReadOnlyReactiveProperty<int> ReadingIndex => Line;
        /// <summary>
        /// Both reading values share Line, so setting Line moves the reading index.
        /// </summary>
        public IReadOnlyReactiveProperty<int> ReadingPosition => Line;
        public IReadOnlyReactiveProperty<string> CurrentText { get; } = new ReactivePropertySlim<string>("");
        public IReadOnlyReactiveProperty<string> TotalText { get; } = new ReactivePropertySlim<string>("");

        public void Play() => Log();
        public void Pause() => Log();
        public void Stop() => Log();
        public void Next() => Log();
        public void Previous() => Log();
        public void GoTo(IReadingUnit unit) => Log();
        public void GoTo(int index) => Log($"GoTo {index}");
        public void NextChapter() => Log();
        public void PreviousChapter() => Log();
        public void NextDocument() => Log();
        public void PreviousDocument() => Log();
        public void Left() => Log();
        public void Down() => Log();
        public void Up() => Log();
        public void Right() => Log();
        public void SeekAudio(long position) => Log($"SeekAudio {position}");
        /// <summary>
        /// CallerMemberName fills in the calling method's name, so Calls lists "Play",
        /// "NextChapter" and so on; GoTo(int) and SeekAudio log their argument as well.
        /// </summary>
        private void Log([CallerMemberName] string call = "") => Calls.Add(call);
    }
}
