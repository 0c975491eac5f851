namespace Cydevex.JukeDoX4.Playback.Setting;

/// <summary>
/// 再生（ループ）の設定
/// </summary>
public sealed record PlaybackOption
{
    /// <summary> 文脈ループするか </summary>
    public bool ContextualLoop { get; init; }

    /// <summary> 専門ループモードで再生するか </summary>
    public bool UseExpertLoopOption { get; init; }

    /// <summary> システム全体でループをするか </summary>
    public bool LoopInFileList { get; init; }

    /// <summary> 文書単位でループをするか </summary>
    public bool LoopInChapterList { get; init; }

    /// <summary> 本文単位でループをするか </summary>
    public bool LoopInReadings { get; init; }
}
