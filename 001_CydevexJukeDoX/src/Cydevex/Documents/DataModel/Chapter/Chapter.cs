namespace Cydevex.Documents.DataModel.Chapter;

/// <summary>
/// 文書の章
/// </summary>
public abstract class Chapter;

/// <summary>
/// テキストの章
/// </summary>
public sealed class TextChapter : Chapter;

/// <summary>
/// テーブルの章
/// </summary>
public sealed class TableChapter : Chapter;
