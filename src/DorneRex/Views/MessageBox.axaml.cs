using Avalonia.Controls;
using Avalonia.Interactivity;
using System.Threading.Tasks;

namespace DorneRex.Views;

/// <summary>A modal message, or a question with a second button to decline.</summary>
public partial class MessageBox : Window
{
    public enum MessageBoxResult
    {
        Ok,
        Cancel,
    }

    // Closing the box any other way than with the OK button declines.
    private MessageBoxResult _result = MessageBoxResult.Cancel;

    public MessageBox()
    {
        InitializeComponent();
    }

    public static async Task<MessageBoxResult> ShowAsync(Window owner, string message, string title, bool showCancel, string okText)
    {
        var box = new MessageBox { Title = title };
        box.MessageText.Text = message;
        box.OkButton.Content = okText;
        box.CancelButton.IsVisible = showCancel;
        await box.ShowDialog(owner);
        return box._result;
    }

    private void OkButton_Click(object? sender, RoutedEventArgs e)
    {
        _result = MessageBoxResult.Ok;
        Close();
    }

    private void CancelButton_Click(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}
