/*
 * An immutable record of toolbar band and in-band index positions for the main controller. The
 * defaults put the play, audio, position, table-move, chapter and file toolbars in band 0 at
 * indexes 0 to 5. They put the setting, loop-setting and table-setting toolbars in band 1 at
 * indexes 0 to 2.
 */
using Prism.Mvvm;

namespace Cydevex.JukeDoX.Main
{
    public sealed record MainControllerOption
    {
        public MainControllerOption()
        {
            // Object initializers run after this constructor, so init values still replace these
            // defaults.
            FileToolBandIndex = 5;
            SettingToolBarBand = 1;
            LoopSettingToolBarBand = 1;
            LoopSettingToolBandIndex = 1;
            TableSettingToolBarBand = 1;
            TableSettingToolBandIndex = 2;
        }

        public int PlayToolBarBand { get; init; }
        public int PlayToolBandIndex { get; init; }
        public int AudioToolBarBand { get; init; }
        public int AudioToolBandIndex { get; init; } = 1;
        public int PositionToolBarBand { get; init; }
        public int PositionToolBandIndex { get; init; } = 2;
        public int TableMoveToolBarBand { get; init; }
        public int TableMoveToolBandIndex { get; init; } = 3;
        public int ChapterToolBarBand { get; init; }
        public int ChapterToolBandIndex { get; init; } = 4;
        public int FileToolBarBand { get; init; }
        public int FileToolBandIndex { get; init; }
        public int SettingToolBarBand { get; init; } 
        public int SettingToolBandIndex { get; init; }
        public int LoopSettingToolBarBand { get; init; }
        public int LoopSettingToolBandIndex { get; init; }
        public int TableSettingToolBarBand { get; init; }
        public int TableSettingToolBandIndex { get; init; }
    }
}
