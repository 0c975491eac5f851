/*
 * Holds the table chapters under edit in an observable collection, so bound views hear each add,
 * remove or replace.
 */
using System.Collections.ObjectModel;
using Cydevex.Documents.DataModel.Chapter;

namespace Cydevex.Documents.Editor;

/// <summary>
/// 編集中のテーブルの章
/// </summary>
public interface ITableDocumentContext
{
    ObservableCollection<TableChapter> TableChapters { get; }
}

public sealed class TableDocumentContext : ITableDocumentContext
{
    public ObservableCollection<TableChapter> TableChapters { get; } = [];
}
