/*
 * Code-behind for a day-view control whose appointment and event pointer-press handlers each open
 * the flyout attached to the pressed control.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;

namespace DorneRex.Views
{
    public partial class CalendarDayView : UserControl
    {
        public CalendarDayView()
        {
            InitializeComponent();
        }

        private void Appointment_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // Only a Control can carry an attached flyout, so any other sender is ignored.
            if (sender is Control control)
            {
                FlyoutBase.ShowAttachedFlyout(control);
            }
        }

        private void Event_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            if (sender is Control control)
            {
                FlyoutBase.ShowAttachedFlyout(control);
            }
        }
    }
}
