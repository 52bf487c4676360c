/*
 * Declares one operation that loads an ontology from a named file.
 */
namespace Syrerio.Genesys.Connector.Common
{
    public interface IOntology
    {
        void LoadOntology(string fileName);
    }
}
