/*
 * Builds the show flags and play commands that the main controller's play menu binds to. The
 * constructor picks one of two fixed setups, based on whether the container has an IPlayService
 * registration. With a registration, each flag follows the document state (chapter counts, or the
 * type of the selected chapter), and each command is built from the matching member of the
 * resolved play service. Without one, every flag is a shared constant false and every command is
 * built from that constant. Every subscription and command created here is added to _d, the
 * collection named in the Disposable attribute, so disposing the instance releases them all
 * together.
 */
using Prism.Ioc;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

using Cydevex.Documents;
using Cydevex.Documents.DataModel.Chapter;
using Cydevex.Documents.Editor;
using Cydevex.Extensions;
using Cydevex.Extensions.Reactive;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.SourceGenerators.Disposable;

using System.Reactive.Linq;

namespace Cydevex.JukeDoX.Main;

/// <summary>
/// メインコントローラー
/// 
/// プレイサービス。
/// </summary>
[Disposable("_d")]
public sealed partial class MainControllerPlayService
{
    //--------------------------------------------------
    //  コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="documentSelector"></param>
    /// <param name="textDocumentContext"></param>
    /// <param name="tableDocumentContext"></param>
    /// <param name="container"></param>
    public MainControllerPlayService(
        DocumentSelector documentSelector,
        ITextDocumentContext textDocumentContext,
        ITableDocumentContext tableDocumentContext,
        IContainerProvider container)
    {
        // The registration check runs before Resolve, so a container without a play service is
        // never asked to resolve one. The branch is chosen once, and a registration added after
        // construction does not change it.
        if (container.IsRegistered<IPlayService>())
        {
            // The shared singleton is assigned as it is and is not added to _d, because this
            // instance does not create or own it.
            Show = AlwaysTrueReactiveProperty.Instance;
            // ObserveProperty on Count turns the size of the text chapter list into a flag. For
            // example, a count going from 0 to 2 makes the flag true, and falling back to 0 makes
            // it false again.
            ShowTextChapter = textDocumentContext.TextChapters
                .ObserveProperty(x => x.Count)
                .Select(x => x > 0)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(_d);
            // True only while the selected chapter is a TextChapter. A null selection, or a
            // selection of any other type, gives false.
            ShowText = documentSelector.SelectedChapter
                .Select(x => x is TextChapter)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(_d);
            // Applies the same count-to-flag rule as ShowTextChapter to the table chapter list, so
            // 0 tables gives false and 1 or more gives true.
            ShowTableChapter = tableDocumentContext.TableChapters
                .ObserveProperty(x => x.Count)
                .Select(x => x > 0)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(_d);
            // Mirrors ShowText for TableChapter. A null selection here also gives false.
            ShowTable = documentSelector.SelectedChapter
                .Select(x => x is TableChapter)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(_d);

            // Resolved only inside this branch, after IsRegistered has confirmed the service
            // exists.
            var playService = container.Resolve<IPlayService>();

            // The command is built from the service member of the same name. The callback adds to
            // _d the disposable it is handed, and the finished command is added to _d as well, so
            // both are released with this instance. The lines that follow repeat this pattern, one
            // per command.
            PlayAuto = playService.PlayAuto.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayLatestHistory = playService.PlayLatestHistory.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayFile = playService.PlayFile.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayFilesFrom = playService.PlayFilesFrom.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayCheckedFiles = playService.PlayCheckedFiles.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayChapters = playService.PlayChapters.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayCheckedChapters = playService.PlayCheckedChapters.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayEditingText = playService.PlayEditingText.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayAfterCaret = playService.PlayAfterCaret.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlaySelected = playService.PlaySelected.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlaySelectedLoop = playService.PlaySelectedLoop.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayTables = playService.PlayTables.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayCheckedTables = playService.PlayCheckedTables.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayEditingTable = playService.PlayEditingTable.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayCell = playService.PlayCell.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            PlayFromCell = playService.PlayFromCell.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
            // A command added to this branch also needs a counterpart in the else branch. Without
            // one, the get-only property is left null whenever no play service is registered.
            PlaySelectedCell = playService.PlaySelectedCell.ToReactiveCommand(disposable => disposable.AddTo(_d)).AddTo(_d);
        }
        else
        {
            // Without a play service, the whole menu is hidden through the same shared false
            // constant that the detail flags below also use.
            Show = AlwaysFalseReactiveProperty.Instance;

            // These four flags are pinned to false instead of observing the document contexts, so
            // this branch makes no subscriptions to the selector or to either context.
            ShowTextChapter = AlwaysFalseReactiveProperty.Instance;
            ShowText = AlwaysFalseReactiveProperty.Instance;
            ShowTableChapter = AlwaysFalseReactiveProperty.Instance;
            ShowTable = AlwaysFalseReactiveProperty.Instance;

            // A command built from a source that is always false can never execute. This keeps
            // every command property non-null and bindable in both branches. Each command is a new
            // instance, so unlike the shared constant it is still added to _d.
            PlayAuto = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayLatestHistory = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayFile = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayFilesFrom = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayCheckedFiles = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayChapters = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayCheckedChapters = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayEditingText = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayAfterCaret = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlaySelected = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlaySelectedLoop = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayTables = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayCheckedTables = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayEditingTable = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            PlayFromCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            // This list matches the registered branch one for one. Keeping the two lists aligned
            // ensures no command property is left unassigned in either branch.
            PlaySelectedCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
        }
    }

