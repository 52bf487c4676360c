/*
 * Holds a form's identifier, file name and open mode as read-only properties, each set once by the
 * constructor.
 */
namespace Veldevik.Editor.Roslyn
{
    public class FormNodeData
    {
        public FormNodeData(string formId, string fileName, FormOpenMode openMode)
        {
            FormId = formId;
            FileName = fileName;
            OpenMode = openMode;
        }

        public string FileName { get; private set; }

        public string FormId { get; private set; }

        public FormOpenMode OpenMode { get; private set; }
    }
}
