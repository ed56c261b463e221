/*
 * Code-behind for a month calendar that slides an off-canvas drawer in and out. The drawer opens
 * on presses on the month border or overflow border, on a new selection in the month list, or when
 * the MonthViewModel raises OffcanvasOpened; it closes from the back icon or OffcanvasClosed.
 * OpenDrawer and CloseDrawer keep the view model's IsOffcanvasOpen in step and report the state
 * through OffcanvasViewStateChanged. Pointer presses on event and appointment items show their
 * attached flyouts, and the appointment and event lists keep at most one selection between them.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using DorneRex.Helpers;
using DorneRex.ViewModels;
using System;
using System.Threading.Tasks;

namespace DorneRex.Views;

public partial class CalendarMonthView : UserControl
{
    /// <summary>
    /// Raised with IsOpened true as opening starts, and with IsOpened false only after the closing
    /// pause ends.
    /// </summary>
    public event EventHandler<CustomEventArgs> OffcanvasViewStateChanged;
    public CalendarMonthView()
    {
        InitializeComponent();
        DataContextChanged += async (sender, e) =>
        {
            // The drawer follows the open and close events of the MonthViewModel set as DataContext,
            // subscribed once when it is set, not again on each attach (a tab switch).
            if (this.DataContext is MonthViewModel monthViewModel)
            {
                monthViewModel.OffcanvasOpened += async (sender, e) => await OpenDrawer();
                monthViewModel.OffcanvasClosed += async (sender, e) => await CloseDrawer();
            }
        };
    }

    public void EventPopup_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        if (sender is Control control)
        {
            FlyoutBase.ShowAttachedFlyout(control);
        }
        // Marking the press handled stops it from bubbling on to handlers on ancestor controls
        // once the flyout is shown.
        e.Handled = true;
    }
    private void ToggleOffCanvas_PointerPressed(object sender, PointerPressedEventArgs e)
    {
      
    }

    private async void MonthViewBorder_PointerPressed(object sender, PointerPressedEventArgs e)
    {
       await OpenDrawer();
    }
    private async void MonthViewListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
       // Only new selections open the drawer; a selection cleared to nothing does not.
       if (e.AddedItems.Count > 0) await OpenDrawer();
    }
    public async Task OpenDrawer()
    {
        if (DataContext is MonthViewModel monthViewModel)
        {
            var drawerHost = this.FindControl<Border>("Offcanvas");
            // The drawer is made visible before its offset is reset to zero, so the move into
            // place happens on a shown control.
            drawerHost.IsVisible = true;
            OffcanvasViewStateChanged?.Invoke(this, new CustomEventArgs { IsOpened = true });
            drawerHost.RenderTransform = new TranslateTransform(0, 0); 
            monthViewModel.IsOffcanvasOpen = true;
            await Task.Delay(300);
        }
    }

    public async Task CloseDrawer()
    {
        if (DataContext is MonthViewModel monthViewModel)
        {
            var drawerHost = this.FindControl<Border>("Offcanvas");
            // Moves the drawer 300 pixels right and waits 300 ms before hiding it, so it is hidden
            // only after that pause.
            drawerHost.RenderTransform = new TranslateTransform(300, 0);
            monthViewModel.IsOffcanvasOpen = false;
            await Task.Delay(300);
            OffcanvasViewStateChanged?.Invoke(this, new CustomEventArgs { IsOpened = false });
            drawerHost.IsVisible = false;
        }
    }

    private async void BackIcon_PointerPressed(object sender, PointerPressedEventArgs e)
    {
       await CloseDrawer();
    }

    private void OffcanvasEvent_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        if (sender is Control control)
        {
            FlyoutBase.ShowAttachedFlyout(control);
        }
    }

    private void OffcanvasAppointment_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        if (sender is Control control)
        {
            FlyoutBase.ShowAttachedFlyout(control);
        }
    }

    private void AppointmentsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the other list raises its SelectionChanged with no added items, so the Count
        // check stops the two handlers from clearing each other back.
        if (e.AddedItems.Count > 0) EventsListBox.SelectedItem = null;
    }

    private void EventsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0) AppointmentsListBox.SelectedItem = null;
    }

    private async void OverflowBorder_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        await OpenDrawer();
    }
}
