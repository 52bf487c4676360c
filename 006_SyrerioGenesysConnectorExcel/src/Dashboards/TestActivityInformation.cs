/*
 * Gathers dashboard statistics for every test activity in the project and draws one chart from
 * them. The constructor resets the inherited counters and collections. It then walks each entity
 * in the test activity folder, counting organization assignments, employs links, accomplishes
 * links and a status taken from the entity's dates. The status step also tracks the earliest and
 * latest start dates and passes each dated entity to the inherited per-increment counter.
 * WriteSectionAccomplishes reads Accomplishes and TotalCount, so it depends on the constructor's
 * scan having finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Microsoft.Office.Tools.Excel;

namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    internal class TestActivityInformation : ExtendedDashBoardEntity
    {
        #region Variables
        /// <summary>
        /// Number of test activities with at least one accomplishes link to a verification event,
        /// set during construction.
        /// </summary>
        internal int Accomplishes { get; set; }
        #endregion

        #region Constructor 
        internal TestActivityInformation(IProject project)
            : base(project)
        {
            // The whole scan runs here, so every count is ready as soon as the object exists.
            GetTestActivitiyData();
        }
        #endregion

        #region Private Methods
        private void GetTestActivitiyData()
        {
            IRelationDefinition relDef = Project.Schema.GetRelationDefinition(RelationDefinitionConstants.accomplishes);
            IEntityDefinition entityDef = Project.Schema.GetEntityDefinition(EntityDefinitionConstants.VerificationEvent);
            // Zeroed before the loop so each entity adds exactly once to TotalCount and once to a
            // single status bucket.
            this.TotalCount = 0;
            this.UnassignedCount = 0;
            this.EmploysCount = 0;
            this.NotStartedCount = 0;
            this.InProgessCount = 0;
            this.CompletedCount = 0;
            this.StatusUnknownCount = 0;

            // The first parsed start date is below 3000 and above 1000, so it replaces both
            // bounds. If no entity has a start date, the bounds keep these values.
            MinimumStartDate = new DateTime(3000, 1, 1);
            MaximumStartDate = new DateTime(1000, 1, 1);

            AssignedToOrganizationHash = new Dictionary<IEntity, int>();
            StartCountPerIncrement = new Dictionary<string, IncrementOfYear>();
            InProgress = new List<EntityStartDate>();
            ThisIncrement = new List<EntityStartDate>();
            NextIncrement = new List<EntityStartDate>();

            // Called after the increment collections are created and before any entity reaches the
            // status step that fills them.
            SetCurrentAndNextIncrement();

            IEntities entities = Project.GetFolder(EntityDefinitionConstants.TestActivity).GetAllEntities();
            foreach (IEntity entity in entities)
            {
                // Every entity passes through all four counters in turn, with the status step
                // last.
                TotalCount++;
                IncrementAssignedToCount(entity);
                IncrementEmploysCount(entity);
                IncrementAccomplishesCount(entity);
                CalculateStatusPerAttibuteValue(entity);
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
            // These defaults are only compared when the matching string is non-empty, so the
            // default value never decides a status.
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now;

            //What is the start date of this entity?
            startDate = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.TestActivity_startDate);
            //What is the end date of this entity?
            endDate = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.TestActivity_endDate);

            if (!String.IsNullOrEmpty(startDate))
            {
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read, which aborts the whole scan.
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
                // This branch needs both dates, with start before now and end after now. With
                // start yesterday and end tomorrow, the entity lands here. With start tomorrow and
                // end yesterday, it falls through to not started.
                InProgessCount++;
                InProgress.Add(new EntityStartDate(entity, start));

            }//Is this not started?
            else if ((!String.IsNullOrEmpty(startDate)) && (start > DateTime.Now))
            {
                // The start is in the future, and the end date is not checked at all.
                NotStartedCount++;
            }//Is this complete?
            else if ((!String.IsNullOrEmpty(endDate)) && (end < DateTime.Now))
            {
                // Only an end date is needed here, so an entity with just a past end date counts
                // as completed.
                CompletedCount++;
            }
            else
            {
                // Covers an entity with no dates, a past start with no end, or a future end with
                // no start.
                StatusUnknownCount++;
            }


            // Only entities with a start date move the min/max range and reach the per-increment
            // counts. Entities without one still get a status.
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

        internal override void IncrementAssignedToCount(IEntity entity)
        {
            // Stays false when the relationship returns no organizations, which is the only case
            // that increments UnassignedCount.
            bool assignedTo = false;
            //for each org that is assigned to the test activity increment
            foreach (IEntity organization in entity.GetRelationshipTargets(RelationDefinitionConstants.assignedto, EntityDefinitionConstants.Organization, true))
            {
                if (!assignedTo)
                {
                    assignedTo = true;
                }

                // Keyed by organization entity, so an activity assigned to two organizations adds
                // one to each. The values can therefore sum to more than TotalCount.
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
            // Adds one per entity, however many test configurations it employs.
            if (entity.GetRelationshipTargets(RelationDefinitionConstants.employs, EntityDefinitionConstants.TestConfiguration, true).Any())
            {
                EmploysCount++;
            }
        }

        internal void IncrementAccomplishesCount(IEntity entity)
        {
            // Adds one per entity, however many verification events it accomplishes.
            if (entity.GetRelationshipTargets(RelationDefinitionConstants.accomplishes, EntityDefinitionConstants.VerificationEvent, true).Any())
            {
                Accomplishes++;
            }
        }

        internal void WriteSectionAccomplishes(Worksheet extendedWorksheet)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            Microsoft.Office.Interop.Excel.Range chartrange = null;
            Microsoft.Office.Interop.Excel.Legend legend = null;
            Microsoft.Office.Interop.Excel.Axis axis = null;

            try
            {
                //Write out the data to cells                
                extendedWorksheet.Cells[18, 2] = String.Format("Accomplished ({0} / {1})", Accomplishes, Helpers.GetPercOfTotalStr(Accomplishes, TotalCount));
                extendedWorksheet.Cells[18, 3] = Accomplishes;

                // Everything not counted as accomplished is written as not accomplished. With
                // TotalCount 10 and Accomplishes 4, this writes 6.
                int notAccomplishedCount = TotalCount - Accomplishes;
                extendedWorksheet.Cells[19, 2] = String.Format("Not Accomplished ({0} / {1})", notAccomplishedCount, Helpers.GetPercOfTotalStr(notAccomplishedCount, TotalCount));
                extendedWorksheet.Cells[19, 3] = notAccomplishedCount;

                //Get the range of data that is used to build the chart
                range = Helpers.GetRange(extendedWorksheet, 18, 2, 19, 3);
                //Get the range of the cells where the chart will exist.
                chartrange = Helpers.GetRange(extendedWorksheet, 18, 2, 30, 7);
                //Give the chart a name
                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "Accomplished";

                //Create the chart on the extended worksheet
                Microsoft.Office.Tools.Excel.Chart chart = extendedWorksheet.Controls.AddChart(chartrange, chartName);
                chart.ChartType = Microsoft.Office.Interop.Excel.XlChartType.xl3DBarStacked;
                //Set the chart's source data with the range, and what is the data in the range (Rows or columns).
                chart.SetSourceData(range);

                legend = chart.Legend;
                // The legend is dropped because the category labels in column 2 already carry the
                // counts.
                legend.Delete();

                axis = chart.Axes(
                    Microsoft.Office.Interop.Excel.XlAxisType.xlCategory,
                    Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary) as Microsoft.Office.Interop.Excel.Axis;
                // The as cast yields null if Axes returns something other than an Axis, in which
                // case the font change is skipped.
                if (axis != null)
                {
                    axis.TickLabels.Font.Size = 8;
                }

                Helpers.SetChartTitle(chart, String.Format(ConnectorExcelStrings.TestActivityInformation_AccomplishesVerificationEvent_Count, TotalCount), 9);
            }
            finally
            {
                // Releasing in finally frees these COM references even when a chart step throws
                // partway through.
                if (axis != null)
                {
                    Helpers.ReleaseComObject(axis);
                }

                if (legend != null)
                {
                    Helpers.ReleaseComObject(legend);
                }
                if (range != null)
                {
                    Helpers.ReleaseComObject(range);
                }
                if (chartrange != null)
                {
                    Helpers.ReleaseComObject(chartrange);
                }
            }

        }
        #endregion
    }
}
