/*
 * Code-behind of the people tab, which only loads its XAML.
 */
using Avalonia.Controls;

namespace DorneRex.Views;

public partial class ContactView : UserControl
{
    public ContactView()
    {
        InitializeComponent();
    }
}
