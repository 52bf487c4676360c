/*
 * A SynchronizationContext subclass that adds nothing; its parameterless constructor only calls
 * the base constructor.
 */
using System.Threading;

namespace Syrerio.Genesys.Connector.MsProject
{
    class FakeSynchronizationContext : SynchronizationContext
    {
        public FakeSynchronizationContext() : base()
        {
        }
    }
}
