using System.Text.Json;
using Cydevex.Extensions.Options;
using Cydevex.Extensions.WPF.JsonConverters;
using Cydevex.SourceGenerators.Options;

namespace Cydevex.JukeDoX.Main;

/// <summary>
///     <see cref="WindowSetting"/>を保持するクラス。
/// </summary>
[RecordObservableMember(typeof(WindowSetting), "CurrentValue", "Internal", false)]
public sealed partial class WindowSettingOwner : OptionsOwner<WindowSetting>
{
    /// <summary>
    ///     インスタンスを初期化する。
    /// </summary>
    /// <param name="settingRegistry">JsonSettingRegistryのインスタンス。</param>
    public WindowSettingOwner(JsonSettingRegistry settingRegistry) : base(settingRegistry)
    {
    }
}
