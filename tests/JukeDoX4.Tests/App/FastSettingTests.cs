/*
 * Checks which setting entries FastSettingNavigationService offers and in what order.
 */
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Main;
using Prism.Ioc;
using Prism.Regions;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class FastSettingTests
{
    /// <summary>
    /// Each entry navigates to its own name and is marked for the fast list unless fast is false.
    /// </summary>
    private static SettingViewDescriptor Entry(string name, SettingViewGroup group, int order, bool fast = true,
        params SettingViewDescriptor[] subItems) =>
        new() { Name = name, NavigateTarget = name, ViewGroup = group, Order = order, ShowInFastSetting = fast, SubItems = subItems };

    [Fact]
    public void KeepsMarkedTargetsByGroupThenOrderDepthFirst()
    {
        var container = AppContainer.Create();
        container.RegisterInstance<IRegionManager>(new RecordingRegionManager());
        container.RegisterInstance(Entry("auth", SettingViewGroup.ユーザー認証, 0));
        container.RegisterInstance(Entry("b", SettingViewGroup.全般, 2, true,
            Entry("b1", SettingViewGroup.全般, 1),
            Entry("b2", SettingViewGroup.全般, 2),
            Entry("unmarked", SettingViewGroup.全般, 0, false),
            new() { Name = "noTarget", ShowInFastSetting = true }));
        container.RegisterInstance(Entry("c", SettingViewGroup.全般, 1, false, Entry("c1", SettingViewGroup.全般, 0)));

        var service = container.Resolve<FastSettingNavigationService>();

        // c (order 1) comes before b (order 2). Unmarked c still yields its marked child c1. b
        // sits between b1 (order 1) and b2 (order 2). unmarked and noTarget are left out, and the
        // ユーザー認証 entry comes last.
        Assert.Equal(new[] { "c1", "b1", "b", "b2", "auth" }, service.Items.Select(x => x.Name));
    }
}
