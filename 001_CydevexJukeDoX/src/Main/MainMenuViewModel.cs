/*
 * Creates each menu command once, at construction, from the injected services. The setting, log
 * and about commands wrap each service's ShowDialog, and the dictionary command always opens the
 * voice dictionary.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Cydevex.JukeDoX.About;
using Cydevex.JukeDoX.Dictionary;
using Cydevex.JukeDoX.Logging;
using Cydevex.JukeDoX.Settings;

namespace Cydevex.JukeDoX.Main;

/// <summary>
/// The main menu's commands, each opening a window through its service.
/// </summary>
public sealed class MainMenuViewModel(SettingDialogService settingDialogService, IDictionaryService dictionaryService,
    LogViewDialogService logViewDialogService, AboutDialogService aboutDialogService)
{
    public ICommand ShowSetting { get; } = new RelayCommand(settingDialogService.ShowDialog);

    /// <summary>
    /// The lambda supplies the argument that ShowDictionary needs, since RelayCommand's
    /// parameterless action cannot pass one.
    /// </summary>
    public ICommand ShowDictionary { get; } = new RelayCommand(() => dictionaryService.ShowDictionary(DictionaryType.Voice));

    public ICommand ShowLog { get; } = new RelayCommand(logViewDialogService.ShowDialog);

    public ICommand ShowAbout { get; } = new RelayCommand(aboutDialogService.ShowDialog);
}
