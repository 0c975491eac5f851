// Stand-in for Prism (Prism.Wpf: ViewModelLocator).
using System.Windows;

namespace Prism.Mvvm;

public static class ViewModelLocator
{
    /// <summary>When set to true on a FrameworkElement, its DataContext becomes its view model.</summary>
    public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
        "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

    public static bool GetAutoWireViewModel(DependencyObject element) => (bool)element.GetValue(AutoWireViewModelProperty);

    public static void SetAutoWireViewModel(DependencyObject element, bool value) => element.SetValue(AutoWireViewModelProperty, value);

    private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Prism skips this wiring while the designer is in design mode; this stub wires there too.
        if (e.NewValue is true && d is FrameworkElement element)
        {
            ViewModelLocationProvider.AutoWireViewModelChanged(element, (_, viewModel) => element.DataContext = viewModel);
        }
    }
}
