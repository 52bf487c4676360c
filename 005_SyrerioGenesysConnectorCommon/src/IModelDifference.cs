/*
 * Declares a model difference with display text and an Apply call returning a bool.
 */
namespace Syrerio.Genesys.Connector.Common
{
    public interface IModelDifference
    {
        string DifferenceDisplayString { get; }

        bool Apply();
    }
}
