/*
 * Describes one dictionary for the dialog: its name, its registered view, an ascending sort key
 * and whether it is a voice or translation dictionary.
 */
namespace Cydevex.JukeDoX.Dictionary;

/// <summary>
/// 辞書ダイアログに並ぶ辞書。プラグインが登録する。
/// </summary>
public interface IDictionaryDescriptor
{
    string Name { get; }

    /// <summary>辞書の画面が登録された名前</summary>
    string NavigateName { get; }

    /// <summary>並び順（昇順）</summary>
    int Priority { get; }

    DictionaryType DictionaryType { get; }
}
