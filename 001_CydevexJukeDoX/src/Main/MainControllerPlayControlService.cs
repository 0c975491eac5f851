/*
 * Exposes the playback engine to a view as reactive properties and commands, all wired once in the
 * constructor. Transport commands are enabled by CanControl, which mirrors IsPlaying, and each
 * movement group is also gated by its own capability flag. Loop options are two-way bound to
 * PlaybackOptionOwner. AudioPosition and ReadingIndex are writable copies: model changes reach
 * them through the UI dispatcher, and user changes go back to the engine through the double-valued
 * commands. One BusyNotifier per copy stops a model-driven write from being echoed back as a seek
 * or jump, and every subscription is registered in _d, the field the Disposable attribute names.
 */
using System;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.Input;
using Prism.Mvvm;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX4.Playback.LowLevel;
using Cydevex.JukeDoX4.Playback.Setting;
using System.Reactive.Disposables;
using Cydevex.Extensions;

namespace Cydevex.JukeDoX.Main
{
    [Cydevex.SourceGenerators.Disposable.Disposable("_d")]
    public sealed partial class MainControllerPlayControlService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainControllerPlayControlService(PlaybackService playbackService, PlaybackOptionOwner playbackSetting)
        {
            // Kept as properties because OnAudioPositionChanged and OnReadingIndexChanged later
            // call into PlaybackService.Playback after construction.
            PlaybackService = playbackService;
            PlaybackSetting = playbackSetting;

            // CanControl mirrors IsPlaying and starts as false. Pause, Stop, Next and Previous are
            // enabled by it, and Play by its inverse.
            this.CanControl = playbackService.IsPlaying.ToReadOnlyReactivePropertySlim(false)
                .AddTo(_d);

            // Starts as false, so seeking reads as unavailable until the service's CanSeek reports
            // true.
            this.CanSeek = playbackService.CanSeek.ToReadOnlyReactivePropertySlim(false)
                .AddTo(_d);

            // AudioLength, ReadingCount, CurrentText and TotalText are passed through from the
            // service as they are; unlike the derived properties, they are not added to _d.
            this.AudioLength = playbackService.AudioLength;

            // Seeded with the model's current value, but a distinct property, so writes to it from
            // the view never set the model's AudioPosition directly; the model pushes updates
            // through OnModelAudioPositionChanged.
            this.AudioPosition = new ReactivePropertySlim<long>(playbackService.AudioPosition.Value)
                .AddTo(_d);

            this.ReadingCount = playbackService.ReadingCount;

            // A separate copy, like AudioPosition. The user's choice reaches the engine only
            // through ReadingIndexChanged, and model updates arrive through OnModelReadingIndexChanged.
            this.ReadingIndex = new ReactivePropertySlim<int>(playbackService.ReadingIndex.Value)
                .AddTo(_d);

            this.CurrentText = playbackService.CurrentText;

            this.TotalText = playbackService.TotalText;

            // Synchronized both ways: setting Value writes ContextualLoop on the option owner, and
            // property-changed notifications from the owner update Value.
            this.ContextualLoop = playbackSetting.ToReactivePropertySlimAsSynchronized(x => x.ContextualLoop)
                .AddTo(_d);

            this.UseExpertLoopOption = playbackSetting.ToReactivePropertySlimAsSynchronized(x => x.UseExpertLoopOption)
                .AddTo(_d);

            // Public names differ from the option names: PlayListLoop binds LoopInFileList,
            // ChapterListLoop binds LoopInChapterList, TextLoop binds LoopInReadings.
            this.PlayListLoop = playbackSetting.ToReactivePropertySlimAsSynchronized(x => x.LoopInFileList)
                .AddTo(_d);

            this.ChapterListLoop = playbackSetting.ToReactivePropertySlimAsSynchronized(x => x.LoopInChapterList)
                .AddTo(_d);

            this.TextLoop = playbackSetting.ToReactivePropertySlimAsSynchronized(x => x.LoopInReadings)
                .AddTo(_d);

