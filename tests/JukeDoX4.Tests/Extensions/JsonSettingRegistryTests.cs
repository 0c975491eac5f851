/*
 * Checks that JsonSettingRegistry keeps each record type as its own section of settings.json, so
 * saving one leaves the others intact. It also checks that a deleted file gives default records.
 */
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Options;
using Xunit;

namespace JukeDoX4.Tests.Extensions;

public sealed class JsonSettingRegistryTests
{
    public sealed record First
    {
        public int Number { get; init; } = 1;
        public SpecialPath Manual { get; init; } = SpecialPath.AppBaseEula;
    }

    public sealed record Second
    {
        public string Name { get; init; } = "default";
    }

    [Fact]
    public void SavingOneSectionKeepsTheOthersAndMissingFileGivesDefaults()
    {
        // Starts with no settings file, so the first Load must fall back to new First().
        File.Delete(Directories.UserAppLocal.EnsureExists().GetFile("settings.json").GetWritePathOrThrow());
        var registry = new JsonSettingRegistry();
        Assert.Equal(new First(), registry.Load<First>());

        var first = new First { Number = 7, Manual = new(SpecialDirectory.ApplicationRoot, "manual.pdf") };
        registry.Save(first);
        Assert.Equal(new Second(), registry.Load<Second>());
        registry.Save(new Second { Name = "changed" });

        // A second registry reads the file again, so both saved sections survive, the SpecialPath
        // of First included.
        var reopened = new JsonSettingRegistry();
        Assert.Equal(first, reopened.Load<First>());
        Assert.Equal("changed", reopened.Load<Second>().Name);
    }
}
