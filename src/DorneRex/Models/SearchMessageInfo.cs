/*
 * Search result row: it reads subject, sender and date live from the wrapped MAPI message and adds
 * an observable tick.
 */
using Aspose.Email.Mapi;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace DorneRex.Models;

/// <summary>A row of the search results, with a tick of its own.</summary>
public partial class SearchMessageInfo : ObservableObject
{
    public SearchMessageInfo(MapiMessage message)
    {
        Message = message;
    }

    public MapiMessage Message { get; }

    public string Subject => Message.Subject ?? string.Empty;

    /// <summary>
    /// The sender's name, or the address when the name is empty.
    /// </summary>
    public string From => string.IsNullOrEmpty(Message.SenderName) ? Message.SenderEmailAddress ?? string.Empty : Message.SenderName;

    public DateTime DeliveryTime => Message.DeliveryTime;

    [ObservableProperty]
    private bool _isChecked;
}
