/*
 * Bootstraps the WPF application on Prism with a DryIoc container: the container is built with
 * lenient resolution rules, services are registered, and the module catalog comes from the
 * command-line plugin option. Prism's startup sequence calls these overrides in turn. Initialize
 * runs CheckEula after the base setup, and a declined agreement sets CancelInitialize, which
 * OnInitialized reads to skip the rest of startup. Otherwise every IInitializer runs before and
 * after base.OnInitialized. Closing the shell asks every IFinalizer for consent, and once it has
 * closed it finalizes them and saves the window setting. The container is disposed on exit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using CommunityToolkit.Diagnostics;
using DryIoc;
using DryIoc.Microsoft.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.Extensions;
using Cydevex.Extensions.IO;
using Cydevex.Extensions.Logging;
using Cydevex.Extensions.Windows;
using Cydevex.Extensions.WPF;
using Cydevex.Extensions.WPF.Prism.Dialogs;
using Cydevex.Extensions.WPF.Prism.Initializing;
using Cydevex.Extensions.WPF.Prism.Ioc;
using Cydevex.JukeDoX.EULA;
using Cydevex.JukeDoX.Main;
using ZLogger;
using Cydevex.Documents.Editor;
using Cydevex.Extensions.Authentication;
using Cydevex.Extensions.Logging.LogBuffer;
using Cydevex.Extensions.Options;
using Cydevex.JukeDoX.Auth;
using Cydevex.JukeDoX.Dictionaries;
using Cydevex.JukeDoX.Dictionary;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Logging;
using Cydevex.JukeDoX.Settings;
using Cydevex.JukeDoX4.Authentication;
using Cydevex.JukeDoX4.Authentication.Types;
using Cydevex.JukeDoX4.Playback.LowLevel;
using Cydevex.JukeDoX4.Playback.Setting;
// System.ComponentModel also has a Container.
using Container = DryIoc.Container;

namespace Cydevex.JukeDoX
{
    public partial class App
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<App> _logger;

        /// <summary>
        /// The injected factory is kept in a field, while the logger itself is created from
        /// LogManager's shared factory.
        /// </summary>
        public App(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            _logger        = LogManager.LoggerFactory.CreateLogger<App>();
        }

        /// <summary>
        /// Set only by CheckEula when the user declines the agreement, and read by OnInitialized to
        /// stop startup.
        /// </summary>
        private bool CancelInitialize { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            _logger.ZLogDebug($"");

            base.OnStartup(e);

            //Reactive Property
            //スレッドがGUIスレッドだけならこの行だけでOK。デフォルト値Immediateスケジューラを置き換えるだけ
            UIDispatcherScheduler.Initialize();
        }

        protected override void ConfigureViewModelLocator()
        {
            _logger.ZLogDebug($"");

            base.ConfigureViewModelLocator();

            // Maps a view type to its view model by name in the view's own assembly, e.g.
            // "Cydevex.JukeDoX.Logging.LogView" becomes "Cydevex.JukeDoX.Logging.LogViewModel",
            // while "Cydevex.JukeDoX.Main.MainWindow", lacking the suffix, becomes
            // "Cydevex.JukeDoX.Main.MainWindowViewModel"; Type.GetType yields null when no such
            // type exists.
            static Type? AppViewModelTypeResolver(Type? vt)
            {
                var viewName = vt!.FullName is { } fullName && fullName.EndsWith("View") ? fullName[..^"View".Length] : vt.FullName;
                var assemblyName = vt.GetTypeInfo().Assembly.FullName;
                return Type.GetType(viewName + "ViewModel, " + assemblyName);
            }

            // Replaces Prism's default naming convention for every view that relies on automatic
            // view model wiring.
            ViewModelLocationProvider.SetDefaultViewTypeToViewModelTypeResolver(AppViewModelTypeResolver);
        }

        protected override void Initialize()
        {
            _logger.ZLogDebug($"");

            base.Initialize();

            ShutdownMode = ShutdownMode.OnMainWindowClose;

            //ライセンス
            CheckEula();
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            _logger.ZLogDebug($"");

            // A static member, so it applies to every DryIoc container in the process, not just
            // the one created below.
            Scope.WaitForScopedServiceIsCreatedTimeoutTicks = 100000;

            // Unregistered concrete types resolve as transients, constructors are chosen by which
            // arguments can be resolved, and Func/Lazy work without registration. Disposable
            // transients are tracked so disposing the container disposes them. When a service has
            // several registrations, the last one wins, so a later registration overrides an
            // earlier one.
            var container = new Container(
                Rules.Default
                     .WithConcreteTypeDynamicRegistrations(null, Reuse.Transient)
                     .With(Made.Of(FactoryMethod.ConstructorWithResolvableArguments))
                     .WithFuncAndLazyWithoutRegistration()
                     .WithTrackingDisposableTransients()
                     .WithFactorySelector(Rules.SelectLastRegisteredFactory())
            );
            // Lets code written against Microsoft.Extensions.DependencyInjection create scopes
            // over this same container.
            container.Use<IServiceScopeFactory>(r => new DryIocServiceScopeFactory(r));

            return new DryIocContainerExtension(container);
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            _logger.ZLogDebug($"");
            // Which modules load depends on the plugin option parsed from the command line.
            return new JukeDoX4ModuleCatalog(JukeDoX.Options.CommandLineOption.GetPluginOption());
        }

        protected override void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            _logger.ZLogDebug($"");

            base.RegisterRequiredTypes(containerRegistry);

            // Service
            containerRegistry.RegisterSingleton<JsonSettingRegistry>();
            containerRegistry.RegisterSingleton<LicenseAgreementOptionOwner>();
            containerRegistry.RegisterSingleton<MainControllerOptionOwner>();
            containerRegistry.RegisterSingleton<WindowSettingOwner>();
            containerRegistry.RegisterSingleton<PlaybackOptionOwner>();
            containerRegistry.RegisterSingleton<PlaybackService>();
            // One Authenticator instance is shared between its own type and
            // IProductGradeProvider<Grade>.
            containerRegistry.RegisterManySingleton<Authenticator>(typeof(IProductGradeProvider<Grade>));
            containerRegistry.RegisterSingleton<IDefaultGradeIdProvider, DefaultGradeIdProvider>();
            containerRegistry.RegisterSingleton<DictionaryEditorContext>();
            containerRegistry.RegisterSingleton<DocumentSelector>();
            containerRegistry.RegisterSingleton<ITextDocumentContext, TextDocumentContext>();
            containerRegistry.RegisterSingleton<ITableDocumentContext, TableDocumentContext>();
            // The existing shared buffer is registered as is, so the container does not construct
            // its own instance.
            containerRegistry.RegisterInstance(LogBuffer.Shared);
            containerRegistry.RegisterSingleton<IDictionaryService, DictionaryService>();
            containerRegistry.RegisterSingleton<IUserAuthDialog, SettingDialogService>();
            containerRegistry.RegisterDialog<LogView, LogViewModel>("LogView");
            // Registered as transient, so ShellOnClosing and ShellOnClosed each resolve their own
            // instances.
            containerRegistry.Register<IFinalizer, OptionsFinalizer>();
            containerRegistry.RegisterSingleton<IDialogServiceEx, DialogServiceEx>();
            containerRegistry.RegisterServiceProviderInterop();
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            _logger.ZLogDebug($"");

            base.ConfigureModuleCatalog(moduleCatalog);
        }

        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            _logger.ZLogDebug($"");

            base.ConfigureRegionAdapterMappings(regionAdapterMappings);
        }

        protected override void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
            _logger.ZLogDebug($"");

            base.ConfigureDefaultRegionBehaviors(regionBehaviors);
        }

        protected override void RegisterFrameworkExceptionTypes()
        {
            _logger.ZLogDebug($"");

            base.RegisterFrameworkExceptionTypes();
        }

        protected override Window CreateShell()
        {
            _logger.ZLogDebug($"");

            // Resolving through the container lets MainWindow's constructor dependencies come from
            // the registrations above.
            return Container.Resolve<MainWindow>();
        }

        protected override void InitializeShell(Window shell)
        {
            _logger.ZLogDebug($"");

            base.InitializeShell(shell);

            // The saved size and position go through FixWindowSize before they are applied to the
            // shell.
            var windowSetting = Container.Resolve<WindowSettingOwner>().CurrentValue;

            (shell.Width, shell.Height, shell.Left, shell.Top) = WindowSizeUtility.FixWindowSize(windowSetting.Width, windowSetting.Height, windowSetting.Left, windowSetting.Top);

            // Window Declosing Control
            shell.Closing += ShellOnClosing;
            // ShellOnClosed removes itself after running; the Closing handler stays attached.
            shell.Closed += ShellOnClosed;
        }

        protected override void InitializeModules()
        {
            _logger.ZLogDebug($"");

            base.InitializeModules();
        }

        /// <summary>
        /// Shows the agreement only while the stored option still asks for it, and persists
        /// acceptance so later launches skip it.
        /// </summary>
        private void CheckEula()
        {
            _logger.ZLogDebug($"");

            var option = Container.Resolve<LicenseAgreementOptionOwner>();
            Guard.IsNotNull(option, nameof(option));

            if (!option.CurrentValue.ShowLicenseAgreement)
            {
                return;
            }
            try
            {
                // The result is discarded; the call only serves to throw when the agreement file
                // cannot be read, which sends control to the catch block.
                _ = option.CurrentValue.Eula.Path.AsFilePath().GetReadPathOrThrow();

                // Shutdown does not end the current startup call chain, so the flag is what makes
                // OnInitialized stop.
                if (!LicenseAgreement.ShowLicenseAgreement(option))
                {
                    Shutdown();

                    CancelInitialize = true;
                    return;
                }

                option.ShowLicenseAgreement = false;
                option.Save();
            }
            catch (Exception e)
            {
                // Any failure to show the agreement is logged. The file is then opened externally
                // and treated as accepted, so startup continues.
                _logger.OnError()?.ZLogError(e, $"ライセンス許諾の表示に失敗しました。表示したことにして続行します。後で別途ご確認ください。");
                Explorer.OpenFile((FilePath)option.CurrentValue.Eula.Path);
                option.ShowLicenseAgreement = false;
                option.Save();
            }
        }

        protected override void OnInitialized()
        {
            _logger.ZLogDebug($"");

            if (CancelInitialize)
            {
                return;
            }

            // Each IInitializer gets a hook before base.OnInitialized shows the main window and
            // another after it.
            foreach (var i in Container.GetContainer().ResolveMany<IInitializer>())
            {
                i.InitializeBeforeShowMainWindow(Container);
            }

            // 基本的に非同期ファイル系の処理はこのタイミング以降で実施することのみ許可
            base.OnInitialized();

            // The instance is discarded; only its resolution matters here.
            Container.Resolve<MainWindowTitle>();

            foreach (var i in Container.GetContainer().ResolveMany<IInitializer>())
            {
                i.InitializeAfterShowMainWindow(Container);
            }
        }

        private void ShellOnClosing(object? sender, CancelEventArgs e)
        {
            // Select is lazy and All stops at the first false, so finalizers after a refusing one
            // are not asked; with no finalizers the window closes.
            var canFinalize = Container.GetContainer()
                                       .ResolveMany<IFinalizer>()
                                       .Select(x => x.CanFinalize(Container))
                                       .All(x => x);
            // Cancelling keeps the window open, and Closed and its finalization do not run.
            e.Cancel = !canFinalize;
        }

        private void ShellOnClosed(object? sender, EventArgs e)
        {
            [SuppressMessage("ReSharper", "AccessToDisposedClosure")]
            void FinalizeModules()
            {
                // Runs only after ShellOnClosing let the close proceed.
                foreach (var i in Container.GetContainer().ResolveMany<IFinalizer>())
                {
                    i.Finalize(Container);
                }
            }
            FinalizeModules();

            // Saving and unsubscribing happen only when the sender is a Window.
            if (sender is Window w)
            {
                SaveWindowSetting();
                w.Closed -= ShellOnClosed;
            }
        }

        private void SaveWindowSetting()
        {
            var owner = Container.Resolve<WindowSettingOwner>();
            owner.Save();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            var dryIocContainer = Container.GetContainer();
            // The check avoids disposing a container that is already disposed; disposal also
            // releases the tracked disposable transients.
            if (!dryIocContainer.IsDisposed)
            {
                dryIocContainer.Dispose();
            }

            base.OnExit(e);
        }

    }
}
