// Part of the Aspose.Email stand-in: turns one item element of an OLM XML file (an email,
// contact, appointment, task or note) into a MapiMessage, with the item it carries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Olm
{
    /// <summary>
    /// Read dispatches on the item element's local name. Contact, appointment, task and note each
    /// get their own reader, and every other name is read as an email, whose attachment bytes are
    /// fetched through readEntry by their URL. A date that is missing or cannot be parsed becomes
    /// DateTime.MinValue. Dates are parsed with the invariant culture and taken as UTC.
    /// </summary>
    internal static class OlmItemReader
    {
        internal static bool IsItemList(string rootName)
        {
            return rootName == "emails" || rootName == "contacts" || rootName == "appointments" || rootName == "tasks" || rootName == "notes";
        }

        internal static MapiMessage Read(XElement item, Func<string, byte[]> readEntry)
        {
            switch (item.Name.LocalName)
            {
                case "contact":
                    return ReadContact(item);
                case "appointment":
                    return ReadAppointment(item);
                case "task":
                    return ReadTask(item);
                case "note":
                    return ReadNote(item);
                default:
                    return ReadEmail(item, readEntry);
            }
        }

        private static MapiMessage ReadEmail(XElement e, Func<string, byte[]> readEntry)
        {
            MapiMessage m = new MapiMessage
            {
                Subject = Text(e, "OPFMessageCopySubject"),
                DeliveryTime = Date(e, "OPFMessageCopyReceivedTime") ?? Date(e, "OPFMessageCopySentTime") ?? DateTime.MinValue,
                BodyHtml = Text(e, "OPFMessageCopyHTMLBody"),
            };
            m.Body = Text(e, "OPFMessageCopyBody") ?? TextFormats.HtmlToText(m.BodyHtml);

            XElement from = Addresses(e, "OPFMessageCopyFromAddresses").FirstOrDefault();
            XElement sender = Addresses(e, "OPFMessageCopySenderAddress").FirstOrDefault() ?? from;
            m.SentRepresentingName = (string)from?.Attribute("OPFContactEmailAddressName");
            m.SentRepresentingEmailAddress = (string)from?.Attribute("OPFContactEmailAddressAddress");
            m.SenderName = (string)sender?.Attribute("OPFContactEmailAddressName");
            m.SenderEmailAddress = (string)sender?.Attribute("OPFContactEmailAddressAddress");

            AddRecipients(m, e, "OPFMessageCopyToAddresses", MapiRecipientType.MAPI_TO);
            AddRecipients(m, e, "OPFMessageCopyCCAddresses", MapiRecipientType.MAPI_CC);
            AddRecipients(m, e, "OPFMessageCopyBCCAddresses", MapiRecipientType.MAPI_BCC);

            XElement list = e.Element("OPFMessageCopyAttachmentList");
            if (list != null)
            {
                foreach (XElement a in list.Elements("messageAttachment"))
                {
                    string url = (string)a.Attribute("OPFAttachmentURL");
                    m.Attachments.Add(new MapiAttachment
                    {
                        LongFileName = (string)a.Attribute("OPFAttachmentName"),
                        MimeType = (string)a.Attribute("OPFAttachmentContentType"),
                        ContentId = (string)a.Attribute("OPFAttachmentContentID"),
                        BinaryData = string.IsNullOrEmpty(url) ? new byte[0] : readEntry(url),
                    });
                }
            }

            string read = Text(e, "OPFMessageGetIsRead");
            if (read == "1" || string.Equals(read, "true", StringComparison.OrdinalIgnoreCase))
            {
                m.Flags |= MapiMessageFlags.MSGFLAG_READ;
            }

            if (m.Attachments.Count > 0)
            {
                m.Flags |= MapiMessageFlags.MSGFLAG_HASATTACH;
            }

            return m;
        }

        private static MapiMessage ReadContact(XElement e)
        {
            MapiContact c = new MapiContact { Body = Text(e, "OPFContactCopyNotesPlain") };
            c.NameInfo.GivenName = Text(e, "OPFContactCopyFirstName");
            c.NameInfo.MiddleName = Text(e, "OPFContactCopyMiddleName");
            c.NameInfo.Surname = Text(e, "OPFContactCopyLastName");
            c.NameInfo.DisplayName = Text(e, "OPFContactCopyDisplayName")
                ?? string.Join(" ", new[] { c.NameInfo.GivenName, c.NameInfo.Surname }.Where(s => !string.IsNullOrEmpty(s)));
            c.ProfessionalInfo.Title = Text(e, "OPFContactCopyBusinessTitle");
            c.ProfessionalInfo.CompanyName = Text(e, "OPFContactCopyBusinessCompany");
            c.ProfessionalInfo.DepartmentName = Text(e, "OPFContactCopyBusinessDepartment");
            if (c.ProfessionalInfo.CompanyName != null)
            {
                c.Companies = new[] { c.ProfessionalInfo.CompanyName };
            }

            c.PersonalInfo.BusinessHomePage = Text(e, "OPFContactCopyBusinessHomePage");
            c.Events.Birthday = Date(e, "OPFContactCopyBirthday") ?? DateTime.MinValue;
            c.Events.WeddingAnniversary = Date(e, "OPFContactCopyAnniversary") ?? DateTime.MinValue;

            MapiContactElectronicAddress[] emails = { c.ElectronicAddresses.Email1, c.ElectronicAddresses.Email2, c.ElectronicAddresses.Email3 };
            int i = 0;
            foreach (XElement a in e.Elements("OPFContactCopyEmailAddressList").Elements().Take(emails.Length))
            {
                emails[i].EmailAddress = (string)a.Attribute("OPFContactEmailAddressAddress");
                emails[i++].DisplayName = c.NameInfo.DisplayName;
            }

            c.ElectronicAddresses.BusinessFax.FaxNumber = Text(e, "OPFContactCopyBusinessFax");
            c.Telephones.HomeTelephoneNumber = Text(e, "OPFContactCopyHomePhone");
            c.Telephones.BusinessTelephoneNumber = Text(e, "OPFContactCopyBusinessPhone");
            c.Telephones.MobileTelephoneNumber = Text(e, "OPFContactCopyCellPhone");
            ReadAddress(c.PhysicalAddresses.HomeAddress, e, "Home");
            ReadAddress(c.PhysicalAddresses.WorkAddress, e, "Business");

            MapiMessage m = new MapiMessage { MessageClass = "IPM.Contact", Subject = c.NameInfo.DisplayName, Body = c.Body, Item = c };
            m.SenderEmailAddress = m.SentRepresentingEmailAddress = c.ElectronicAddresses.Email1.EmailAddress;
            m.SenderName = m.SentRepresentingName = c.NameInfo.DisplayName;
            return m;
        }

        private static void ReadAddress(MapiContactPhysicalAddress address, XElement e, string prefix)
        {
            address.Street = Text(e, "OPFContactCopy" + prefix + "StreetAddress");
            address.City = Text(e, "OPFContactCopy" + prefix + "City");
            address.StateOrProvince = Text(e, "OPFContactCopy" + prefix + "State");
            address.PostalCode = Text(e, "OPFContactCopy" + prefix + "Zip");
            address.Country = address.CountryCode = Text(e, "OPFContactCopy" + prefix + "Country");
        }

        private static MapiMessage ReadAppointment(XElement e)
        {
            MapiCalendar c = new MapiCalendar
            {
                Subject = Text(e, "OPFCalendarEventCopySummary"),
                Body = Text(e, "OPFCalendarEventCopyDescriptionPlain") ?? TextFormats.HtmlToText(Text(e, "OPFCalendarEventCopyDescription")),
                Location = Text(e, "OPFCalendarEventCopyLocation"),
                StartDate = Date(e, "OPFCalendarEventCopyStartTime") ?? DateTime.MinValue,
                EndDate = Date(e, "OPFCalendarEventCopyEndTime") ?? DateTime.MinValue,
                Organizer = Text(e, "OPFCalendarEventCopyOrganizer"),
            };
            foreach (XElement a in e.Elements("OPFCalendarEventCopyAttendeeList").Elements())
            {
                c.Attendees.Add(new MapiCalendarAttendee
                {
                    EmailAddress = (string)a.Attribute("OPFCalendarAttendeeAddress"),
                    DisplayName = (string)a.Attribute("OPFCalendarAttendeeName"),
                });
            }

            MapiMessage m = new MapiMessage { MessageClass = "IPM.Appointment", Subject = c.Subject, Body = c.Body, DeliveryTime = c.StartDate, Item = c };
            m.SenderEmailAddress = m.SentRepresentingEmailAddress = c.Organizer;
            foreach (MapiCalendarAttendee a in c.Attendees)
            {
                m.Recipients.Add(new MapiRecipient { EmailAddress = a.EmailAddress, DisplayName = a.DisplayName, RecipientType = MapiRecipientType.MAPI_TO });
            }

            return m;
        }

        private static MapiMessage ReadTask(XElement e)
        {
            MapiTask t = new MapiTask
            {
                Subject = Text(e, "OPFTaskCopyName"),
                Body = Text(e, "OPFTaskCopyNotePlain"),
                StartDate = Date(e, "OPFTaskCopyStartDateTime") ?? DateTime.MinValue,
                DueDate = Date(e, "OPFTaskCopyDueDateTime") ?? DateTime.MinValue,
            };
            return new MapiMessage { MessageClass = "IPM.Task", Subject = t.Subject, Body = t.Body, DeliveryTime = t.StartDate, Item = t };
        }

        private static MapiMessage ReadNote(XElement e)
        {
            MapiNote n = new MapiNote { Subject = Text(e, "OPFNoteCopyTitle"), Body = Text(e, "OPFNoteCopyText") };
            DateTime created = Date(e, "OPFNoteCopyCreationDate") ?? DateTime.MinValue;
            return new MapiMessage { MessageClass = "IPM.StickyNote", Subject = n.Subject, Body = n.Body, DeliveryTime = created, Item = n };
        }

        private static IEnumerable<XElement> Addresses(XElement e, string name)
        {
            return e.Elements(name).Elements("emailAddress");
        }

        private static void AddRecipients(MapiMessage m, XElement e, string name, MapiRecipientType type)
        {
            foreach (XElement a in Addresses(e, name))
            {
                m.Recipients.Add(new MapiRecipient
                {
                    EmailAddress = (string)a.Attribute("OPFContactEmailAddressAddress"),
                    DisplayName = (string)a.Attribute("OPFContactEmailAddressName"),
                    RecipientType = type,
                });
            }
        }

        private static string Text(XElement e, string name)
        {
            return (string)e.Element(name);
        }

        private static DateTime? Date(XElement e, string name)
        {
            DateTime value;
            string text = Text(e, name);
            if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out value))
            {
                return value;
            }

            return null;
        }
    }
}
