using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using DorneRex.Services;
using DorneRex.ViewModels;
using DorneRex.Views;

namespace DorneRex;

public partial class App : Application
{
    /// <summary>The licence tier and the demo state, set by MainWindow once its licence check passes.</summary>
    public static bool IsPersonalLicense { get; set; }

    public static bool IsDemo { get; set; } = true;

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // The view models are built here, after the resources they look up have loaded.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = new MainWindow
            {
                DataContext = new MainWindowViewModel(new PSTDataService(), new SettingsService()),
            };
        }

        base.OnFrameworkInitializationCompleted();
    }
}
