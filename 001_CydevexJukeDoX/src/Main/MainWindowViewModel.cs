namespace Cydevex.JukeDoX.Main;

/// <summary>
/// The shell binds its size, place and panel layout two-way to the one shared window setting, which
/// App saves when the shell closes.
/// </summary>
public sealed class MainWindowViewModel(WindowSettingOwner setting)
{
    public WindowSettingOwner Setting { get; } = setting;
}
