/*
 * Checks that CompositeDictionaryViewModel lists the registered descriptors by ascending Priority.
 * Given a descriptor that matches none of them, it selects the first item and navigates to it.
 */
using Cydevex.JukeDoX.Dictionaries;
using Cydevex.JukeDoX.Dictionary;
using Prism.Ioc;
using Prism.Regions;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class CompositeDictionaryTests
{
    private sealed record Descriptor(string Name, int Priority) : IDictionaryDescriptor
    {
        public string NavigateName => Name + "View";
        public DictionaryType DictionaryType => DictionaryType.Voice;
    }

    [Fact]
    public void ListsByPriorityAndUnknownDescriptorOpensFirst()
    {
        var container = AppContainer.Create();
        var regions = new RecordingRegionManager();
        container.RegisterInstance<IRegionManager>(regions);
        container.RegisterInstance<IDictionaryDescriptor>(new Descriptor("user", 2));
        container.RegisterInstance<IDictionaryDescriptor>(new Descriptor("system", 1));
        // Priorities 2, 1 and 3 give the order system, user, translation.
        container.RegisterInstance<IDictionaryDescriptor>(new Descriptor("translation", 3));
        var vm = container.Resolve<CompositeDictionaryViewModel>();

        // Records compare by value, so ("unknown", 0) equals no registered descriptor.
        vm.NavigateInit(new Descriptor("unknown", 0));

        Assert.Equal(new[] { "system", "user", "translation" }, vm.Items.Select(x => x.Name));
        Assert.Same(vm.Items[0], vm.SelectedItem.Value);
        // The navigation target is the first item's NavigateName, "system" + "View".
        Assert.Equal(new[] { ("DictionaryRegion", "systemView") }, regions.Requests);
    }
}
