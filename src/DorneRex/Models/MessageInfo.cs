/*
 * Builds the message list's rows from MAPI messages. FromMapiMessageAsync fills every field once,
 * so the header fields are read-only afterwards. Body and the sender brush raise change
 * notifications through the toolkit's generated properties.
 */
using Aspose.Email.Mapi;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using DorneRex.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace DorneRex.Models;

/// <summary>A row of the message list: the message's header, its HTML body and its attachments.</summary>
public partial class MessageInfo : ObservableObject
{
    /// <summary>
    /// All of these are set only by FromMapiMessageAsync, through their private setters.
    /// </summary>
    public string EntryId { get; private set; } = string.Empty;

    public string Subject { get; private set; } = string.Empty;

    public string SenderName { get; private set; } = string.Empty;

    public string SenderEmail { get; private set; } = string.Empty;

    public DateTime DeliveryTime { get; private set; }

    public bool IsRead { get; private set; }

    /// <summary>The attachments, without the ones shown inside the body.</summary>
    public List<MapiAttachment> Attachments { get; private set; } = new();

    /// <summary>
    /// Comes from EmailColorMapper, so it follows the sender's address.
    /// </summary>
    [ObservableProperty]
    private IBrush? _randomColor;

    [ObservableProperty]
    private string _body = string.Empty;

    /// <summary>
    /// Does no asynchronous work: it builds the row at once and returns an already completed task.
    /// </summary>
    public static Task<MessageInfo> FromMapiMessageAsync(MapiMessage message, string entryId, EmailColorMapper mapper)
    {
        // A missing address becomes "", so the name fallback and the colour hash both see the
        // empty string.
        var senderEmail = message.SenderEmailAddress ?? string.Empty;
        // A sender with no name is shown by address.
        return Task.FromResult(new MessageInfo
        {
            EntryId = entryId,
            Subject = message.Subject ?? string.Empty,
            SenderName = string.IsNullOrEmpty(message.SenderName) ? senderEmail : message.SenderName,
            SenderEmail = senderEmail,
            DeliveryTime = message.DeliveryTime,
            IsRead = message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ),
            Attachments = message.Attachments.Where(a => !a.IsInline).ToList(),
            RandomColor = mapper.GetColorForEmail(senderEmail),
            // A message without an HTML body shows its plain text as it is.
            Body = !string.IsNullOrEmpty(message.BodyHtml)
                ? message.BodyHtml
                : $"<pre>{WebUtility.HtmlEncode(message.Body ?? string.Empty)}</pre>",
        });
    }
}
