// Part of the Aspose.Email stand-in: the query builder records each condition registered on it
// (Or replaces its two operands with their union); GetQuery returns them joined by AND.
using System.Collections.Generic;
using Aspose.Email.Mapi;
using Aspose.Email.Tools.Search;

namespace Aspose.Email.Tools.Search
{
    /// <summary>
    /// For example, after Subject.Contains("x", true) and then From.Contains("y", false),
    /// GetQuery's text is "('Subject' Contains 'x', IgnoreCase)&amp;('From' Contains 'y')".
    /// </summary>
    public class MailQuery
    {
        internal MailQuery(string text)
        {
            this.Text = text;
        }

        internal string Text { get; }

        public override string ToString()
        {
            return this.Text;
        }
    }

    public class StringComparisonField
    {
        private readonly string name;
        private readonly List<MailQuery> conditions;

        internal StringComparisonField(string name, List<MailQuery> conditions)
        {
            this.name = name;
            this.conditions = conditions;
        }

        public MailQuery Contains(string value, bool ignoreCase)
        {
            return Register(this.conditions, "('" + this.name + "' Contains '" + value + "'" + (ignoreCase ? ", IgnoreCase" : string.Empty) + ")");
        }

        internal static MailQuery Register(List<MailQuery> conditions, string text)
        {
            MailQuery query = new MailQuery(text);
            conditions.Add(query);
            return query;
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public sealed class PersonalStorageQueryBuilder
    {
        private readonly List<MailQuery> conditions = new List<MailQuery>();

        public StringComparisonField From => new StringComparisonField("From", this.conditions);

        public StringComparisonField To => new StringComparisonField("To", this.conditions);

        public StringComparisonField Text => new StringComparisonField("Text", this.conditions);

        public StringComparisonField Subject => new StringComparisonField("Subject", this.conditions);

        public MailQuery Or(MailQuery left, MailQuery right)
        {
            this.conditions.Remove(left);
            this.conditions.Remove(right);
            return StringComparisonField.Register(this.conditions, "(" + left + " | " + right + ")");
        }

        public MailQuery HasFlags(MapiMessageFlags flags)
        {
            return StringComparisonField.Register(this.conditions, "('Flags' Has " + flags + ")");
        }

        public MailQuery HasNoFlags(MapiMessageFlags flags)
        {
            return StringComparisonField.Register(this.conditions, "('Flags' HasNo " + flags + ")");
        }

        public MailQuery GetQuery()
        {
            return new MailQuery(string.Join("&", this.conditions));
        }
    }
}
