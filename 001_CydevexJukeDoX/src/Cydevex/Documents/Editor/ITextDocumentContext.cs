/*
 * Holds the text chapters under edit in an observable collection that starts empty and is never
 * replaced.
 */
using System.Collections.ObjectModel;
using Cydevex.Documents.DataModel.Chapter;

namespace Cydevex.Documents.Editor;

/// <summary>
/// 編集中のテキストの章
/// </summary>
public interface ITextDocumentContext
{
    ObservableCollection<TextChapter> TextChapters { get; }
}

public sealed class TextDocumentContext : ITextDocumentContext
{
    public ObservableCollection<TextChapter> TextChapters { get; } = [];
}
