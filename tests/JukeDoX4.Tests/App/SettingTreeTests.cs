/*
 * Checks which page a group node in the settings tree opens when it is selected.
 */
using Cydevex.Extensions.Reactive;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Settings;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class SettingTreeTests
{
    [Fact]
    public void GroupNodeNavigatesToFirstShownChild()
    {
        var regions = new RecordingRegionManager();
        var hidden = new SettingViewDescriptor
            { Name = "hidden", NavigateTarget = "hidden", Availability = new SettingViewAvailability(AlwaysFalseReactiveProperty.Instance) };
        var page = new SettingViewDescriptor { Name = "page", NavigateTarget = "page" };
        var section = new SettingViewDescriptor { Name = "section" };
        // hidden is never available, section has no target and holds page, and later comes after
        // both. So the first shown child with a target is page, reached by descending into
        // section.
        var group = new TreeViewItemViewModel("全般", null, regions,
        [
            new TreeViewItemViewModel(hidden, regions),
            new TreeViewItemViewModel(section, regions, [new TreeViewItemViewModel(page, regions)]),
            new TreeViewItemViewModel(new SettingViewDescriptor { Name = "later", NavigateTarget = "later" }, regions),
        ]);

        group.Selected.Value = true;

        // Only one request is made, in SettingRegion.
        Assert.Equal(new[] { ("SettingRegion", "page") }, regions.Requests);
    }
}
