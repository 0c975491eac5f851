/*
 * Describes a settings page as an immutable record: its name, group, order, optional child pages,
 * fast-setting visibility, and an availability whose reactive flag says whether the page can be
 * shown.
 */
using Reactive.Bindings;
using Cydevex.Extensions.Reactive;

namespace Cydevex.JukeDoX;

/// <summary>
/// 設定ページ。プラグインが登録する。
/// </summary>
public sealed record SettingViewDescriptor
{
    public string Name { get; init; } = "";

    /// <summary>ページが登録された名前。ないものは子ページの見出し。</summary>
    public string? NavigateTarget { get; init; }

    public SettingViewGroup ViewGroup { get; init; }

    public int Order { get; init; }

    public IReadOnlyList<SettingViewDescriptor>? SubItems { get; init; }

    /// <summary>クイック設定にも表示するか</summary>
    public bool ShowInFastSetting { get; init; }

    /// <summary>
    /// Defaults to the shared Always instance, which is built on AlwaysTrueReactiveProperty, so a
    /// page that sets no availability stays available.
    /// </summary>
    public SettingViewAvailability Availability { get; init; } = SettingViewAvailability.Always;
}

/// <summary>
/// 設定ページを表示できるか
/// </summary>
public sealed class SettingViewAvailability(IReadOnlyReactiveProperty<bool> available)
{
    public static SettingViewAvailability Always { get; } = new(AlwaysTrueReactiveProperty.Instance);

    public IReadOnlyReactiveProperty<bool> Available { get; } = available;
}
