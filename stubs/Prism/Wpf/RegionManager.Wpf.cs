// Stand-in for Prism (Prism.Wpf: RegionManager's attached properties).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Prism.Mvvm;

namespace Prism.Regions;

public partial class RegionManager
{
    /// <summary>Makes a ContentControl a region of this name; its Content follows the region's active view.</summary>
    public static readonly DependencyProperty RegionNameProperty =
        DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager));

    // The region made for a ContentControl, so a second walk of the tree skips it.
    private static readonly DependencyProperty RegionProperty =
        DependencyProperty.RegisterAttached("Region", typeof(IRegion), typeof(RegionManager));

    public static string? GetRegionName(DependencyObject element) => (string?)element.GetValue(RegionNameProperty);

    public static void SetRegionName(DependencyObject element, string? value) => element.SetValue(RegionNameProperty, value);

    /// <summary>
    /// Adds to <paramref name="regionManager"/> a region for each ContentControl with a RegionName in the
    /// element's tree, now and again when the element loads (templates then have their parts).
    /// </summary>
    public static void SetRegionManager(DependencyObject element, IRegionManager regionManager)
    {
        AddRegions(element, regionManager);
        if (element is FrameworkElement { IsLoaded: false } frameworkElement)
        {
            frameworkElement.Loaded += (_, _) => AddRegions(frameworkElement, regionManager);
        }
    }

    private static void AddRegions(DependencyObject root, IRegionManager regionManager)
    {
        foreach (var control in Descendants(root).OfType<ContentControl>())
        {
            if (GetRegionName(control) is not { } name || control.GetValue(RegionProperty) != null)
            {
                continue;
            }
            var region = new Region(name);
            region.ActiveViewChanged += view => control.Content = view;
            regionManager.Regions.Add(region);
            control.SetValue(RegionProperty, region);
        }
    }

    // Logical and visual children, each element once.
    private static IEnumerable<DependencyObject> Descendants(DependencyObject root)
    {
        var seen = new HashSet<DependencyObject>();
        var stack = new Stack<DependencyObject>([root]);
        while (stack.Count > 0)
        {
            var element = stack.Pop();
            if (!seen.Add(element))
            {
                continue;
            }
            yield return element;
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                stack.Push(child);
            }
            if (element is Visual or System.Windows.Media.Media3D.Visual3D)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    stack.Push(VisualTreeHelper.GetChild(element, i));
                }
            }
        }
    }

    static partial void AutoWireViewModel(object view)
    {
        if (view is FrameworkElement { DataContext: null } element)
        {
            ViewModelLocationProvider.AutoWireViewModelChanged(element, (_, viewModel) => element.DataContext = viewModel);
        }
    }
}
