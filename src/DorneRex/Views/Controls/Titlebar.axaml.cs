/*
 * Code-behind of the title bar control, which only loads its XAML.
 */
using Avalonia.Controls;

namespace DorneRex.Views.Controls;

public partial class Titlebar : UserControl
{
    public Titlebar()
    {
        InitializeComponent();
    }
}
