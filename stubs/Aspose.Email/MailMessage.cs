// Part of the Aspose.Email stand-in: the MIME message model and its saving. The message is a
// MimeKit MimeMessage; EML and MHTML are written by MimeKit, MSG by MsgKit, and MSG is read back
// by MsgReader. HTML and EMLX are small own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email
{
    public class Attachment
    {
        public string Name { get; set; }
    }

    public sealed class MailMessageSaveType
    {
        private MailMessageSaveType(string name)
        {
            this.Name = name;
        }

        public static MailMessageSaveType EmlFormat { get; } = new MailMessageSaveType("eml");

        public static MailMessageSaveType EmlxFormat { get; } = new MailMessageSaveType("emlx");

        public static MailMessageSaveType OutlookMessageFormatUnicode { get; } = new MailMessageSaveType("msg");

        public static MailMessageSaveType HtmlFormat { get; } = new MailMessageSaveType("html");

        public static MailMessageSaveType MHtmlFormat { get; } = new MailMessageSaveType("mhtml");

        internal string Name { get; }
    }

    public abstract class SaveOptions
    {
        internal SaveOptions(MailMessageSaveType saveType)
        {
            this.SaveType = saveType;
        }

        public static SaveOptions DefaultEml => new EmlSaveOptions(MailMessageSaveType.EmlFormat);

        /// <summary>
        /// This stub's DefaultMsg hands back an EmlSaveOptions carrying the "msg" save type.
        /// Aspose.Email gives a MsgSaveOptions here, so code that casts to that type fails against
        /// this stub.
        /// </summary>
        public static SaveOptions DefaultMsg => new EmlSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);

        public static SaveOptions DefaultHtml => new EmlSaveOptions(MailMessageSaveType.HtmlFormat);

        public static SaveOptions DefaultMhtml => new EmlSaveOptions(MailMessageSaveType.MHtmlFormat);

        internal MailMessageSaveType SaveType { get; }
    }

    public class EmlSaveOptions : SaveOptions
    {
        public EmlSaveOptions(MailMessageSaveType saveType)
            : base(saveType)
        {
        }
    }

    public class MailMessage
    {
        public MailMessage()
            : this(new MimeMessage())
        {
        }

        internal MailMessage(MimeMessage mime)
        {
            this.Mime = mime;
        }

        /// <summary>
        /// The subject is read-only in this stub and is read straight from the MimeKit message.
        /// Aspose.Email's MailMessage.Subject can also be set.
        /// </summary>
        public string Subject => this.Mime.Subject;

        public DateTime Date => this.Mime.Date.UtcDateTime;

        /// <summary>
        /// Body is read-only here. It falls back to the HTML body turned into text when there is no
        /// plain body. In Aspose.Email the body can also be set.
        /// </summary>
        public string Body => this.Mime.TextBody ?? TextFormats.HtmlToText(this.Mime.HtmlBody);

        /// <summary>
        /// Each call builds a new list that holds only attachment names, so adding to or removing
        /// from it leaves the message unchanged. In Aspose.Email, Attachments is the message's own
        /// collection.
        /// </summary>
        public List<Attachment> Attachments => this.Mime.Attachments.Select(a => new Attachment { Name = FileName(a) }).ToList();

        internal MimeMessage Mime { get; }

        /// <summary>Loads EML or MSG from the start of the stream.</summary>
        public static MailMessage Load(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }

            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            byte[] head = new byte[4];
            bool isMsg = copy.Read(head, 0, 4) == 4 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0;
            copy.Position = 0;
            return new MailMessage(isMsg ? MimeConversion.FromMsg(copy) : MimeMessage.Load(copy));
        }

        public void Save(string path, SaveOptions options)
        {
            using (FileStream fs = File.Create(path))
            {
                this.Save(fs, options);
            }
        }

        /// <summary>
        /// Saving to a stream is internal in this stub, so outside code can only save to a path.
        /// Aspose.Email exposes Save(Stream, SaveOptions) publicly.
        /// </summary>
        internal void Save(Stream stream, SaveOptions options)
        {
            switch (options.SaveType.Name)
            {
                case "msg":
                    MsgWriter.WriteMail(this.Mime, stream);
                    break;
                case "html":
                    TextFormats.WriteText(stream, this.ToHtml());
                    break;
                case "mhtml":
                    this.ToMhtml().WriteTo(stream);
                    break;
                case "emlx":
                    // Apple's EMLX: the byte count of the message on the first line, the message,
                    // then a property list of its flags.
                    MemoryStream eml = new MemoryStream();
                    this.Mime.WriteTo(eml);
                    TextFormats.WriteText(stream, eml.Length + "\n");
                    eml.WriteTo(stream);
                    TextFormats.WriteText(stream, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">\n<dict>\n<key>flags</key>\n<integer>0</integer>\n</dict>\n</plist>\n");
                    break;
                default:
                    this.Mime.WriteTo(stream);
                    break;
            }
        }

        internal static string FileName(MimeEntity entity)
        {
            return entity.ContentDisposition?.FileName ?? entity.ContentType.Name;
        }

        private string ToHtml()
        {
            StringBuilder sb = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(this.Subject)).Append("</title></head><body>\n<table>\n");
            Header(sb, "From", this.Mime.From.ToString());
            Header(sb, "Sent", this.Mime.Date.ToString("R"));
            Header(sb, "To", this.Mime.To.ToString());
            Header(sb, "Cc", this.Mime.Cc.ToString());
            Header(sb, "Subject", this.Subject);
            sb.Append("</table>\n<hr>\n");
            sb.Append(this.Mime.HtmlBody ?? "<pre>" + WebUtility.HtmlEncode(this.Mime.TextBody) + "</pre>");
            return sb.Append("\n</body></html>\n").ToString();
        }

        private static void Header(StringBuilder sb, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                sb.Append("<tr><th align=\"left\">").Append(name).Append(":</th><td>").Append(WebUtility.HtmlEncode(value)).Append("</td></tr>\n");
            }
        }

        /// <summary>MHTML: the HTML view as the root of a multipart/related with the inline parts.</summary>
        private MimeMessage ToMhtml()
        {
            MimeMessage mhtml = new MimeMessage();
            mhtml.From.AddRange(this.Mime.From);
            mhtml.To.AddRange(this.Mime.To);
            mhtml.Cc.AddRange(this.Mime.Cc);
            mhtml.Subject = this.Subject ?? string.Empty;
            mhtml.Date = this.Mime.Date;
            MultipartRelated related = new MultipartRelated { new TextPart("html") { Text = this.ToHtml() } };
            foreach (MimePart part in this.Mime.BodyParts.OfType<MimePart>().Where(p => p.ContentId != null))
            {
                related.Add(part);
            }

            mhtml.Body = related;
            return mhtml;
        }
    }

    /// <summary>Conversions between MapiMessage, MSG and MimeMessage.</summary>
    internal static class MimeConversion
    {
        internal static MimeMessage ToMime(MapiMessage m)
        {
            MimeMessage mime = new MimeMessage();
            if (!string.IsNullOrEmpty(m.SenderEmailAddress))
            {
                mime.From.Add(new MailboxAddress(m.SenderName ?? string.Empty, m.SenderEmailAddress));
            }

            foreach (MapiRecipient r in m.Recipients)
            {
                InternetAddressList list = r.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : r.RecipientType == MapiRecipientType.MAPI_BCC ? mime.Bcc : mime.To;
                list.Add(new MailboxAddress(r.DisplayName ?? string.Empty, r.EmailAddress ?? string.Empty));
            }

            mime.Subject = m.Subject ?? string.Empty;
            mime.Date = new DateTimeOffset(m.DeliveryTime.ToUniversalTime(), TimeSpan.Zero);
            BodyBuilder builder = new BodyBuilder { TextBody = m.Body, HtmlBody = m.BodyHtml };
            foreach (MapiAttachment a in m.Attachments)
            {
                ContentType type;
                if (!ContentType.TryParse(a.MimeType ?? string.Empty, out type))
                {
                    type = new ContentType("application", "octet-stream");
                }

                MimeEntity part = (a.IsInline ? builder.LinkedResources : builder.Attachments).Add(a.LongFileName ?? "attachment", a.BinaryData ?? new byte[0], type);
                part.ContentId = a.ContentId;
            }

            MapiCalendar calendar = m.ToMapiMessageItem() as MapiCalendar;
            if (calendar != null)
            {
                builder.Attachments.Add("invite.ics", Encoding.UTF8.GetBytes(TextFormats.ToICalendar(calendar)), new ContentType("text", "calendar"));
            }

            mime.Body = builder.ToMessageBody();
            return mime;
        }

        internal static MimeMessage FromMsg(Stream stream)
        {
            using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(stream, FileAccess.Read, false))
            {
                MimeMessage mime = new MimeMessage();
                if (!string.IsNullOrEmpty(msg.Sender?.Email))
                {
                    mime.From.Add(new MailboxAddress(msg.Sender.DisplayName ?? string.Empty, msg.Sender.Email));
                }

                foreach (MsgReader.Outlook.Storage.Recipient r in msg.Recipients)
                {
                    InternetAddressList list = r.Type == MsgReader.Outlook.RecipientType.Cc ? mime.Cc : r.Type == MsgReader.Outlook.RecipientType.Bcc ? mime.Bcc : mime.To;
                    list.Add(new MailboxAddress(r.DisplayName ?? string.Empty, r.Email ?? string.Empty));
                }

                mime.Subject = msg.Subject ?? string.Empty;
                if (msg.SentOn.HasValue)
                {
                    mime.Date = msg.SentOn.Value;
                }

                BodyBuilder builder = new BodyBuilder { TextBody = msg.BodyText, HtmlBody = msg.BodyHtml };
                foreach (MsgReader.Outlook.Storage.Attachment a in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                {
                    builder.Attachments.Add(a.FileName ?? "attachment", a.Data ?? new byte[0]);
                }

                mime.Body = builder.ToMessageBody();
                return mime;
            }
        }
    }

    /// <summary>Writes MSG files with MsgKit.</summary>
    internal static class MsgWriter
    {
        internal static void WriteMail(MimeMessage mime, Stream stream)
        {
            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(from?.Address ?? string.Empty, from?.Name ?? string.Empty), mime.Subject ?? string.Empty))
            {
                AddRecipients(mime.To, email.Recipients.AddTo);
                AddRecipients(mime.Cc, email.Recipients.AddCc);
                AddRecipients(mime.Bcc, email.Recipients.AddBcc);
                email.SentOn = mime.Date.UtcDateTime;
                email.BodyText = mime.TextBody ?? string.Empty;
                email.BodyHtml = mime.HtmlBody;
                foreach (MimePart part in mime.Attachments.OfType<MimePart>())
                {
                    MemoryStream content = new MemoryStream();
                    part.Content.DecodeTo(content);
                    content.Position = 0;
                    email.Attachments.Add(content, MailMessage.FileName(part) ?? "attachment");
                }

                email.Save(stream);
            }
        }

        internal static void WriteContact(MapiContact c, Stream stream)
        {
            using (MsgKit.Contact contact = new MsgKit.Contact(new MsgKit.Sender(string.Empty, string.Empty), c.NameInfo.DisplayName ?? string.Empty))
            {
                contact.GivenName = c.NameInfo.GivenName;
                contact.MiddleName = c.NameInfo.MiddleName;
                contact.SurName = c.NameInfo.Surname;
                contact.Title = c.ProfessionalInfo.Title;
                contact.BodyText = c.Body ?? string.Empty;
                contact.Save(stream);
            }
        }

        internal static void WriteAppointment(MapiCalendar c, Stream stream)
        {
            using (MsgKit.Appointment appointment = new MsgKit.Appointment(new MsgKit.Sender(c.Organizer ?? string.Empty, string.Empty), c.Subject ?? string.Empty))
            {
                appointment.Location = c.Location;
                appointment.MeetingStart = c.StartDate;
                appointment.MeetingEnd = c.EndDate;
                appointment.BodyText = c.Body ?? string.Empty;
                appointment.Save(stream);
            }
        }

        internal static void WriteNote(string subject, string body, Stream stream)
        {
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(string.Empty, string.Empty), subject ?? string.Empty))
            {
                email.BodyText = body ?? string.Empty;
                email.Save(stream);
            }
        }

        private static void AddRecipients(InternetAddressList list, Action<string, string, MsgKit.Enums.AddressType, MsgKit.Enums.MapiObjectType, MsgKit.Enums.RecipientRowDisplayType> add)
        {
            foreach (MailboxAddress a in list.Mailboxes)
            {
                add(a.Address, a.Name ?? string.Empty, MsgKit.Enums.AddressType.Smtp, MsgKit.Enums.MapiObjectType.MAPI_MAILUSER, MsgKit.Enums.RecipientRowDisplayType.MessagingUser);
            }
        }
    }
}
