/*
 * Exposes recording commands and visibility flags for the main controller, adapting an optional
 * IRecordService from the container. The constructor picks one of two wirings. When no
 * IRecordService is registered, every flag is a constant false and every command is built from
 * that same false source, so none can ever execute. Otherwise the flags track the text and table
 * document contexts and the selected chapter, and each command wraps the matching member of the
 * resolved service. The subscriptions and commands created here are all added to _d.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Prism.Ioc;
using Prism.Mvvm;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.Documents.Editor;
using Cydevex.Extensions.Reactive;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Recording;
using Cydevex.SourceGenerators.Disposable;

namespace Cydevex.JukeDoX.Main;

[Disposable("_d")]
public sealed partial class MainControllerRecordService
{
    public MainControllerRecordService(DocumentSelector documentSelector, 
        ITextDocumentContext textDocumentContext, ITableDocumentContext tableDocumentContext, 
        IContainerProvider container)
    {
        //RecordService存在チェック
        if (!container.IsRegistered<IRecordService>())
        {
            Show = AlwaysFalseReactiveProperty.Instance;
            ShowTextChapter = AlwaysFalseReactiveProperty.Instance;
            ShowText = AlwaysFalseReactiveProperty.Instance;
            ShowTableChapter = AlwaysFalseReactiveProperty.Instance;
            ShowTable = AlwaysFalseReactiveProperty.Instance;
            // A ReactiveCommand built from a bool source takes its CanExecute from that source, so
            // these commands stay disabled for the life of this object.
            RecordSelectedFile = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordTextChapter = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordCheckedTextChapters = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordEditingText = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordTextAfterCaret = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordSelectedText = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordSelectedTableChapter = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordCheckedTableChapter = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordEditingTable = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordFromCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            RecordSelectedCell = AlwaysFalseReactiveProperty.Instance.ToReactiveCommand().AddTo(_d);
            return;
        }

        // Recording is offered whenever a service exists; the finer flags below decide which
        // entries apply.
        Show = AlwaysTrueReactiveProperty.Instance;
        // True while at least one text chapter exists, e.g. Count 0 gives false and Count 3 gives
        // true; the false seed covers the time before the first Count value arrives.
        ShowTextChapter = textDocumentContext.TextChapters.ObserveProperty(x => x.Count)
            .Select(x => x > 0).ToReadOnlyReactivePropertySlim(false).AddTo(_d);
        // Type test on the selected chapter: a null selection yields false, and so does a table
        // chapter.
        ShowText = documentSelector.SelectedChapter.Select(x => x is Documents.DataModel.Chapter.TextChapter).ToReadOnlyReactivePropertySlim(false).AddTo(_d);
        ShowTableChapter = tableDocumentContext.TableChapters.ObserveProperty(x => x.Count)
            .Select(x => x > 0).ToReadOnlyReactivePropertySlim(false).AddTo(_d);
        // Same type test as ShowText, applied to table chapters.
        ShowTable = documentSelector.SelectedChapter.Select(x => x is Documents.DataModel.Chapter.TableChapter)
            .ToReadOnlyReactivePropertySlim(false).AddTo(_d);

        // Resolved only after the registration check above has passed.
        var service = container.Resolve<IRecordService>();

        // Each command is built from the service member with the same name, and the callback adds
        // the disposable it is handed to _d as well.
        RecordSelectedFile = service.RecordSelectedFile.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordTextChapter = service.RecordTextChapter.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordCheckedTextChapters = service.RecordCheckedTextChapters.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordEditingText = service.RecordEditingText.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordTextAfterCaret = service.RecordTextAfterCaret.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordSelectedText = service.RecordSelectedText.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordSelectedTableChapter = service.RecordSelectedTableChapter.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordCheckedTableChapter = service.RecordCheckedTableChapter.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordEditingTable = service.RecordEditingTable.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordCell = service.RecordCell.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordFromCell = service.RecordFromCell.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
        RecordSelectedCell = service.RecordSelectedCell.ToReactiveCommand(d => d.AddTo(_d)).AddTo(_d);
    }

    /// <summary>
    /// Holds one of two constant instances, chosen by whether the service was registered.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> Show { get; }

    public IReadOnlyReactiveProperty<bool> ShowTextChapter { get; }
    public IReadOnlyReactiveProperty<bool> ShowText { get; }

    public IReadOnlyReactiveProperty<bool> ShowTableChapter { get; }
    public IReadOnlyReactiveProperty<bool> ShowTable { get; }

    public ReactiveCommand RecordSelectedFile { get; }

    public ReactiveCommand RecordTextChapter { get; }
    public ReactiveCommand RecordCheckedTextChapters { get; }

    public ReactiveCommand RecordEditingText { get; }

    public ReactiveCommand RecordTextAfterCaret { get; }

    public ReactiveCommand RecordSelectedText { get; }

    public ReactiveCommand RecordSelectedTableChapter { get; }
    public ReactiveCommand RecordCheckedTableChapter { get; }

    public ReactiveCommand RecordEditingTable { get; }

    public ReactiveCommand RecordCell { get; }

    public ReactiveCommand RecordFromCell { get; }

    public ReactiveCommand RecordSelectedCell { get; }
}
