/*
 * Serves as the engine before anything is loaded, so observers always have properties to bind to
 * and commands always have a target.
 */
using Reactive.Bindings;
using Cydevex.Extensions.Reactive;
using Cydevex.Voices.Playback;

namespace Cydevex.JukeDoX4.Playback.LowLevel;

/// <summary>
/// 何も読み込んでいないエンジン。再生も移動もできず、命令は対象がないので何も変えない。
/// </summary>
public sealed class IdlePlayback : IPlayback
{
    /// <summary>
    /// Every flag shares AlwaysFalseReactiveProperty.Instance, so a service following this engine
    /// reports nothing playable or movable.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> IsPlaying => AlwaysFalseReactiveProperty.Instance;
    public IReadOnlyReactiveProperty<bool> CanSeek => AlwaysFalseReactiveProperty.Instance;
    public IReadOnlyReactiveProperty<bool> CanGoto => AlwaysFalseReactiveProperty.Instance;
    public IReadOnlyReactiveProperty<bool> CanChapterMove => AlwaysFalseReactiveProperty.Instance;
    public IReadOnlyReactiveProperty<bool> CanDocumentMove => AlwaysFalseReactiveProperty.Instance;
    public IReadOnlyReactiveProperty<bool> CanTableMove => AlwaysFalseReactiveProperty.Instance;
    /// <summary>
    /// Each slim property starts at its type's default and nothing writes it, so lengths,
    /// positions, counts and indices stay 0.
    /// </summary>
    public IReadOnlyReactiveProperty<long> AudioLength { get; } = new ReactivePropertySlim<long>();
    public IReadOnlyReactiveProperty<long> AudioPosition { get; } = new ReactivePropertySlim<long>();
    public IReadOnlyReactiveProperty<int> ReadingCount { get; } = new ReactivePropertySlim<int>();
    public IReadOnlyReactiveProperty<int> ReadingIndex { get; } = new ReactivePropertySlim<int>();
    public IReadOnlyReactiveProperty<int> ReadingPosition { get; } = new ReactivePropertySlim<int>();
    /// <summary>
    /// Texts start as an empty string instead of null, which gives PlaybackService.Follow a
    /// non-null initial value for its text mirrors.
    /// </summary>
    public IReadOnlyReactiveProperty<string> CurrentText { get; } = new ReactivePropertySlim<string>("");
    public IReadOnlyReactiveProperty<string> TotalText { get; } = new ReactivePropertySlim<string>("");

    /// <summary>
    /// Commands sent through PlaybackService before another engine replaces this one land here and
    /// change nothing.
    /// </summary>
    public void Play() { }
    public void Pause() { }
    public void Stop() { }
    public void Next() { }
    public void Previous() { }
    public void GoTo(IReadingUnit unit) { }
    public void GoTo(int index) { }
    public void NextChapter() { }
    public void PreviousChapter() { }
    public void NextDocument() { }
    public void PreviousDocument() { }
    public void Left() { }
    public void Down() { }
    public void Up() { }
    public void Right() { }
    public void SeekAudio(long position) { }
}
