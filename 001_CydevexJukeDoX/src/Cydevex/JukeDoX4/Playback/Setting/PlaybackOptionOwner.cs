/*
 * Exposes each PlaybackOption field as a property that the RecordObservableMember generator
 * implements: setting a new value replaces CurrentValue with a copy and raises change
 * notifications, and setting an equal value does nothing.
 */
using Cydevex.SourceGenerators.Options;
using Cydevex.Extensions.Options;

namespace Cydevex.JukeDoX4.Playback.Setting;

/// <summary>
/// 再生設定のオーナー。各プロパティは生成されCurrentValueの同名メンバーを読み書きする。
/// </summary>
[RecordObservableMember(typeof(PlaybackOption), "CurrentValue")]
public sealed partial class PlaybackOptionOwner(JsonSettingRegistry settingRegistry) : OptionsOwner<PlaybackOption>(settingRegistry)
{
    public partial bool ContextualLoop { get; set; }

    public partial bool UseExpertLoopOption { get; set; }

    public partial bool LoopInFileList { get; set; }

    public partial bool LoopInChapterList { get; set; }

    public partial bool LoopInReadings { get; set; }
}
