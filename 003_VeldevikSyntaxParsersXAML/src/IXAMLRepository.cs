using System;
using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.XAML {
	/// <summary>
	///  Represents XAML parser repository.
	/// </summary>
	/// <remarks>
	///    Adds autocompletion abilitity if you use XAML parser.
	/// </remarks>
	public interface IXAMLRepository : ICodeCompletionRepository, IDisposable {
		/// <summary>
        /// Loads type info from array of types.
        /// </summary>
        /// <param name="types">Array of types used in XAML parser.</param>
        void AddTypeInfoFromTypes(Type[] types);

        /// <summary>
        /// Loads type info from type.
        /// </summary>
        /// <param name="type">Type used in XAML parser.</param>
        void AddTypeInfoFromType(Type type);

		/// <summary>
        /// Loads type information from a given xml file. The xml file must have structure 
        /// of the XAML.types.xml file.
        /// </summary>
        /// <param name="path">The path to xml file.</param>
        /// <param name="keepExisting">Keep existing or not?</param>
        void LoadTypesFromXml(string path, bool keepExisting = true);


		/// <summary>
		/// Loads type information from a given xml string. The xml must have structure 
		/// of the XAML.types.xml file.
		/// </summary>
		/// <param name="xml">The xml to load.</param>
		/// <param name="keepExisting">Keep existing or not?</param>
		void LoadTypesFromXmlString(string xml, bool keepExisting = true);

        /// <summary>
        /// Removes all type infos.
        /// </summary>
        void ClearTypeInfos();

        /// <summary>
        /// Fills e with completion items for the given tag or attribute node. position is the
        /// caret, and text is the full document text.
        /// </summary>
        void CodeCompletion(System.Drawing.Point position, CodeCompletionArgs e, ISyntaxNode node, string text);
    }
}
