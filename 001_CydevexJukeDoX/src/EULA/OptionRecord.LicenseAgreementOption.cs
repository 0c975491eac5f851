using Cydevex.Extensions.Location;

namespace Cydevex.JukeDoX.EULA;

// ● LicenseAgreementOption
// 
// アプリケーション使用許諾の表示について定義。
// ----------------------------------------------------------------------------------------
// ○ LicenseAgreementOption

/// <summary>
/// アプリケーション使用許諾の表示について。
/// </summary>
/// <param name="ShowLicenseAgreement">
/// アプリケーション使用許諾を表示する場合は true。初期値は true。
/// </param>
/// <param name="Eula">
/// アプリケーション使用許諾ファイルへのパス。
/// </param>
public sealed record LicenseAgreementOption
{
    /// <summary>
    /// ShowLicenseAgreementOption。
    /// </summary>
    public bool ShowLicenseAgreement { get; init; } = true;

    /// <summary>
    /// EULA
    /// </summary>
    public SpecialPath Eula { get; init; } = SpecialPath.AppBaseEula;
}
