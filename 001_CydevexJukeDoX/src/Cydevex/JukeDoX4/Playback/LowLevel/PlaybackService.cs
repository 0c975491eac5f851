/*
 * Keeps the current engine in one reactive property and mirrors its state in read-only properties
 * that re-subscribe whenever the engine is swapped, so views bind once and keep tracking. Commands
 * are forwarded to whichever engine is current at call time. Assigning Playback.Value switches
 * state and commands together.
 */
using System.Reactive.Linq;
using Reactive.Bindings;
using Cydevex.Voices.Playback;

namespace Cydevex.JukeDoX4.Playback.LowLevel;

/// <summary>
/// 現在の読み上げセッションのエンジンを保持し、その状態を公開して命令を渡す。
/// </summary>
public sealed class PlaybackService
{
    public PlaybackService()
    {
        // This assignment must come first, because each Follow call reads Playback.Value for its
        // initial value and an unset Playback would make those calls throw.
        Playback = new ReactivePropertySlim<IPlayback>(new IdlePlayback());
        // Follow maps each engine to one of its properties, and Switch drops the old engine's
        // property when a new engine arrives. For example, after Playback changes from engine A to
        // engine B, IsPlaying carries B's values and later changes on A no longer reach it.
        IsPlaying = Follow(p => p.IsPlaying);
        CanSeek = Follow(p => p.CanSeek);
        CanGoto = Follow(p => p.CanGoto);
        CanChapterMove = Follow(p => p.CanChapterMove);
        CanDocumentMove = Follow(p => p.CanDocumentMove);
        CanTableMove = Follow(p => p.CanTableMove);
        AudioLength = Follow(p => p.AudioLength);
        AudioPosition = Follow(p => p.AudioPosition);
        ReadingCount = Follow(p => p.ReadingCount);
        ReadingIndex = Follow(p => p.ReadingIndex);
        CurrentText = Follow(p => p.CurrentText);
        TotalText = Follow(p => p.TotalText);
    }

    /// <summary>現在のエンジン。プラグインが読み上げ開始時に差し替える。</summary>
    public ReactivePropertySlim<IPlayback> Playback { get; }

    public ReadOnlyReactivePropertySlim<bool> IsPlaying { get; }
    public ReadOnlyReactivePropertySlim<bool> CanSeek { get; }
    public ReadOnlyReactivePropertySlim<bool> CanGoto { get; }
    public ReadOnlyReactivePropertySlim<bool> CanChapterMove { get; }
    public ReadOnlyReactivePropertySlim<bool> CanDocumentMove { get; }
    public ReadOnlyReactivePropertySlim<bool> CanTableMove { get; }
    public ReadOnlyReactivePropertySlim<long> AudioLength { get; }
    public ReadOnlyReactivePropertySlim<long> AudioPosition { get; }
    public ReadOnlyReactivePropertySlim<int> ReadingCount { get; }
    public ReadOnlyReactivePropertySlim<int> ReadingIndex { get; }
    public ReadOnlyReactivePropertySlim<string> CurrentText { get; }
    public ReadOnlyReactivePropertySlim<string> TotalText { get; }

    /// <summary>
    /// Each command reads Playback.Value when it is called, so it reaches the engine current at
    /// that moment rather than one captured earlier.
    /// </summary>
    public void Play() => Playback.Value.Play();
    public void Pause() => Playback.Value.Pause();
    public void Stop() => Playback.Value.Stop();
    public void Next() => Playback.Value.Next();
    public void Previous() => Playback.Value.Previous();
    public void GoTo(IReadingUnit unit) => Playback.Value.GoTo(unit);
    public void NextChapter() => Playback.Value.NextChapter();
    public void PreviousChapter() => Playback.Value.PreviousChapter();
    public void NextDocument() => Playback.Value.NextDocument();
    public void PreviousDocument() => Playback.Value.PreviousDocument();
    public void Left() => Playback.Value.Left();
    public void Down() => Playback.Value.Down();
    public void Up() => Playback.Value.Up();
    public void Right() => Playback.Value.Right();

    /// <summary>現在のエンジンの状態に、エンジンが替わっても追従する。</summary>
    private ReadOnlyReactivePropertySlim<T> Follow<T>(Func<IPlayback, IReadOnlyReactiveProperty<T>> member) =>
        Playback.Select(p => (IObservable<T>)member(p)).Switch().ToReadOnlyReactivePropertySlim(member(Playback.Value).Value);
}
