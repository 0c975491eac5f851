namespace Cydevex.JukeDoX4.Authentication.Types;

/// <summary>
/// 製品グレード（コース）
/// </summary>
public sealed record Grade(string Id, string Name);
