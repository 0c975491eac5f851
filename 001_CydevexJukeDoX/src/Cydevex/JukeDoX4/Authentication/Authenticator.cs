/*
 * Supplies a fixed product grade without signing in. At construction it takes the default grade
 * id, looks up its course name in a four-entry table and wraps both in a Grade.
 */
using Reactive.Bindings;
using Cydevex.Extensions.Authentication;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX4.Authentication.Types;

namespace Cydevex.JukeDoX4.Authentication;

/// <summary>
/// 製品グレードを提供する。サインインはせず、既定のグレードを保持する。
/// </summary>
public sealed class Authenticator(IDefaultGradeIdProvider defaultGradeIdProvider) : IProductGradeProvider<Grade>
{
    /// <summary>GradeIdごとのコース名</summary>
    private static readonly Dictionary<string, string> GradeNames = new()
    {
        [DefaultGradeIdProvider.BusinessGradeId] = "法人向けコース",
        [DefaultGradeIdProvider.BusinessTrialGradeId] = "法人向けコース（体験用）",
        [DefaultGradeIdProvider.PersonalPremiumGradeId] = "個人向けコース（スタートアップパック付き）",
        [DefaultGradeIdProvider.PersonalStandardGradeId] = "個人向けコース",
    };

    /// <summary>
    /// Nothing here sets the value again, and a default id outside the table's four keys throws
    /// KeyNotFoundException during construction.
    /// </summary>
    public IReadOnlyReactiveProperty<Grade> ProductGrade { get; } = new ReactivePropertySlim<Grade>(
        new Grade(defaultGradeIdProvider.DefaultGradeId, GradeNames[defaultGradeIdProvider.DefaultGradeId]));
}
