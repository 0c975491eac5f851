/*
 * Holds integer option values for the main controller through an OptionsOwner base built over a
 * JSON setting registry, with two values for each toolbar: a band number and an index. The
 * attribute links the class to the CurrentValue member of MainControllerOption.
 */
using Cydevex.SourceGenerators.Options;
using Cydevex.Extensions.Options;

namespace Cydevex.JukeDoX.Main;

[RecordObservableMember(typeof(MainControllerOption), "CurrentValue")]
public sealed partial class MainControllerOptionOwner : OptionsOwner<MainControllerOption>
{
    /// <summary>
    /// The registry goes straight to the base constructor, which adds no logic here.
    /// </summary>
    public MainControllerOptionOwner (JsonSettingRegistry settingRegistry) : base (settingRegistry)
    {
    }
    
    /// <summary>
    /// Each toolbar has a Band and BandIndex pair; this is the play toolbar's Band.
    /// </summary>
    public partial int PlayToolBarBand { get; set; }
    
    public partial int PlayToolBandIndex { get; set; }
    
    public partial int AudioToolBarBand { get; set; }
    
    public partial int AudioToolBandIndex { get; set; }
    
    public partial int PositionToolBarBand { get; set; }
    
    public partial int PositionToolBandIndex { get; set; }
    
    public partial int TableMoveToolBarBand { get; set; }
    
    public partial int TableMoveToolBandIndex { get; set; }
    
    public partial int ChapterToolBarBand { get; set; }
    
    public partial int ChapterToolBandIndex { get; set; }
    
    public partial int FileToolBarBand { get; set; }
    
    public partial int FileToolBandIndex { get; set; }
    
    public partial int SettingToolBarBand { get; set; }
    
    public partial int SettingToolBandIndex { get; set; }
    
    public partial int LoopSettingToolBarBand { get; set; }
    
    public partial int LoopSettingToolBandIndex { get; set; }

    /// <summary>
    /// Table setting is the last pair, following the same Band and BandIndex naming.
    /// </summary>
    public partial int TableSettingToolBarBand { get; set; }
    
    public partial int TableSettingToolBandIndex { get; set; }
    
}
