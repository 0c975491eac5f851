/*
 * Holds the selected text or table chapter as an observable value that starts null.
 */
using Reactive.Bindings;
using Cydevex.Documents.DataModel.Chapter;

namespace Cydevex.JukeDoX.FileList;

/// <summary>
/// 選択中の章
/// </summary>
public sealed class DocumentSelector
{
    public ReactivePropertySlim<Chapter?> SelectedChapter { get; } = new();
}