    //--------------------------------------------------
    //  MainControllerPlayService のインスタンスのプロパティ

    /// <summary>
    /// 表示可能かどうか。
    /// </summary>
    public IReadOnlyReactiveProperty<bool> Show { get; }

    /// <summary>
    /// テキストの章を再生可能かどうか。
    /// </summary>
    public IReadOnlyReactiveProperty<bool> ShowTextChapter { get; }

    /// <summary>
    /// テキストを再生可能かどうか。
    /// </summary>
    public IReadOnlyReactiveProperty<bool> ShowText { get; }

    /// <summary>
    /// テーブルの章を再生可能かどうか。
    /// </summary>
    public IReadOnlyReactiveProperty<bool> ShowTableChapter { get; }

    /// <summary>
    /// テーブルを再生可能かどうか。
    /// </summary>
    public IReadOnlyReactiveProperty<bool> ShowTable { get; }

    //--------------------------------------------------
    //  コマンド

    /// <summary>
    /// 自動再生。
    /// </summary>
    public ReactiveCommand PlayAuto { get; }

    /// <summary>
    /// 最終履歴を再生する。
    /// </summary>
    public ReactiveCommand PlayLatestHistory { get; }

    /// <summary>
    /// ファイルを再生する。
    /// </summary>
    public ReactiveCommand PlayFile { get; }

    /// <summary>
    /// 選択したファイルから連続して再生する。
    /// </summary>
    public ReactiveCommand PlayFilesFrom { get; }

    /// <summary>
    /// チェックしたファイルを再生する。
    /// </summary>
    public ReactiveCommand PlayCheckedFiles { get; }

    /// <summary>
    /// テキスト チャプターを再生する。
    /// </summary>
    public ReactiveCommand PlayChapters { get; }

    /// <summary>
    /// チェックした テキスト チャプターを再生する。
    /// </summary>
    public ReactiveCommand PlayCheckedChapters { get; }

    /// <summary>
    /// 編集中のテキストを再生する。
    /// </summary>
    public ReactiveCommand PlayEditingText { get; }

    /// <summary>
    /// 編集中のキャレット位置から後を再生する。
    /// </summary>
    public ReactiveCommand PlayAfterCaret { get; }

    /// <summary>
    /// 編集中のキャレット位置以外の選択されたテキストを再生する。
    /// </summary>
    public ReactiveCommand PlaySelected { get; }

    /// <summary>
    /// 編集中のキャレット位置以外の選択されたテキストをループ再生する。
    /// </summary>
    public ReactiveCommand PlaySelectedLoop { get; }

    /// <summary>
    /// テーブル チャプターを再生する。
    /// </summary>
    public ReactiveCommand PlayTables { get; }

    /// <summary>
    /// チェックしたテーブル チャプターを再生する。
    /// </summary>
    public ReactiveCommand PlayCheckedTables { get; }

    /// <summary>
    /// 編集中のテーブル行を再生する。
    /// </summary>
    public ReactiveCommand PlayEditingTable { get; }

    /// <summary>
    /// 編集中のセルを再生する。
    /// </summary>
    public ReactiveCommand PlayCell { get; }

    /// <summary>
    /// 編集中のセル位置から後を再生する。
    /// </summary>
    public ReactiveCommand PlayFromCell { get; }

    /// <summary>
    /// 編集中のセル位置以外の選択済みセルを再生する。
    /// </summary>
    public ReactiveCommand PlaySelectedCell { get; }
}
