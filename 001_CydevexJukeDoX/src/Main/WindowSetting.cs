using System.Text.Json.Serialization;
using System.Windows;
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Options;
using Cydevex.Extensions.WPF.JsonConverters;
using Cydevex.SourceGenerators.Options;

namespace Cydevex.JukeDoX.Main;

/// <summary>
///     ウィンドウの位置およびサイズなどを保持するためのレコード。
/// </summary>
public sealed partial record WindowSetting
{
    /// <summary>
    ///     Jsonファイルのプロパティ名。作成時に内部で使用される。
    /// </summary>
    public const string PropertyName = nameof(WindowSetting);

    /// <summary>
    ///     ウィンドウの横幅を取得、設定する。
    /// </summary>
    public double Width { get; init; } = 1280;

    /// <summary>
    ///     ウィンドウの高さを取得、設定する。
    /// </summary>
    public double Height { get; init; } = 720;

    /// <summary>
    ///     ウィンドウの左端の位置を取得、設定する。
    /// </summary>
    public double Left { get; init; } = 80;

    /// <summary>
    ///     ウィンドウの上端の位置を取得、設定する。
    /// </summary>
    public double Top { get; init; } = 60;

    /// <summary>
    ///     ウィンドウの状態を取得、設定する。
    /// </summary>
    public WindowState WindowState { get; init; } = WindowState.Normal;

    /// <summary>
    ///     左のウィンドウを表示するかどうかを取得、設定する。
    /// </summary>
    public bool ShowLeft { get; init; } = true;

    /// <summary>
    ///     右のウィンドウを表示するかどうかを取得、設定する。
    /// </summary>
    public bool ShowRight { get; init; } = true;

    /// <summary>
    ///     下のウィンドウを表示するかどうかを取得、設定する。
    /// </summary>
    public bool ShowCenterBottom { get; init; } = true;

    /// <summary>
    ///     左のウィンドウの横幅を取得、設定する。
    /// </summary>
    [JsonConverter(typeof(GridLengthJsonConverter))]
    public GridLength LeftWidth { get; init; } = new(200);

    /// <summary>
    ///     右のウィンドウの横幅を取得、設定する。
    /// </summary>
    [JsonConverter(typeof(GridLengthJsonConverter))]
    public GridLength RightWidth { get; init; } = new(200);

    /// <summary>
    ///     下のウィンドウの高さを取得、設定する。
    /// </summary>
    [JsonConverter(typeof(GridLengthJsonConverter))]
    public GridLength CenterBottomHeight { get; init; } = new(200);

    /// <summary>
    ///     マニュアルファイルのパスを取得、設定する。
    /// </summary>
    public SpecialPath Manual { get; init; } = new(SpecialDirectory.ApplicationRoot, @"JukeDoX4.pdf");
}
