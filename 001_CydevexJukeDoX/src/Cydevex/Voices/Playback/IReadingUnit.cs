namespace Cydevex.Voices.Playback;

/// <summary>
/// 読み上げの単位（移動先）
/// </summary>
public interface IReadingUnit;
