using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;

namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    /// <summary>
    /// Collects the same counts as the test activity class, but over verification events and
    /// without an accomplishment count.
    /// </summary>
    internal class VerificationEventInformation : ExtendedDashBoardEntity
    {
        #region Constructor 
        internal VerificationEventInformation(IProject project)
            : base(project)
        {
            GetData_VerificationEvents();
        }
        #endregion

        #region Private Methods
        private void GetData_VerificationEvents()
        {
            this.TotalCount = 0;
            this.UnassignedCount = 0;
            this.EmploysCount = 0;
            this.NotStartedCount = 0;
            this.InProgessCount = 0;
            this.CompletedCount = 0;
            this.StatusUnknownCount = 0;

            // The sentinels are replaced by the first parsed start date; with no start dates they
            // stay as they are.
            MinimumStartDate = new DateTime(3000, 1, 1);
            MaximumStartDate = new DateTime(1000, 1, 1);
            AssignedToOrganizationHash = new Dictionary<IEntity, int>();
            StartCountPerIncrement = new Dictionary<string, IncrementOfYear>();
            InProgress = new List<EntityStartDate>();
            ThisIncrement = new List<EntityStartDate>();
            NextIncrement = new List<EntityStartDate>();

            // Must come before the loop so start dates can be put in the current and next
            // increment.
            SetCurrentAndNextIncrement();

            IEntities entities = Project.GetFolder(EntityDefinitionConstants.VerificationEvent).GetAllEntities();
            foreach (IEntity entity in entities)
            {
                TotalCount++;
                //This is needed for ICDM older projects and they won't have these relationships in the new version.
                //Therfore, it causes crash with this code. 
                if (!NewerSchemaVersion)
                {
                    IncrementAssignedToCount(entity);
                    IncrementEmploysCount(entity);
                }

                CalculateStatusPerAttibuteValue(entity);
            }
        }

        internal override void IncrementAssignedToCount(IEntity entity)
        {
            bool assignedTo = false;
            //for each org that is assigned to the verification event increment
            foreach (IEntity organization in entity.GetRelationshipTargets(RelationDefinitionConstants.assignedto, EntityDefinitionConstants.Organization, true))
            {
                if (!assignedTo)
                {
                    assignedTo = true;
                }

                if (!AssignedToOrganizationHash.ContainsKey(organization))
                {
                    AssignedToOrganizationHash.Add(organization, 1);
                }
                else
                {
                    AssignedToOrganizationHash[organization]++;
                }
            }

            if (!assignedTo)
            {
                UnassignedCount++;
            }

        }

        internal override void IncrementEmploysCount(IEntity entity)
        {
            // Here employs points at test procedures, not test configurations as it does for test
            // activities.
            if (entity.GetRelationshipTargets(RelationDefinitionConstants.employs, EntityDefinitionConstants.TestProcedure, true).Any())
            {
                EmploysCount++;
            }
        }

        /// <summary>
        /// Calcuate the status of the entity based on the start date and end date and increment the
        /// appropriate variable
        /// </summary>
        /// <param name="entity"></param>
        internal override void CalculateStatusPerAttibuteValue(IEntity entity)
        {
            String startDate;
            String endDate;
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now;

            //What is the start date of this entity?
            startDate = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationEvent_startDate);
            //What is the end date of this entity?
            endDate = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationEvent_endDate);

            if (!String.IsNullOrEmpty(startDate))
            {
                // Throws on text that is not a date, which aborts the whole constructor.
                start = DateTime.Parse(startDate);
            }

            if (!String.IsNullOrEmpty(endDate))
            {
                end = DateTime.Parse(endDate);
            }


            //Is this in progress?
            if ((!String.IsNullOrEmpty(startDate)) &&
                (!String.IsNullOrEmpty(endDate)) &&
                (start < DateTime.Now) &&
                (end > DateTime.Now))
            {
                InProgessCount++;
                InProgress.Add(new EntityStartDate(entity, start));

            }//Is this not started?
            else if ((!String.IsNullOrEmpty(startDate)) && (start > DateTime.Now))
            {
                NotStartedCount++;
            }//Is this complete?
            else if ((!String.IsNullOrEmpty(endDate)) && (end < DateTime.Now))
            {
                CompletedCount++;
            }
            else
            {
                StatusUnknownCount++;
            }


            if (!String.IsNullOrEmpty(startDate))
            {
                //Is this a new minimum start date
                if (start < MinimumStartDate)
                {
                    MinimumStartDate = start;
                }

                //Is this a new maximum start date
                if (start > MaximumStartDate)
                {
                    MaximumStartDate = start;
                }

                SetEntityStartCountPerIncrement(entity, start);
            }
        }
        #endregion
    }
}
