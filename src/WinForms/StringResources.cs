/*
 * Keeps the filter form's fixed texts as constants: message-box texts, save-dialog filters with
 * their matching extensions, and the pieces used to build a unique file name. Because they are
 * const, their values are compiled into each place that uses them.
 */
namespace DorneRex
{
    /// <summary>The texts of the filter form: messages, save-dialog filters, extensions and the unique-name pattern.</summary>
    public static class StringResources
    {
        public const string InfoMsg = "OLM Filter";

        /// <summary>
        /// Each Txt_Err text is the message for one missing or wrong input on the form.
        /// </summary>
        public const string Txt_Err_Valid_Type = "Choose the field to filter by: To, From, Subject or Body.";

        public const string Txt_Err_To_Field = "Enter the text to look for in the To field.";

        public const string Txt_Err_From_Field = "Enter the text to look for in the From field.";

        public const string Txt_Err_Sub_Field = "Enter the text to look for in the Subject.";

        public const string Txt_Err_Msg_Body = "Enter the text to look for in the message body.";

        public const string Txt_Err_Valid_Date_or_Range = "Choose a valid date or date range.";

        public const string Txt_Err_Valid_Filter = "Tick at least one folder to filter.";

        /// <summary>
        /// The leading space separates it from the text put before it, as in "12 message(s) found."
        /// </summary>
        public const string Txt_Int_FilterCompletedMsg = " message(s) found.";

        public const string Txt_Int_FilterNoMatchMsg = "No message matches the filter.";

        public const string Txt_Err_SelMsg = "Tick at least one message to save.";

        public const string Txt_Err_SelRw = "Select a message first.";

        public const string Txt_Err_OpenMsg = "Select a message to open.";

        public const string Txt_Err_Sub = "No Subject";

        /// <summary>
        /// Save-dialog filters take the form "description|pattern"; each pattern here matches one
        /// of the extension constants below, so keep the two in step.
        /// </summary>
        public const string Txt_EML = "EML files (*.eml)|*.eml";

        public const string Txt_MSG = "MSG files (*.msg)|*.msg";

        public const string Txt_RTF = "RTF files (*.rtf)|*.rtf";

        public const string Txt_HTML = "HTML files (*.html)|*.html";

        public const string Txt_MHTML = "MHTML files (*.mht)|*.mht";

        /// <summary>
        /// Extensions carry the leading dot, as Path.GetExtension returns them.
        /// </summary>
        public const string Txt_ExtEML = ".eml";

        public const string Txt_ExtMSG = ".msg";

        public const string Txt_ExtRTF = ".rtf";

        public const string Txt_ExtHTM = ".html";

        public const string Txt_ExtMHT = ".mht";

        /// <summary>A counter at the end of a name, "name (3)"; group 1 is the number.</summary>
        public const string Txt_Str_Count = @"\((\d+)\)$";

        /// <summary>
        /// Together with Txt_Str_Rear_Brack, wraps a counter, as in "(3)"; these are the same
        /// brackets that the counter pattern matches.
        /// </summary>
        public const string Txt_Str_Front_Brack = "(";

        public const string Txt_Str_Rear_Brack = ")";

        /// <summary>{0} name, {3} separator, {1} counter, {2} extension: "name (2).eml".</summary>
        public const string Txt_FilePath_Format = "{0}{3}({1}){2}";
    }
}
