/*
 * Resolves Authenticator under two different default grade providers and checks the grade id and
 * name it reports for each, the second registration replacing the first.
 */
using Cydevex.JukeDoX;
using Cydevex.JukeDoX4.Authentication;
using Prism.Ioc;
using Xunit;

namespace JukeDoX4.Tests.App;

public sealed class AuthenticatorTests
{
    private sealed class PersonalPremium : IDefaultGradeIdProvider
    {
        public string DefaultGradeId => DefaultGradeIdProvider.PersonalPremiumGradeId;
        public string HomePage => "";
        public string[] KnownGrades => [DefaultGradeId];
    }

    [Fact]
    public void GradeIsTheDefaultGrade()
    {
        var container = AppContainer.Create();
        container.RegisterSingleton<IDefaultGradeIdProvider, DefaultGradeIdProvider>();
        var grade = container.Resolve<Authenticator>().ProductGrade.Value;
        Assert.Equal((DefaultGradeIdProvider.BusinessGradeId, "法人向けコース"), (grade.Id, grade.Name));

        // The last registration wins, and Authenticator, resolved as a new transient, reads this
        // provider instead of the first.
        container.RegisterSingleton<IDefaultGradeIdProvider, PersonalPremium>();
        grade = container.Resolve<Authenticator>().ProductGrade.Value;
        Assert.Equal((DefaultGradeIdProvider.PersonalPremiumGradeId, "個人向けコース（スタートアップパック付き）"), (grade.Id, grade.Name));
    }
}
