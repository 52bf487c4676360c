/*
 * Pairs an entity with a start date so the two travel together, as in the in-progress list filled
 * by the dashboard status step.
 */
using System;
using Syrerio.Genesys.Client;

namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    internal class EntityStartDate
    {
        #region Variables
        public IEntity Entity;
        public DateTime StartDate;
        #endregion

        #region Constructor 
        public EntityStartDate(IEntity entity, DateTime startDate)
        {
            Entity = entity;
            StartDate = startDate;
        }
        #endregion
    }
}
