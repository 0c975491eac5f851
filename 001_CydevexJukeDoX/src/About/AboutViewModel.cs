using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX4.Authentication;
using Cydevex.JukeDoX4.Authentication.Types;
using Cydevex.SourceGenerators.Disposable;

namespace Cydevex.JukeDoX.About;

[Disposable("_d")]
public sealed partial class AboutViewModel : IDialogAware
{
  public AboutViewModel(Authenticator authenticator)
    {
      // The name follows later grade changes, and the current grade's name is the initial value,
      // so the view has text before any change arrives.
      ProductName = authenticator.ProductGrade.Select(x => x.Name)
        .ToReadOnlyReactivePropertySlim(authenticator.ProductGrade.Value.Name).AddTo(_d);
      // Falls back to an empty string when the application assembly carries no version.
      ProductVersion = new ReactivePropertySlim<string>(typeof(App).Assembly.GetName().Version?.ToString()??"").AddTo(_d);
      Copyright = new ReactivePropertySlim<string>("Copyright Cydevex.inc 2024").AddTo(_d);
      MarkDown = new ReactivePropertySlim<string>(ReadLicense()).AddTo(_d);
    }

    [IgnoreDataMember] private readonly CompositeDisposable _d = new();

    private string ReadLicense()
    {
      var baseDirectory = AppContext.BaseDirectory;
      const string resourcePath = "licenses.md";
      var p = Path.Combine(baseDirectory, resourcePath);
      // Read once at construction; if licenses.md is missing from the application directory, a
      // fixed message is shown instead of an exception being thrown.
      return File.Exists(p) ? File.ReadAllText(p) : "サードパーティソフトウェアライセンス情報ファイルを読み込めません。";
    }

    public string Title { get; } = "JukeDoX4について";

    public IReadOnlyReactiveProperty<string> ProductName { get; }

    public ReactivePropertySlim<string> ProductVersion { get; }


    public ReactivePropertySlim<string> Copyright { get; }

    public ReactivePropertySlim<string> MarkDown { get; }


    public bool CanCloseDialog()
    {
      return true;
    }

    public void OnDialogClosed()
    {
      
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
      
    }

    public event Action<IDialogResult>? RequestClose;

}
