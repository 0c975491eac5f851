/*
 * Opens the settings window in one of two forms: the full tree of every setting group, or only the
 * user authentication group with a chosen first page. Both build a SettingDialogViewModel from the
 * registered SettingViewDescriptor list. The descriptors are grouped by ViewGroup into a tree of
 * TreeViewItemViewModel nodes at least three levels deep. Each form attaches a region manager to
 * the window, navigates "SettingRegion" once the window loads and removes that region when it
 * closes. Windows are shown modeless with no owner.
 */
using System.Windows;
using System.Windows.Controls;
using Cydevex.Extensions.WPF.Prism.Dialogs;
using Cydevex.JukeDoX.Auth;
using Prism.Ioc;
using Prism.Regions;
using Cydevex.Extensions.EnumeratedType;
using Cydevex.Extensions.Linq;

namespace Cydevex.JukeDoX.Settings;

public sealed class SettingDialogService(IContainerExtension containerExtension)
    : DialogServiceBase<SettingDialog, SettingDialogViewModel>(containerExtension), IUserAuthDialog
{
    /// <summary>
    /// ユーザー認証ページを開く
    /// </summary>
    public void ShowUserAuthDialog(string initialNavTarget)
    {
        // A region manager of its own, so this window's "SettingRegion" does not clash with that of
        // another settings window still open.
        var regionManager = ContainerExtension.Resolve<IRegionManager>().CreateRegionManager();
        var window = CreateDialogWindow();
        var view = CreateDialogContent();
        var vm = new SettingDialogViewModel(
                ContainerExtension.Resolve<IReadOnlyList<SettingViewDescriptor>>()
                    .GroupBy(x => x.ViewGroup)
                    .Where(x => x.Key == SettingViewGroup.ユーザー認証)
                    .OrderBy(x => x.Key)
                    .Select(x => ToLevel1Items(x, regionManager))
                    .ToList().AsReadOnly()
            );
        
        Initialize(window, view, vm);
        
        RegionManager.SetRegionManager(window, regionManager);
        // Navigation is deferred to Loaded, after the region manager has been attached to the
        // window above.
        window.Loaded += (_, _) => regionManager.RequestNavigate("SettingRegion", initialNavTarget);
        // Removing the region on close lets a later window register "SettingRegion" again in the
        // same manager.
        window.Closed += (_, _) => regionManager.Regions.Remove("SettingRegion");

        window.Owner = null; // モーダルウィンドウではないためオーナーはいらない
        window.Show();
    }
    
    public void ShowDialog()
    {
        // While a settings window already exists, no second one is opened.
        if (TryActivateExistsWindow()) return;

        var regionManager = ContainerExtension.Resolve<IRegionManager>();
        var window = CreateDialogWindow();
        var view = CreateDialogContent();
        var data = GetSettingGroups(regionManager);
        var vm = new SettingDialogViewModel(data);
        
        Initialize(window, view, vm);
        
        RegionManager.SetRegionManager(window, regionManager);
        // The first root has no target of its own, so Navigate descends to its first shown child
        // and opens that page. With no groups, nothing is navigated.
        window.Loaded += (_, _) => data.FirstOrDefault()?.Navigate();
        window.Closed += (_, _) => regionManager.Regions.Remove("SettingRegion");

        window.Owner = null; // モーダルウィンドウではないためオーナーはいらない
        window.Show();
    }
    
    private IReadOnlyList<TreeViewItemViewModel> GetSettingGroups(IRegionManager regionManager)
    {
        return ContainerExtension.Resolve<IReadOnlyList<SettingViewDescriptor>>()
            .GroupBy(x => x.ViewGroup)
            .OrderBy(x => x.Key)
            .Select(x => ToLevel1Items(x, regionManager))
            .ToList()
            .AsReadOnly();
    }
    
    /// <summary>
    /// A root node gets the group's display name, or "設定" when there is none, and a null target.
    /// Its visibility depends on whether it has any children.
    /// </summary>
    private TreeViewItemViewModel ToLevel1Items(IGrouping<SettingViewGroup, SettingViewDescriptor> grouping, IRegionManager manager)
    {
        return new TreeViewItemViewModel(
            grouping.Key.GetDisplayName() ?? "設定",
            null,
            manager,
            Level2Items(grouping, manager));
    }

    /// <summary>
    /// Second level: the group's descriptors sorted by Order, so Orders 3, 1, 2 become 1, 2, 3,
    /// each with its own sub-items beneath it.
    /// </summary>
    private IReadOnlyList<TreeViewItemViewModel> Level2Items(IGrouping<SettingViewGroup, SettingViewDescriptor> grouping, IRegionManager manager)
    {
        return GetItems().ToReadOnlyList();
        
        IEnumerable<TreeViewItemViewModel> GetItems()
        {
            foreach (var x in grouping.OrderBy(x => x.Order))
            {
                yield return new TreeViewItemViewModel(x, manager, Level3OrAfterItems(x.SubItems, manager));
            }
        }
    }
    
    /// <summary>
    /// Recurses through SubItems to any depth; a null list yields no children, which ends that
    /// branch.
    /// </summary>
    private IReadOnlyList<TreeViewItemViewModel> Level3OrAfterItems(IReadOnlyList<SettingViewDescriptor> descriptors, IRegionManager manager)
    {
        return GetItems().ToReadOnlyList();
        
        IEnumerable<TreeViewItemViewModel> GetItems()
        {
            if (descriptors == null) yield break;
            
            foreach (var x in descriptors.OrderBy(x => x.Order))
            {
                yield return new TreeViewItemViewModel(x, manager, Level3OrAfterItems(x.SubItems, manager));
            }
        }
    }
}
