/*
 * Declares a playback engine as reactive state plus commands: observers subscribe to flags,
 * lengths, positions and texts, and callers drive the engine through play, move and seek methods.
 */
using Reactive.Bindings;
using Cydevex.Voices.Playback;

namespace Cydevex.JukeDoX4.Playback.LowLevel;

/// <summary>
/// 読み上げセッションの再生エンジン
/// </summary>
public interface IPlayback
{
    IReadOnlyReactiveProperty<bool> IsPlaying { get; }
    /// <summary>
    /// The Can flags report which move and seek commands the engine supports, and IdlePlayback
    /// reports false for each.
    /// </summary>
    IReadOnlyReactiveProperty<bool> CanSeek { get; }
    IReadOnlyReactiveProperty<bool> CanGoto { get; }
    IReadOnlyReactiveProperty<bool> CanChapterMove { get; }
    IReadOnlyReactiveProperty<bool> CanDocumentMove { get; }
    IReadOnlyReactiveProperty<bool> CanTableMove { get; }
    IReadOnlyReactiveProperty<long> AudioLength { get; }
    IReadOnlyReactiveProperty<long> AudioPosition { get; }
    IReadOnlyReactiveProperty<int> ReadingCount { get; }
    IReadOnlyReactiveProperty<int> ReadingIndex { get; }

    /// <summary>読み上げ中の行</summary>
    IReadOnlyReactiveProperty<int> ReadingPosition { get; }

    IReadOnlyReactiveProperty<string> CurrentText { get; }
    IReadOnlyReactiveProperty<string> TotalText { get; }

    void Play();
    void Pause();
    void Stop();
    void Next();
    void Previous();
    /// <summary>
    /// Moves to a given reading unit, while the int overload below moves to a line.
    /// </summary>
    void GoTo(IReadingUnit unit);

    /// <summary>指定した行へ移動</summary>
    void GoTo(int index);

    void NextChapter();
    void PreviousChapter();
    void NextDocument();
    void PreviousDocument();
    void Left();
    void Down();
    void Up();
    void Right();

    /// <summary>音声の再生位置を移動</summary>
    void SeekAudio(long position);
}
