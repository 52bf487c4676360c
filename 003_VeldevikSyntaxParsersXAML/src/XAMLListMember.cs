using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.XAML
{
    /// <summary>
    /// Class for <see cref="ListMember"/> extended by XAML specific information.
    /// </summary>
    public class XAMLListMember : ListMember
    {
        /// <summary>
        /// The full description.
        /// </summary>
        protected readonly bool FullDescription = true;

        /// <summary>
        /// Initializes a new instance of the <see cref='XAMLListMember'/> class.
        /// </summary>
        public XAMLListMember()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='XAMLListMember'/> class.
        /// </summary>
        /// <param name="owner">The owner of the class.</param>
        /// <param name="fullDescription">Full description.</param>
        public XAMLListMember(IListMembers owner, bool fullDescription)
            : base(owner)
        {
            FullDescription = fullDescription;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public override string Description
        {
            get
            {
                // Qualifier items show only the base description.
                if (Attributes.HasFlag(StatementAttributes.Qualifier))
                    return base.Description;

                string desc = Desc;

                if (FullDescription)
                {
                    if (base.Description == string.Empty)
                        return desc;

                    // With HTML formatting, the line breaks are replaced by the break tag;
                    // otherwise a CRLF separates the parts.
                    bool useHtml = Owner is ICodeCompletionProvider provider && provider.UseHtmlFormatting;

                    return desc + (useHtml
                        ? SyntaxConsts.DefaultBrTag + base.Description.Replace("\r\n", SyntaxConsts.DefaultBrTag)
                        : "\r\n" + base.Description);
                }

                // Reached only without full description, where Desc is always empty, so the base
                // description is returned.
                return desc != string.Empty ? desc : base.Description;
            }
        }

        /// <summary>
        /// Gets the desciption.
        /// </summary>
        /// <value>
        /// The desciption.
        /// </value>
        protected virtual string Desc
        {
            get
            {
                // Empty without full description, so callers then fall back to the base
                // description.
                return !FullDescription ? string.Empty : JoinWithSpace(Qualifier, DataType, DisplayText);
            }
        }
    }
}
