using Aspose.Email.Mapi;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DorneRex.Models;
using DorneRex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DorneRex.ViewModels;

/// <summary>
/// A tab that lists one kind of item (contacts, appointments, tasks or notes) of the archives that
/// the Mail tab has open. It reloads whenever an archive is opened or removed there.
/// </summary>
public abstract partial class ArchiveItemsViewModel<T> : ViewModelBase where T : class, IMapiMessageItem
{
    private readonly IPSTDataService _pstDataService;
    private readonly ObservableCollection<TreeNode> _nodes;
    private readonly SemaphoreSlim _loadGate = new(1, 1);

    public ObservableCollection<T> Items { get; } = new();

    [ObservableProperty]
    private T? _selectedItem;

    protected ArchiveItemsViewModel(IPSTDataService pstDataService, ObservableCollection<TreeNode> nodes)
    {
        _pstDataService = pstDataService;
        _nodes = nodes;
        nodes.CollectionChanged += (s, e) => LoadItemsCommand.Execute(null);
    }

    [RelayCommand]
    public async Task LoadItems()
    {
        // One load at a time, each reading the archives open when it starts, so the last one decides.
        await _loadGate.WaitAsync();
        try
        {
            var items = new List<T>();
            foreach (var file in _nodes.Select(n => n.File).Distinct().ToList())
            {
                try
                {
                    items.AddRange(await _pstDataService.GetItemsAsync<T>(file));
                }
                catch (Exception)
                {
                    // An archive that can't be read any more (moved or deleted since it was opened)
                    // adds nothing; the others still list.
                }
            }
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            SelectedItem = Items.FirstOrDefault();
            OnItemsLoaded();
        }
        finally
        {
            _loadGate.Release();
        }
    }

    protected virtual void OnItemsLoaded()
    {
    }
}
