// Part of the Aspose.Email stand-in: the small text formats written by own code (RTF of a plain
// body, vCard 3.0, iCalendar, plain text of an HTML body).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mapi;

namespace Aspose.Email
{
    /// <summary>
    /// The vCard and iCalendar writers skip any property whose value is null or empty. Unless told
    /// otherwise, they escape backslash, semicolon, comma and line breaks in values. WriteText
    /// emits UTF-8 without a byte order mark.
    /// </summary>
    internal static class TextFormats
    {
        internal static void WriteText(Stream stream, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static string HtmlToText(string html)
        {
            if (html == null)
            {
                return null;
            }

            string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", string.Empty)).Trim();
        }

        internal static string ToRtf(string text)
        {
            StringBuilder sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}\f0 ");
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    sb.Append(@"\par ");
                }
                else if (c > 127)
                {
                    sb.Append(@"\u").Append((short)c).Append('?');
                }
                else if (c != '\r')
                {
                    sb.Append(c);
                }
            }

            return sb.Append('}').ToString();
        }

        internal static string ToVCard(MapiContact c)
        {
            StringBuilder sb = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            Line(sb, "FN", c.NameInfo.DisplayName ?? string.Empty);
            Line(sb, "N", string.Join(";", Escape(c.NameInfo.Surname), Escape(c.NameInfo.GivenName), Escape(c.NameInfo.MiddleName), string.Empty, string.Empty), false);
            Line(sb, "ORG", c.ProfessionalInfo.CompanyName);
            Line(sb, "TITLE", c.ProfessionalInfo.Title);
            foreach (MapiContactElectronicAddress a in new[] { c.ElectronicAddresses.Email1, c.ElectronicAddresses.Email2, c.ElectronicAddresses.Email3 })
            {
                Line(sb, "EMAIL;TYPE=INTERNET", a.EmailAddress);
            }

            Line(sb, "TEL;TYPE=HOME", c.Telephones.HomeTelephoneNumber);
            Line(sb, "TEL;TYPE=WORK", c.Telephones.BusinessTelephoneNumber);
            Line(sb, "TEL;TYPE=CELL", c.Telephones.MobileTelephoneNumber);
            Address(sb, "HOME", c.PhysicalAddresses.HomeAddress);
            Address(sb, "WORK", c.PhysicalAddresses.WorkAddress);
            if (c.Events.Birthday != DateTime.MinValue)
            {
                Line(sb, "BDAY", c.Events.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }

            Line(sb, "NOTE", c.Body);
            return sb.Append("END:VCARD\r\n").ToString();
        }

        internal static string ToICalendar(MapiCalendar c)
        {
            StringBuilder sb = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//OLM Converter//EN\r\nBEGIN:VEVENT\r\n");
            Line(sb, "UID", Guid.NewGuid().ToString());
            Line(sb, "DTSTAMP", Utc(DateTime.UtcNow), false);
            Line(sb, "DTSTART", Utc(c.StartDate), false);
            Line(sb, "DTEND", Utc(c.EndDate), false);
            Line(sb, "SUMMARY", c.Subject);
            Line(sb, "LOCATION", c.Location);
            Line(sb, "DESCRIPTION", c.Body);
            if (!string.IsNullOrEmpty(c.Organizer))
            {
                Line(sb, "ORGANIZER", "mailto:" + c.Organizer, false);
            }

            foreach (MapiCalendarAttendee a in c.Attendees)
            {
                Line(sb, "ATTENDEE;CN=" + Escape(a.DisplayName ?? a.EmailAddress), "mailto:" + a.EmailAddress, false);
            }

            return sb.Append("END:VEVENT\r\nEND:VCALENDAR\r\n").ToString();
        }

        private static void Address(StringBuilder sb, string type, MapiContactPhysicalAddress a)
        {
            if (a.Address.Length > 0)
            {
                Line(sb, "ADR;TYPE=" + type, string.Join(";", string.Empty, string.Empty, Escape(a.Street), Escape(a.City), Escape(a.StateOrProvince), Escape(a.PostalCode), Escape(a.Country)), false);
            }
        }

        private static string Utc(DateTime date)
        {
            return date.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        private static void Line(StringBuilder sb, string name, string value, bool escape = true)
        {
            if (!string.IsNullOrEmpty(value))
            {
                sb.Append(name).Append(':').Append(escape ? Escape(value) : value).Append("\r\n");
            }
        }

        private static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
