/*
 * Opens the dictionary dialog by dictionary type, by a word segment with a reading hint, or for
 * one given dictionary.
 */
using Microsoft.Extensions.Primitives;

namespace Cydevex.JukeDoX.Dictionary;

/// <summary>
/// 辞書ダイアログを開く
/// </summary>
public interface IDictionaryService
{
    void ShowDictionary(DictionaryType dictionaryType);

    void ShowDictionary(StringSegment? parameter, string? readingHint);

    void ShowDictionary(string? parameter, string? readingHint, IDictionaryDescriptor descriptor);
}
