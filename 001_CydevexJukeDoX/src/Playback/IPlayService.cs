/*
 * Declares the play menu's commands as ICommand properties, so the menu binds to an interface and
 * each implementation decides when a command can run and what it plays.
 */
using System.Windows.Input;

namespace Cydevex.JukeDoX.Playback;

/// <summary>
/// 再生メニューの命令。プラグインが提供する。
/// </summary>
public interface IPlayService
{
    ICommand PlayAuto { get; }
    ICommand PlayLatestHistory { get; }
    ICommand PlayFile { get; }
    ICommand PlayFilesFrom { get; }
    ICommand PlayCheckedFiles { get; }
    ICommand PlayChapters { get; }
    ICommand PlayCheckedChapters { get; }
    ICommand PlayEditingText { get; }
    ICommand PlayAfterCaret { get; }
    ICommand PlaySelected { get; }
    ICommand PlaySelectedLoop { get; }
    ICommand PlayTables { get; }
    ICommand PlayCheckedTables { get; }
    ICommand PlayEditingTable { get; }
    ICommand PlayCell { get; }
    ICommand PlayFromCell { get; }
    ICommand PlaySelectedCell { get; }
}
