/*
 * Search dialog code-behind. It refuses to search until at least one folder is ticked, then runs
 * the view model's search command.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using DorneRex.ViewModels;

namespace DorneRex.Views;

/// <summary>Searches the ticked folders of the loaded archives.</summary>
public partial class SearchMailWindow : Window
{
    public SearchMailWindow()
    {
        InitializeComponent();
    }

    private async void SearchButton_Click(object? sender, RoutedEventArgs e)
    {
        var search = (SearchMailViewModel)DataContext!;
        if (!search.IsAnyNodeChecked(search.Nodes))
        {
            await MessageBox.ShowAsync(this, "Tick the folders to search.", "Search", false, "OK");
            return;
        }
        // Awaited, so the handler ends only when the search has finished.
        await search.SearchCommandCommand.ExecuteAsync(null);
    }
}