            // The argument true is only the initial CanExecute. CanControl is false at first, so
            // the inverted source makes Play enabled and the commands below disabled.
            this.Play = CanControl.Inverse().ToReactiveCommand(true)
                .WithSubscribe(playbackService.Play)
                .AddTo(_d);

            this.Pause = CanControl.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Pause)
                .AddTo(_d);

            // 停止できる暗黙の条件は再生中であること
            this.Stop = CanControl.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Stop)
                .AddTo(_d);

            this.Next = CanControl.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Next)
                .AddTo(_d);

            this.Previous = CanControl.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Previous)
                .AddTo(_d);

            // Enabled only while both sources are true; for example, IsPlaying true with CanGoto
            // false leaves GoTo disabled. It starts false before either source reports.
            var canMove = Cydevex.Extensions.Reactive.Observables.AllTrue(
                    playbackService.IsPlaying,
                    playbackService.CanGoto)
                .ToReadOnlyReactivePropertySlim(false).AddTo(_d);
            // The command parameter, an IReadingUnit, is handed straight to playbackService.GoTo.
            this.GoTo = canMove.ToReactiveCommand<Cydevex.Voices.Playback.IReadingUnit>(true)
                .WithSubscribe(playbackService.GoTo)
                .AddTo(_d);

            var canChapterMove = Cydevex.Extensions.Reactive.Observables.AllTrue(
                    playbackService.IsPlaying,
                    playbackService.CanChapterMove)
                .ToReadOnlyReactivePropertySlim(false).AddTo(_d);
            // NextChapter and PreviousChapter share one condition, so they are always enabled or
            // disabled together.
            this.NextChapter = canChapterMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.NextChapter)
                .AddTo(_d);

            this.PreviousChapter = canChapterMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.PreviousChapter)
                .AddTo(_d);

            var canDocumentMove = Cydevex.Extensions.Reactive.Observables.AllTrue(
                    playbackService.IsPlaying,
                    playbackService.CanDocumentMove)
                .ToReadOnlyReactivePropertySlim(false).AddTo(_d);
            // Shares canDocumentMove with PreviousDocument, gated on IsPlaying and
            // CanDocumentMove.
            this.NextDocument = canDocumentMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.NextDocument)
                .AddTo(_d);

            this.PreviousDocument = canDocumentMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.PreviousDocument)
                .AddTo(_d);

            var canTableMove = Cydevex.Extensions.Reactive.Observables.AllTrue(
                    playbackService.IsPlaying,
                    playbackService.CanTableMove)
                .ToReadOnlyReactivePropertySlim(false).AddTo(_d);
            // Left, Down, Up and Right all share canTableMove and change state together.
            this.Left = canTableMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Left)
                .AddTo(_d);

            this.Down = canTableMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Down)
                .AddTo(_d);

            this.Up = canTableMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Up)
                .AddTo(_d);

            this.Right = canTableMove.ToReactiveCommand(true)
                .WithSubscribe(playbackService.Right)
                .AddTo(_d);

            // Notifications are moved onto the UI dispatcher before they write the view-bound
            // copy, so OnModelAudioPositionChanged always runs there.
            playbackService.AudioPosition
                .ObserveOnUIDispatcher()
                .Subscribe(OnModelAudioPositionChanged)
                .AddTo(_d);

            // Same marshalling for the reading index, which feeds OnModelReadingIndexChanged.
            playbackService.ReadingIndex
                .ObserveOnUIDispatcher()
                .Subscribe(OnModelReadingIndexChanged)
                .AddTo(_d);

            // Slider values arrive as double. Convert.ToInt32 rounds half to even, so 2.5 gives 2
            // and 3.5 gives 4, and it throws OverflowException beyond the int range.
            this.ReadingIndexChanged = new ReactiveCommand<double>()
                .WithSubscribe(x => this.OnReadingIndexChanged(Convert.ToInt32(x)))
                .AddTo(_d);

            // Convert.ToInt64 rounds the same way before the seek, so 1000.5 gives 1000.
            this.AudioPositionChanged = new ReactiveCommand<double>()
                .WithSubscribe(x => this.OnAudioPositionChanged(Convert.ToInt64(x)))
                .AddTo(_d);

        }

        public PlaybackService PlaybackService { get; }
        public PlaybackOptionOwner PlaybackSetting { get; }


        public ReadOnlyReactivePropertySlim<bool> CanControl { get; }

        #region Play

        /// <summary>
        /// 再生開始
        /// </summary>
        public ReactiveCommand Play { get; }

        #endregion

        #region Pause

        /// <summary>
        /// 一時停止（ポーズ）
        /// </summary>
        public ReactiveCommand Pause { get; }

        #endregion

        #region Stop

        /// <summary>
        /// 停止
        /// </summary>
        public ReactiveCommand Stop { get; }

        #endregion

        #region Next

        /// <summary>
        /// 次のテキストへ移動
        /// </summary>
        public ReactiveCommand Next { get; }

        #endregion

        #region Previous

        /// <summary>
        /// 前のテキストへ移動
        /// </summary>
        public ReactiveCommand Previous { get; }

        #endregion

        #region GoTo

        /// <summary>
        /// 指定したテキストへ移動
        /// </summary>
        public ReactiveCommand<Cydevex.Voices.Playback.IReadingUnit> GoTo { get; }

        #endregion

        #region NextChapter

        /// <summary>
        /// 次の章へ移動
        /// </summary>
        public ReactiveCommand NextChapter { get; }

        #endregion

        #region PreviousChapter

        /// <summary>
        /// 前の章へ移動
        /// </summary>
        public ReactiveCommand PreviousChapter { get; }

        #endregion

        #region NextDocument

        /// <summary>
        /// 次の文書へ移動
        /// </summary>
        public ReactiveCommand NextDocument { get; }

        #endregion

        #region PreviousDocument

        /// <summary>
        /// 前の文書へ移動
        /// </summary>

        public ReactiveCommand PreviousDocument { get; }

        #endregion

        #region Left

        public ReactiveCommand Left { get; }

        #endregion

        #region Down

        public ReactiveCommand Down { get; }

        #endregion

        #region Up

        public ReactiveCommand Up { get; }

        #endregion

        #region Right

        public ReactiveCommand Right { get; }

        #endregion

        #region AudioLength

        /// <summary>
        /// Read-only passthrough of the service's length, in the same units that AudioPosition and
        /// SeekAudio use.
        /// </summary>
        public ReadOnlyReactivePropertySlim<long> AudioLength { get; }

        #endregion

        #region AudioPosition

        /// <summary>
        /// Written by OnModelAudioPositionChanged; the user's seek travels through
        /// AudioPositionChanged instead.
        /// </summary>
        public ReactivePropertySlim<long> AudioPosition { get; }

        #endregion

        #region AudioPositionChanged

        /// <summary>
        /// Executing this with a position seeks the engine unless a model-driven update is in
        /// progress.
        /// </summary>
        public ReactiveCommand<double> AudioPositionChanged { get; }

        #endregion

        #region CanSeek

        public ReadOnlyReactivePropertySlim<bool> CanSeek { get; }

        #endregion

        #region ReadingCount

        /// <summary>
        /// 文書に含まれる読み上げ行数
        /// </summary>
        public ReadOnlyReactivePropertySlim<int> ReadingCount { get; }

        #endregion

        #region ReadingIndex

        /// <summary>
        /// The view-side copy of the reading index, updated only from the model through
        /// OnModelReadingIndexChanged.
        /// </summary>
        public ReactivePropertySlim<int> ReadingIndex { get; }

        #endregion

        #region ReadingIndexChanged

        /// <summary>
        /// Executing this jumps the engine to the rounded index, but only if it differs from the
        /// current reading position.
        /// </summary>
        public ReactiveCommand<double> ReadingIndexChanged { get; }

        #endregion

        #region ContextualLoop

        /// <summary> 文脈ループするか </summary>
        public ReactivePropertySlim<bool> ContextualLoop { get; }

        #endregion

        #region UseExpertLoopOption

        /// <summary> 専門ループモードで再生するか </summary>
        public ReactivePropertySlim<bool> UseExpertLoopOption { get; }

        #endregion

        #region LoopInFileList

        /// <summary> システム全体でループをするか </summary>
        public ReactivePropertySlim<bool> PlayListLoop { get; }

        #endregion

        #region LoopInChapterList

        /// <summary> 文書単位でループをするか </summary>
        public ReactivePropertySlim<bool> ChapterListLoop { get; }

        #endregion

        #region LoopInReadings

        /// <summary> 本文単位でループをするか </summary>
        public ReactivePropertySlim<bool> TextLoop { get; }

        #endregion

        #region CurrentText

        /// <summary> 現在の文字位置 </summary>
        public ReadOnlyReactivePropertySlim<string> CurrentText { get; }

        #endregion

        #region TotalText

        /// <summary> 文字数 </summary>
        public ReadOnlyReactivePropertySlim<string> TotalText { get; }

        #endregion

        /// <summary>
        /// IsBusy is true only inside the using block of the matching model-update method. That is
        /// how echoes from the view are told apart from real user input.
        /// </summary>
        private Reactive.Bindings.Notifiers.BusyNotifier AudioPositionUpdating { get; } = new();
        private Reactive.Bindings.Notifiers.BusyNotifier ReadingIndexUpdating { get; } = new();

        /// <summary>
        /// Modelから再生位置が変更された通知
        /// </summary>
        private void OnModelAudioPositionChanged(long obj)
        {
            // Drops a model update that arrives while the previous one is still being written, so
            // nested notifications cannot loop.
            if (this.AudioPositionUpdating.IsBusy)
            {
                return;
            }

            // While busy, any AudioPositionChanged raised synchronously by this write finds IsBusy
            // set and does not seek back to the same point. The flag clears when the using block
            // ends.
            using (this.AudioPositionUpdating.ProcessStart())
            {
                this.AudioPosition.Value = obj;
            }
        }

        /// <summary>
        /// Modelから読み上げ位置が変更された通知
        /// </summary>
        private void OnModelReadingIndexChanged(int obj)
        {
            // Same re-entrancy guard as OnModelAudioPositionChanged, applied to the reading index.
            if (this.ReadingIndexUpdating.IsBusy)
            {
                return;
            }
            // Marks busy so that an OnReadingIndexChanged triggered by this assignment returns
            // without calling GoTo.
            using (this.ReadingIndexUpdating.ProcessStart())
            {
                this.ReadingIndex.Value = obj;
            }
        }

        /// <summary>
        /// 利用者によるスライダー操作
        /// </summary>
        private void OnAudioPositionChanged(long pos)
        {
            // A slider change caused by a model update is ignored here; only changes outside that
            // window seek.
            if (this.AudioPositionUpdating.IsBusy)
            {
                return;
            }
            // Seeks through the current Playback object. No range check against AudioLength is
            // done here.
            this.PlaybackService.Playback.Value.SeekAudio(pos);
        }

        private void OnReadingIndexChanged(int pos)
        {
            // Ignores reading-index changes caused by a model update in progress.
            if (this.ReadingIndexUpdating.IsBusy)
            {
                return;
            }

            // Compares against the engine's ReadingPosition rather than the local copy. For
            // example, at position 5 a slider value of 5.4 rounds to 5 and does nothing, while 5.6
            // rounds to 6 and calls GoTo(6).
            if (this.PlaybackService.Playback.Value.ReadingPosition.Value != pos)
            {
                this.PlaybackService.Playback.Value.GoTo(pos);
            }
        }
    }
}
