/*
 * Code-behind of the Note tab, which only loads its XAML.
 */
using Avalonia.Controls;

namespace DorneRex.Views;

public partial class NoteView : UserControl
{
    public NoteView()
    {
        InitializeComponent();
    }
}
