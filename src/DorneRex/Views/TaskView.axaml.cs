/*
 * Code-behind of the To Do tab, which only loads its XAML.
 */
using Avalonia.Controls;

namespace DorneRex.Views;

public partial class TaskView : UserControl
{
    public TaskView()
    {
        InitializeComponent();
    }
}
