/*
 * Exposes the license agreement settings as two change-notifying properties over an option value.
 * Each setter returns early when the value is unchanged; otherwise it raises PropertyChanging,
 * replaces InternalCurrentValue with a copy that differs in one member, and raises
 * PropertyChanged, so listeners are told before and after the swap.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Cydevex.Extensions.Location;
using Cydevex.Extensions.Options;
using Cydevex.SourceGenerators.Options;

namespace Cydevex.JukeDoX.EULA;

/// <summary>
/// ライセンス同意オプションのオーナー
/// </summary>
[RecordObservableMember(typeof(LicenseAgreementOption),"CurrentValue","Internal", false)]
public sealed partial class LicenseAgreementOptionOwner(JsonSettingRegistry settingRegistry) : OptionsOwner<LicenseAgreementOption>(settingRegistry)
{
    /// <summary>
    /// The event argument objects are created once and reused on every notification rather than
    /// allocated per change.
    /// </summary>
    private static readonly PropertyChangingEventArgs ShowLicenseAgreementChangingEventArgs = new("ShowLicenseAgreement");
    private static readonly PropertyChangedEventArgs  ShowLicenseAgreementChangedEventArgs  = new("ShowLicenseAgreement");
    private static readonly PropertyChangingEventArgs EulaChangingEventArgs                 = new("Eula");
    private static readonly PropertyChangedEventArgs  EulaChangedEventArgs                  = new("Eula");

    /// <summary>
    /// ライセンス同意を表示するかどうか
    /// </summary>
    public bool ShowLicenseAgreement
    {
      get => InternalCurrentValue.ShowLicenseAgreement;
      set
      {
        if (EqualityComparer<bool>.Default.Equals(InternalCurrentValue.ShowLicenseAgreement, value))
          return;

        OnPropertyChanging(ShowLicenseAgreementChangingEventArgs);
        // The with expression builds a copy, so code still holding the previous value does not see
        // this change.
        InternalCurrentValue = InternalCurrentValue with   { ShowLicenseAgreement = value };
        OnPropertyChanged(ShowLicenseAgreementChangedEventArgs);
      }
    }

    /// <summary>
    /// EULA
    /// </summary>
    public SpecialPath Eula
    {
      get => InternalCurrentValue.Eula;
      set
      {
        // The default equality of SpecialPath decides whether anything changed and whether
        // notifications are raised.
        if (EqualityComparer<SpecialPath>.Default.Equals(InternalCurrentValue.Eula, value))
          return;

        OnPropertyChanging(EulaChangingEventArgs);
        InternalCurrentValue = InternalCurrentValue with   { Eula = value };
        OnPropertyChanged(EulaChangedEventArgs);
      }
    }

}
