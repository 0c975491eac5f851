/*
 * Shared dialog state in which each value is observable: the word and reading start empty, and
 * both data providers start null.
 */
using Reactive.Bindings;

namespace Cydevex.JukeDoX.Dictionary;

/// <summary>
/// 辞書ダイアログが編集する語と、開いている辞書のデータ
/// </summary>
public sealed class DictionaryEditorContext
{
    public ReactivePropertySlim<string> Word { get; } = new("");
    public ReactivePropertySlim<string> Reading { get; } = new("");
    public ReactivePropertySlim<object?> VoiceDictionaryDataProvider { get; } = new();
    public ReactivePropertySlim<object?> TranslationDictionaryDataProvider { get; } = new();
}
