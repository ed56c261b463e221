/*
 * Main window code-behind. The constructor loads the Aspose.Email license from an embedded
 * resource and creates the licensing interface. When the window first opens it checks that
 * license: with none it shows the activation dialog and closes; otherwise it sets the title and
 * pushes the demo flag to the view model and App. On Windows the window is resized to the screen
 * work area, and on Linux the native title bar is used. Closing is intercepted by a confirmation
 * prompt guarded by Exit, and resize and tab events forward state to the calendar and mail view
 * models.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Themes.Fluent;
using Avalonia.Interactivity;
using DorneRex.Helpers;
using DorneRex.Views.Controls;
using Avalonia.Input;
using DorneRex.ViewModels;
using System;
using System.Runtime.InteropServices;
using Avalonia.Platform;
using Aspose.Email;
using static DorneRex.Helpers.Enums;
using System.IO;
using TreeksLicensingLibrary2.EasyIntegration;

namespace DorneRex.Views;

public partial class MainWindow : Window
{
    public TLLInterface tlli;
    /// <summary>
    /// Set to true before calling Close so that Window_Closing lets the close go through instead of
    /// asking again.
    /// </summary>
    public bool Exit;

    public MainWindow()
    {
        InitializeComponent();

        // The license check and work-area sizing run after opening, once the window has a native
        // handle and can own a dialog.
        Opened += MainWindow_Opened;

        if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            UseNativeTitleBar();
        }
        
        // The using block disposes the resource stream once SetLicense has read it.
        using (Stream resourceStream = ResourceHelper.GetResourceStream("Assets/Aspose.Email.NET.lic"))
        {
            Aspose.Email.License license = new Aspose.Email.License();
            license.SetLicense(resourceStream);
        }
        tlli = new TLLInterface(TLLIntegrationHelper.InitChunk, "YOUR_LICENSE_KEY", false);
    }
    [DllImport("user32.dll")]
    private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref RECT pvParam, uint fWinIni);

    [DllImport("user32.dll")]
    static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    private const int SPI_GETWORKAREA = 0x0030;
    private const uint SWP_NOZORDER = 0x0004;
    private const uint SWP_NOACTIVATE = 0x0010;

    /// <summary>
    /// Starts as true and is cleared only when the license exists and is not a demo.
    /// </summary>
    public bool IsDemo = true;

    private async void MainWindow_Opened(object sender, EventArgs e)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            AdjustWindowSizeForTaskbar();
        }

        // With no license the window always closes, whatever the dialog returns. Exit is set first
        // so the close confirmation is skipped.
        if (tlli.MyLicense is null)
        {
           
            OnlineLicenseWindow onlineLicenseWindow = new OnlineLicenseWindow(tlli);
            await onlineLicenseWindow.ShowDialog(this);
            if (onlineLicenseWindow.Result != Helpers.Enums.DialogResult.Ok)
            {
                await MessageBox.ShowAsync(this, "This application can't run without valid license.", "Message", false, "OK");
            }
            Exit = true;
            Close();
        }
        else
        {
            if (tlli.MyLicense.IsDemo)
            {
                Title = "NordeLix OLM to PST Converter v3.0 - Demo Version";
                
            }
            else
            {
                IsDemo = false;
                // Business wins over Enterprize when both features are present. Only a license
                // with neither feature counts as personal.
                bool busines = tlli.MyLicense.AllowedFeatures.Contains("Business");
                bool enterprize = tlli.MyLicense.AllowedFeatures.Contains("Enterprize");
                App.IsPersonalLicense = !(busines || enterprize);
                Title = $"NordeLix OLM to PST Converter v3.0 - {(busines ? "Business License" : enterprize ? "Enterprize License" : "Personal License")}";
                
            }
            // The demo flag reaches the view model and App only when DataContext is a
            // MainWindowViewModel.
            if (DataContext is MainWindowViewModel main)
            {
                main.IsDemo = IsDemo;
                App.IsDemo = IsDemo;
            }
        }
    }

    /// <summary>
    /// This fills the primary work area, which is the screen minus the taskbar. For example, Left
    /// 0, Top 0, Right 1920, Bottom 1040 gives 1920 by 1039, because one pixel is taken off the
    /// height.
    /// </summary>
    private void AdjustWindowSizeForTaskbar()
    {
        var platformHandle = TryGetPlatformHandle();
        if (platformHandle != null)
        {
            RECT workArea = new RECT();
            GetWindowRect(platformHandle.Handle, out RECT windowRect);
            SystemParametersInfo(SPI_GETWORKAREA, 0, ref workArea, 0);

            int width = workArea.Right - workArea.Left;
            int height = workArea.Bottom - workArea.Top - 1;

            SetWindowPos(platformHandle.Handle, IntPtr.Zero, workArea.Left, workArea.Top, width, height, SWP_NOZORDER | SWP_NOACTIVATE);
        }
    }

    private void TitleBar_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            BeginMoveDrag(e);
        }

    }

    private void UseNativeTitleBar()
    {
        ExtendClientAreaChromeHints = Avalonia.Platform.ExtendClientAreaChromeHints.Default;
        // Setting the hint to -1 gives the title bar height back to the system default.
        ExtendClientAreaTitleBarHeightHint = -1;
        ExtendClientAreaToDecorationsHint = false;
    }

    private async void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.Source is TabControl tabControl && DataContext is MainWindowViewModel main)
        {
            MailViewModel mailViewModel = main.MailView;
           
            // Selecting the first tab re-initializes the mail viewer every time, not only on the
            // first visit.
            if (mailViewModel is not null && tabControl.SelectedIndex == 0)
            {
                mailViewModel.InitializeMailViewer();
            }
        }
    }

    private void Window_Resized(object sender, WindowResizedEventArgs e)
    {
        bool isMaximized = WindowState == WindowState.Maximized;
        if (DataContext is MainWindowViewModel main)
        {
            // The cast throws if the month view's DataContext is not a MonthViewModel.
            MonthViewModel monthViewModel = (MonthViewModel)main.CalendarView.MonthView.DataContext;
            monthViewModel.IsMaximized = isMaximized;
            foreach (var monthDay in monthViewModel.CalendarDays)
            {
                monthDay.IsMaximized = isMaximized;
            }
        }
    }

    private async void Window_Closing(object sender, WindowClosingEventArgs e)
    {
        if (!Exit)
        {
            // Cancel must be set before the await, because the closing event finishes as soon as
            // this handler yields. A confirmed answer closes the window again with Exit set.
            e.Cancel = true;
            var result = await MessageBox.ShowAsync(this, "Are you sure you want to close this application?","Confirm", true, "Yes");
            if (result == MessageBox.MessageBoxResult.Ok)
            {
                Exit = true;
                Close();
            }
        }
    }
}
