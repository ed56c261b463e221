// Stand-in for the MAPI item model of the commercial Aspose.Email library (not served): the
// message, its recipients and attachments, and the contact, appointment, task, journal and note
// items, with the members this project calls. Saving hands on to MimeKit and MsgKit
// (MailMessage.cs, TextFormats.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Email.Mapi
{
    /// <summary>What ToMapiMessageItem gives: the message itself or the item it carries.</summary>
    public interface IMapiMessageItem
    {
        string Subject { get; }

        string Body { get; }
    }

    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_NONE = 0,
        MSGFLAG_READ = 0x1,
        MSGFLAG_UNMODIFIED = 0x2,
        MSGFLAG_SUBMIT = 0x4,
        MSGFLAG_UNSENT = 0x8,
        MSGFLAG_HASATTACH = 0x10,
    }

    public enum MapiRecipientType
    {
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3,
    }

    public class MapiRecipient
    {
        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiAttachment
    {
        public string LongFileName { get; set; }

        public string MimeType { get; set; }

        public string ContentId { get; set; }

        public byte[] BinaryData { get; set; }

        public bool IsInline => !string.IsNullOrEmpty(this.ContentId);
    }

    public class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    /// <summary>A message read from an archive, fully loaded: it outlives its storage.</summary>
    public class MapiMessage : IMapiMessageItem
    {
        public string Subject { get; set; }

        public DateTime DeliveryTime { get; set; }

        public string SenderName { get; set; }

        public string SenderEmailAddress { get; set; }

        public string SentRepresentingName { get; set; }

        public string SentRepresentingEmailAddress { get; set; }

        /// <summary>
        /// This returns exactly what SentRepresentingEmailAddress holds, with no conversion.
        /// Aspose.Email keeps the SMTP address as a property of its own, apart from the possibly
        /// non-SMTP email address.
        /// </summary>
        public string SentRepresentingSmtpAddress => this.SentRepresentingEmailAddress;

        /// <summary>
        /// The value is rebuilt on each read from the recipient list. It joins each display name,
        /// or the address when the name is empty, with "; ". Aspose.Email reads the display
        /// property stored in the message, so the two can differ.
        /// </summary>
        public string DisplayTo => this.Display(MapiRecipientType.MAPI_TO);

        public string DisplayCc => this.Display(MapiRecipientType.MAPI_CC);

        public string DisplayBcc => this.Display(MapiRecipientType.MAPI_BCC);

        public string Body { get; set; }

        public string BodyHtml { get; set; }

        /// <summary>The plain body as a minimal RTF document.</summary>
        public string BodyRtf => TextFormats.ToRtf(this.Body);

        public MapiMessageFlags Flags { get; set; }

        public string MessageClass { get; set; } = "IPM.Note";

        public List<MapiRecipient> Recipients { get; } = new List<MapiRecipient>();

        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();

        /// <summary>The contact, appointment, task or note this message carries, if any.</summary>
        internal IMapiMessageItem Item { get; set; }

        public IMapiMessageItem ToMapiMessageItem()
        {
            return this.Item ?? this;
        }

        /// <summary>
        /// The options are ignored, so ConvertAsTnef has no effect in this stub. Aspose.Email
        /// honours that setting when converting.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            return new MailMessage(MimeConversion.ToMime(this));
        }

        private string Display(MapiRecipientType type)
        {
            return string.Join("; ", this.Recipients.Where(r => r.RecipientType == type)
                .Select(r => string.IsNullOrEmpty(r.DisplayName) ? r.EmailAddress : r.DisplayName));
        }
    }

    public enum ContactSaveFormat
    {
        Msg,
        VCard,
    }

    public enum NoteSaveFormat
    {
        Msg,
    }

    public enum MapiContactGender
    {
        Unspecified,
        Female,
        Male,
    }

    public enum MapiSensitivity
    {
        None,
        Personal,
        Private,
        Confidential,
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }

        public string GivenName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }

        public string Initials { get; set; }
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; }

        public string CompanyName { get; set; }

        public string OfficeLocation { get; set; }

        public string ManagerName { get; set; }

        public string Assistant { get; set; }

        public string DepartmentName { get; set; }

        public string Profession { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string BusinessHomePage { get; set; }

        public MapiContactGender Gender { get; set; }

        public string Language { get; set; }

        public string FreeBusyLocation { get; set; }

        public string SpouseName { get; set; }

        public string[] Children { get; set; }

        public string ReferredByName { get; set; }

        public string OrganizationalIdNumber { get; set; }

        public string Account { get; set; }

        public string Hobbies { get; set; }
    }

    public class MapiContactEventPropertySet
    {
        public DateTime Birthday { get; set; }

        public DateTime WeddingAnniversary { get; set; }
    }

    public class MapiContactElectronicAddress
    {
        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public string FaxNumber { get; set; }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email2 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email3 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string PrimaryTelephoneNumber { get; set; }

        public string HomeTelephoneNumber { get; set; }

        public string Home2TelephoneNumber { get; set; }

        public string MobileTelephoneNumber { get; set; }

        public string PagerTelephoneNumber { get; set; }

        public string CompanyMainTelephoneNumber { get; set; }

        public string BusinessTelephoneNumber { get; set; }

        public string Business2TelephoneNumber { get; set; }

        public string AssistantTelephoneNumber { get; set; }

        public string OtherTelephoneNumber { get; set; }

        public string CallbackTelephoneNumber { get; set; }

        public string CarTelephoneNumber { get; set; }

        public string IsdnNumber { get; set; }

        public string TtyTddPhoneNumber { get; set; }

        public string TelexNumber { get; set; }
    }

    public class MapiContactPhysicalAddress
    {
        public string Street { get; set; }

        public string PostOfficeBox { get; set; }

        public string City { get; set; }

        public string StateOrProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        /// <summary>The whole address on one line.</summary>
        public string Address => string.Join(", ", new[] { this.Street, this.City, this.StateOrProvince, this.PostalCode, this.Country }
            .Where(s => !string.IsNullOrEmpty(s)));
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress OtherAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactOtherPropertySet
    {
        public string UserField1 { get; set; }

        public string UserField2 { get; set; }

        public string UserField3 { get; set; }

        public string UserField4 { get; set; }
    }

    public class MapiContact : IMapiMessageItem
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();

        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();

        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();

        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();

        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();

        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();

        public MapiContactOtherPropertySet OtherFields { get; } = new MapiContactOtherPropertySet();

        public string Subject => this.NameInfo.DisplayName;

        public string Body { get; set; }

        public string Mileage { get; set; }

        public string Billing { get; set; }

        public MapiSensitivity Sensitivity { get; set; }

        public string[] Categories { get; set; } = new string[0];

        public string[] Companies { get; set; } = new string[0];

        public void Save(string path, ContactSaveFormat format)
        {
            using (FileStream fs = File.Create(path))
            {
                this.Save(fs, format);
            }
        }

        public void Save(Stream stream, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.VCard)
            {
                TextFormats.WriteText(stream, TextFormats.ToVCard(this));
            }
            else
            {
                // The MSG written by this stub carries only the display, given, middle and
                // surnames, the title and the body. Telephones, addresses, events and the other
                // property sets are dropped, while Aspose.Email writes them into the MSG.
                MsgWriter.WriteContact(this, stream);
            }
        }
    }

    public class MapiCalendarAttendee
    {
        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public string Location { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Organizer { get; set; }

        public List<MapiCalendarAttendee> Attendees { get; } = new List<MapiCalendarAttendee>();

        public void Save(string path, Calendar.AppointmentSaveFormat format)
        {
            using (FileStream fs = File.Create(path))
            {
                this.Save(fs, format);
            }
        }

        public void Save(Stream stream, Calendar.AppointmentSaveFormat format)
        {
            if (format == Calendar.AppointmentSaveFormat.Ics)
            {
                TextFormats.WriteText(stream, TextFormats.ToICalendar(this));
            }
            else
            {
                // The MSG written by this stub holds the organizer, subject, location, start, end
                // and body only; the Attendees list is not written. Aspose.Email includes the
                // attendees as recipients.
                MsgWriter.WriteAppointment(this, stream);
            }
        }
    }

    public class MapiTask : IMapiMessageItem
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime DueDate { get; set; }
    }

    public class MapiJournal : IMapiMessageItem
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        /// <summary>Writes the journal entry as MSG.</summary>
        public void Save(Stream stream)
        {
            MsgWriter.WriteNote(this.Subject, this.Body, stream);
        }
    }

    public class MapiNote : IMapiMessageItem
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public void Save(Stream stream, NoteSaveFormat format)
        {
            MsgWriter.WriteNote(this.Subject, this.Body, stream);
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Msg,
        Ics,
    }
}
