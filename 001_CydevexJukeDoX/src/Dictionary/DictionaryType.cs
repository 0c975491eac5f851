namespace Cydevex.JukeDoX.Dictionary;

/// <summary>
/// 辞書の種類
/// </summary>
public enum DictionaryType
{
    Voice,
    Translation,
}
