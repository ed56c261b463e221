// Part of the Aspose.Email stand-in: writes messages to an mbox file in the mboxrd variant
// (each "From " line of a body, with any ">" before it, gets one more ">").
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    /// <summary>
    /// WriteMessage writes a "From sender date" separator (MAILER-DAEMON if there is no sender,
    /// date in UTC) before the MIME text with Unix newlines, and ends each message with a blank
    /// line; Dispose flushes and closes the stream unless leaveOpen.
    /// </summary>
    public class MboxrdStorageWriter : IDisposable
    {
        private static readonly Regex FromLine = new Regex("^(>*From )", RegexOptions.Multiline);
        private readonly StreamWriter writer;
        private readonly bool leaveOpen;
        private bool disposed;

        public MboxrdStorageWriter(Stream stream, bool leaveOpen)
        {
            this.writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false)) { NewLine = "\n" };
            this.leaveOpen = leaveOpen;
        }

        public void WriteMessage(MailMessage message)
        {
            MemoryStream eml = new MemoryStream();
            message.Mime.WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, eml);
            string text = new StreamReader(new MemoryStream(eml.ToArray())).ReadToEnd();
            string sender = message.Mime.From.Mailboxes.Select(m => m.Address).FirstOrDefault();
            this.writer.WriteLine("From " + (string.IsNullOrEmpty(sender) ? "MAILER-DAEMON" : sender) + " "
                + message.Mime.Date.UtcDateTime.ToString("ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture));
            this.writer.Write(FromLine.Replace(text, ">$1"));
            this.writer.WriteLine(text.EndsWith("\n", StringComparison.Ordinal) ? string.Empty : "\n");
        }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.writer.Flush();
            if (!this.leaveOpen)
            {
                this.writer.Dispose();
            }
        }
    }
}
