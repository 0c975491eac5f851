/*
 * Simulates a restart with two separately built containers: values saved through the first
 * container's owners are read back through the second's.
 */
using Cydevex.Extensions.Location;
using Cydevex.JukeDoX.EULA;
using Cydevex.JukeDoX.Main;
using Prism.Ioc;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class SettingsPersistenceTests
{
    [Fact]
    public void SavedOwnersKeepTheirValuesAfterRestart()
    {
        var first = AppContainer.Create();
        var eula = first.Resolve<LicenseAgreementOptionOwner>();
        var controller = first.Resolve<MainControllerOptionOwner>();
        eula.ShowLicenseAgreement = false;
        eula.Save();
        controller.AudioToolBarBand = 2;
        controller.AudioToolBandIndex = 7;
        controller.Save();

        var restarted = AppContainer.Create();
        var eulaAgain = restarted.Resolve<LicenseAgreementOptionOwner>();
        var controllerAgain = restarted.Resolve<MainControllerOptionOwner>();

        Assert.False(eulaAgain.ShowLicenseAgreement);
        // Eula was never set, so it keeps its default path through the save and reload.
        Assert.Equal(SpecialPath.AppBaseEula, eulaAgain.Eula);
        // Compares the whole saved record, both toolbar values included.
        Assert.Equal(controller.CurrentValue, controllerAgain.CurrentValue);
    }
}
