/*
 * Supplies a fixed default grade id, the business grade, and maps it to a home page. KnownGrades
 * lists the four grade constants.
 */
using System.Text.Json.Serialization;
using MessagePack;
using Cydevex.JukeDoX4.Authentication;

namespace Cydevex.JukeDoX;

public sealed class DefaultGradeIdProvider : IDefaultGradeIdProvider
{
    /// <summary>法人向けコース</summary>
    public const string BusinessGradeId = "912278E47D894B258B9062B763517C67";
    /// <summary>法人向けコース（体験用）</summary>
    public const string BusinessTrialGradeId = "4103957356334AC09271C8B11BFA389C";
    /// <summary>個人向けコース（スタートアップパック付き）</summary>
    public const string PersonalPremiumGradeId = "33E889009E42433F95EFC17FEB5844C6";
    /// <summary>個人向けコース</summary>
    public const string PersonalStandardGradeId = "03B3D142B2B243FAACC2518996793476";

    /// <summary>
    /// This property is skipped by both MessagePack and System.Text.Json, and it always holds
    /// BusinessGradeId because it has only an initializer.
    /// </summary>
    [IgnoreMember]
    [JsonIgnore]
    public string DefaultGradeId { get; } = BusinessGradeId;

    /// <summary>
    /// The business and trial grades share one page, and both personal grades share another. Any
    /// other id falls back to the business page, so the default id yields the business page.
    /// </summary>
    public string HomePage =>
        DefaultGradeId switch
        {
            BusinessGradeId => "https://www.vendor.example/service/jukedox4.html",
            BusinessTrialGradeId => "https://www.vendor.example/service/jukedox4.html",
            PersonalPremiumGradeId => "https://www.vendor.example/service/jd4-personal.html",
            PersonalStandardGradeId => "https://www.vendor.example/service/jd4-personal.html",
            _ => "https://www.vendor.example/service/jukedox4.html",
        };

    /// <summary>このアプリケーションを実行するライセンスが付与されたGradeId</summary>
    public string[] KnownGrades { get; } =
    [
        BusinessGradeId,
        BusinessTrialGradeId,
        PersonalPremiumGradeId,
        PersonalStandardGradeId,
    ];
}
