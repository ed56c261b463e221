/*
 * Code-behind of the calendar tab, which only loads its XAML.
 */
using Avalonia.Controls;

namespace DorneRex.Views;

public partial class CalendarView : UserControl
{
    public CalendarView()
    {
        InitializeComponent();
    }
}
