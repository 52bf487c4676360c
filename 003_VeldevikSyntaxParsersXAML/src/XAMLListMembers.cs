using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.XAML
{
	/// <summary>
    /// Class that represents members for the <see cref="XAMLListMember"/> class.
	/// </summary>
    public class XAMLListMembers : Syntax.CodeCompletion.ListMembers
	{
        /// <summary>
        /// Initializes a new instance of the <see cref='XAMLListMembers'/> class.
        /// </summary>
        public XAMLListMembers()
        {
		}
	}
}
