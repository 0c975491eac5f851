/*
 * Declares the recording menu's commands as ICommand properties; menu items bind to them, and each
 * implementation decides when a command can run.
 */
using System.Windows.Input;

namespace Cydevex.JukeDoX.Recording;

/// <summary>
/// 録音メニューの命令。プラグインが提供する。
/// </summary>
public interface IRecordService
{
    ICommand RecordSelectedFile { get; }
    ICommand RecordTextChapter { get; }
    ICommand RecordCheckedTextChapters { get; }
    ICommand RecordEditingText { get; }
    ICommand RecordTextAfterCaret { get; }
    ICommand RecordSelectedText { get; }
    ICommand RecordSelectedTableChapter { get; }
    ICommand RecordCheckedTableChapter { get; }
    ICommand RecordEditingTable { get; }
    ICommand RecordCell { get; }
    ICommand RecordFromCell { get; }
    ICommand RecordSelectedCell { get; }
}
