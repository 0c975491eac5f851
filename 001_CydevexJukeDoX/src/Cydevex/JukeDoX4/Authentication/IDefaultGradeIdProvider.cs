namespace Cydevex.JukeDoX4.Authentication;

/// <summary>
/// 製品グレードの既定値
/// </summary>
public interface IDefaultGradeIdProvider
{
    /// <summary>既定のGradeId</summary>
    string DefaultGradeId { get; }

    /// <summary>既定のグレードのホームページ</summary>
    string HomePage { get; }

    /// <summary>このアプリケーションを実行するライセンスが付与されたGradeId</summary>
    string[] KnownGrades { get; }
}
