using System.Windows;
using Cydevex.Extensions.Authentication;
using Cydevex.JukeDoX4.Authentication.Types;

namespace Cydevex.JukeDoX.Main;

/// <summary>
/// Keeps the shell's title on "JukeDoX4 " and the current product grade's name.
/// </summary>
public sealed class MainWindowTitle : IDisposable
{
    private readonly IDisposable _subscription;

    public MainWindowTitle(IProductGradeProvider<Grade> productGradeProvider)
    {
        _subscription = productGradeProvider.ProductGrade
            .Subscribe(grade => Application.Current.MainWindow.Title = "JukeDoX4 " + grade.Name);
    }

    public void Dispose() => _subscription.Dispose();
}
