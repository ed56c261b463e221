/*
 * Code-behind of the Mail tab. It lets the user pick OLM archives and passes each local path to
 * the MailViewModel, which adds the archive to the tree. A file that fails to load shows an error
 * box instead.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using DorneRex.ViewModels;
using System;
using System.Threading.Tasks;

namespace DorneRex.Views;

public partial class MailView : UserControl
{
    public MailView()
    {
        InitializeComponent();
    }

    private async void OpenButton_Click(object? sender, RoutedEventArgs e)
    {
        // The view must be inside a window when the button is clicked, since the top level is
        // taken as non-null.
        var files = await TopLevel.GetTopLevel(this)!.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "Open an OLM archive",
            AllowMultiple = true,
            FileTypeFilter = new[] { new FilePickerFileType("OLM archives") { Patterns = new[] { "*.olm" } }, FilePickerFileTypes.All },
        });
        // Files load one after another, each awaited. An error box for one file closes before the
        // next is tried.
        foreach (var file in files)
        {
            // Picked files with no local path are passed over without a message.
            if (file.TryGetLocalPath() is string path)
            {
                await OpenArchiveAsync(path);
            }
        }
    }

    /// <summary>Adds the archive to the tree; a file that can't be read is reported, not added.</summary>
    public async Task OpenArchiveAsync(string path)
    {
        try
        {
            await ((MailViewModel)DataContext!).PopulateTree(path);
        }
        catch (Exception ex)
        {
            // The message box needs a Window as its owner, hence the cast.
            await MessageBox.ShowAsync((Window)TopLevel.GetTopLevel(this)!, $"{path} can't be opened: {ex.Message}", "Open archive", false, "OK");
        }
    }
}
