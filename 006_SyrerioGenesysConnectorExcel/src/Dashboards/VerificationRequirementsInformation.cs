/*
 * Counts a project's verification requirement entities once, when the object is built, and writes
 * those counts to an Excel dashboard worksheet as a set of 3D charts. The constructor reads the
 * project's verification requirement folder. It tallies each entity by its method attribute, by
 * its status attribute and by whether it has certain relationship targets. The write methods only
 * read those totals. Which relationship pair is tallied depends on a schema flag copied from
 * DashboardTestAndEvalStatus at construction. Each write method fills a small block of label and
 * count cells, charts that block over the same area, and releases the COM objects it obtained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using System.Runtime.InteropServices;

namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Capture data to support Test & Evaluation Dashboard of Verification Requirements
    /// </summary>
    internal class VerificationRequirementsInformation
    {
        /// <summary>
        /// Read only by GetData, which runs from the constructor. The instance never queries the
        /// project again, so later changes to the project are not reflected in the counts.
        /// </summary>
        private IProject Project { get; set; }
        /// <summary>
        /// Copied from the static DashboardTestAndEvalStatus.NewerSchemaVersion in the constructor.
        /// That static must already hold the right value before an instance is created, and
        /// changing it afterwards does not affect this instance.
        /// </summary>
        private bool NewerSchemaVersion { get; set; }

        // Total Count
        internal int TotalCount { get; set; }

        // Chart Section One
        internal int MethodNilCount { get; set; }
        /// <summary>
        /// Together with MethodNilCount, these six counters partition TotalCount.
        /// IncrementAttributeMethod adds one to exactly one of them per entity, so their sum equals
        /// TotalCount.
        /// </summary>
        internal int MethodAnalysisCount { get; set; }
        internal int MethodDemonstrationCount { get; set; }
        internal int MethodInspectionCount { get; set; }
        internal int MethodTestCount { get; set; }
        internal int MethodOtherCount { get; set; }

        // Chart Section Two
        internal int StatusNilCount { get; set; }
        /// <summary>
        /// Likewise, the seven status counters sum to TotalCount, because IncrementAttributeStatus
        /// increments exactly one of them per entity.
        /// </summary>
        internal int StatusNotYetPlannedCount { get; set; }
        internal int StatusPlannedCount { get; set; }
        internal int StatusInProgressCount { get; set; }
        internal int StatusCompletedSatisfactoryCount { get; set; }
        internal int StatusCompletedUnsatisfactoryCount { get; set; }
        internal int StatusOtherCount { get; set; }

        // Chart Section Three
        internal int FullfilledByVerificationEvent { get; set; }

        // Chart Section Four
        internal int ExecutedByTestActivity { get; set; }

        // Chart Section Five
        internal int SpecifiesTestConfiguration { get; set; }

        // Chart Section Six
        internal int BasisOfTestActivity { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="project"></param>
        internal VerificationRequirementsInformation(IProject project)
        {
            this.Project = project;
            this.NewerSchemaVersion = DashboardTestAndEvalStatus.NewerSchemaVersion;
            // All counting happens here, before any Write method can run. The Write methods only
            // format what GetData has accumulated.
            GetData();
        }

        /// <summary>
        /// Get the data
        /// </summary>
        private void GetData()
        {
            //
            //    Get Data
            //
            this.TotalCount = this.MethodNilCount = this.MethodAnalysisCount = this.MethodDemonstrationCount = this.MethodInspectionCount = this.MethodTestCount = this.MethodOtherCount = this.StatusNilCount = this.StatusNotYetPlannedCount = this.StatusPlannedCount = this.StatusInProgressCount = this.StatusCompletedSatisfactoryCount = this.StatusCompletedUnsatisfactoryCount = this.StatusOtherCount = this.BasisOfTestActivity = this.SpecifiesTestConfiguration = this.FullfilledByVerificationEvent = this.ExecutedByTestActivity = 0;
            // Every counter has just been reset to zero, so a second call would recount rather
            // than add to the totals. Each entity in the VerificationRequirement folder is visited
            // once, and an empty folder leaves every count at zero.
            IEnumerable<IEntity> verEntities = Project.GetFolder(EntityDefinitionConstants.VerificationRequirement).GetAllEntities();
            foreach (IEntity entity in verEntities)
            {
                // TotalCount is the denominator for every percentage label and the base from which
                // each Write method derives its "Not ..." row.
                ++this.TotalCount;
                
                // Method
                IncrementAttributeMethod(entity);

                // Status
                IncrementAttributeStatus(entity);

                //
                // Relationships - Note that due to newer releases being backward compatible, we need to check against the data's schema version to use the appropriate correct data
                //
                this.IncrementRelationshipSchemaData(entity);
            }
        }

        /// <summary>
        /// Increment the Method
        /// </summary>
        /// <param name="entity"></param>
        private void IncrementAttributeMethod(IEntity entity)
        {
            // The attribute text is lowercased before matching, so "Test", "TEST" and "test" all
            // land in MethodTestCount. ToLower uses the current culture.
            var method = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationRequirement_method).ToLower();
            // A switch on a string compares ordinally, so after lowercasing the match must be
            // exact in every other respect. Extra spaces or a different spelling fall through to
            // default.
            switch (method)
            {
                case "nil":
                    ++this.MethodNilCount;
                    break;

                case "analysis":
                    ++this.MethodAnalysisCount;
                    break;

                case "demonstration":
                    ++this.MethodDemonstrationCount;
                    break;

                case "inspection":
                    ++this.MethodInspectionCount;
                    break;

                case "test":
                    ++this.MethodTestCount;
                    break;

                // Any value not among the five listed is counted as Other.
                // WriteSectionVerificationRequirementsByMethod adds an Other row only when this
                // count is above zero.
                default:
                    ++this.MethodOtherCount;
                    break;
            }
        }

        /// <summary>
        /// Increment the Status
        /// </summary>
        /// <param name="entity"></param>
        private void IncrementAttributeStatus(IEntity entity)
        {
            // Uses the same lowercase matching as the method attribute. The labels must match
            // exactly, including the spaces around " - ", so "completed-satisfactory" without
            // spaces counts as Other.
            var status = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationRequirement_status).ToLower();
            switch (status)
            {
                case "nil":
                    ++this.StatusNilCount;
                    break;

                case "not yet planned":
                    ++this.StatusNotYetPlannedCount;
                    break;

                case "planned":
                    ++this.StatusPlannedCount;
                    break;

                case "in progress":
                    ++this.StatusInProgressCount;
                    break;

                case "completed - satisfactory":
                    ++this.StatusCompletedSatisfactoryCount;
                    break;

                case "completed - unsatisfactory":
                    ++this.StatusCompletedUnsatisfactoryCount;
                    break;

                // Unmatched statuses are collected here and drive the optional seventh row of the
                // status chart.
                default:
                    ++this.StatusOtherCount;
                    break;
            }
        }

        /// <summary>
        /// Checking if Relationships are satisfied - Note that due to newer releases being backward compatible, we need to check against the data's schema version to use the appropriate correct data
        /// </summary>
        /// <param name="entity"></param>
        private void IncrementRelationshipSchemaData(IEntity entity)
        {
            // Only one relationship pair is tallied per instance. With the newer schema that is
            // BasisOfTestActivity and SpecifiesTestConfiguration; otherwise it is
            // FullfilledByVerificationEvent and ExecutedByTestActivity. The other pair stays at
            // zero, so its Write methods chart every requirement as "Not ...".
            if (this.NewerSchemaVersion)
            {
                // Any() makes each counter count entities with at least one target, not the
                // targets themselves: a requirement with three basisof test activities adds one.
                // Example: of 10 requirements, 4 with such a target give BasisOfTestActivity 4 and
                // a "Not Basis Of" value of 6.
                if (entity.GetRelationshipTargets(RelationDefinitionConstants.basisof, EntityDefinitionConstants.TestActivity, true).Any())
                {
                    ++this.BasisOfTestActivity;
                }
                if (entity.GetRelationshipTargets(RelationDefinitionConstants.specifies, EntityDefinitionConstants.TestConfiguration, true).Any())
                {
                    ++this.SpecifiesTestConfiguration;
                }
            }
            else
            {
                // Older-schema path, applying the same at-least-one rule to fulfilledby
                // verification events and executedby test activities.
                if (entity.GetRelationshipTargets(RelationDefinitionConstants.fulfilledby, EntityDefinitionConstants.VerificationEvent, true).Any())
                {
                    ++this.FullfilledByVerificationEvent;
                }
                if (entity.GetRelationshipTargets(RelationDefinitionConstants.executedby, EntityDefinitionConstants.TestActivity, true).Any())
                {
                    ++this.ExecutedByTestActivity;
                }
            }
        }

        /// <summary>
        /// Write Chart One - Verification Requirements by Method
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionVerificationRequirementsByMethod(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            // The COM objects are declared before the try so the finally block can release
            // whichever ones were obtained, even if a later step throws.
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.Axis axis1 = null;
            try
            {
                // Column 2 holds the category label with its count and its percentage of
                // TotalCount; column 3 holds the number the chart plots. Example: with TotalCount
                // 20 and MethodTestCount 5, row 8 reads "Test (5 / " followed by what
                // GetPercOfTotalStr returns for 5 of 20, and column 3 holds 5.
                extendedWorksheet.Cells[4, 2] = $"Nil ({this.MethodNilCount} / {this.MethodNilCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[4, 3] = this.MethodNilCount;
                extendedWorksheet.Cells[5, 2] = $"Analysis ({this.MethodAnalysisCount} / {this.MethodAnalysisCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[5, 3] = this.MethodAnalysisCount;
                extendedWorksheet.Cells[6, 2] = $"Demonstration ({this.MethodDemonstrationCount} / {this.MethodDemonstrationCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[6, 3] = this.MethodDemonstrationCount;
                extendedWorksheet.Cells[7, 2] = $"Inspection ({this.MethodInspectionCount} / {this.MethodInspectionCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[7, 3] = this.MethodInspectionCount;
                extendedWorksheet.Cells[8, 2] = $"Test ({this.MethodTestCount} / {this.MethodTestCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[8, 3] = this.MethodTestCount;
                // Rows 4 to 8 are always written, even with zero counts, so those five categories
                // always appear. The Other row is written only when at least one entity fell into
                // it.
                if (this.MethodOtherCount > 0)
                {
                    extendedWorksheet.Cells[9, 2] = $"Other ({this.MethodOtherCount} / {this.MethodOtherCount.GetPercOfTotalStr(this.TotalCount)})";
                    extendedWorksheet.Cells[9, 3] = this.MethodOtherCount;
                }

                // The source range grows by one row only when the Other row was written, which
                // keeps an empty row out of the chart. The arguments match the first and last
                // label and count cells written above.
                dataRange = (this.MethodOtherCount == 0) ? extendedWorksheet.GetRange(4, 2, 8, 3) : extendedWorksheet.GetRange(4, 2, 9, 3);
                // The chart is placed over rows 4 to 16, columns 2 to 7, covering the data block
                // it plots. The status chart starts at column 9, so the two do not overlap.
                chartLocation = extendedWorksheet.GetRange(4, 2, 16, 7);

                // Control names in a worksheet's Controls collection must be unique. Calling this
                // method twice on the same worksheet without removing the first chart therefore
                // fails when the second chart is added.
                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "VerReqsByMethod";
                Microsoft.Office.Tools.Excel.Chart chart1 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                // Clustered 3D columns give one vertical column per method, with the categories
                // along the horizontal axis.
                chart1.ChartType = Excel.XlChartType.xl3DColumnClustered;
                
                chart1.SetSourceData(dataRange);
                chartLegend1 = chart1.Legend;
                // With a single series, the legend is removed; each category label already carries
                // its name, count and percentage.
                chartLegend1.Delete();

                // The as-cast yields null instead of throwing if Axes returns something other than
                // an Axis. In that case the tick-label font is left unchanged.
                axis1 = chart1.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if(axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                // The title is a format string from ConnectorExcelStrings filled in with
                // TotalCount.
                chart1.SetChartTitle(string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationRequirementsMethod_Count, this.TotalCount), 9);
            }
            finally
            {
                // The releases run in the finally block, so they happen both on success and when
                // an exception is thrown. Only the Range, Legend and Axis objects held in locals
                // are released here, not the chart control.
                if (axis1 != null)
                {
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }

        /// <summary>
        /// Write Chart Two - Verification Requirements by Status
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionVerificationRequirementsByStatus(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            // Follows the same acquire-then-release pattern as the method chart; each local is
            // released in the finally block only if it is non-null.
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.ChartFormat chartFormat1 = null;
            Excel.TextFrame2 textFrame21 = null;
            Excel.Axis axis1 = null;
            Microsoft.Office.Core.TextRange2 textrange21 = null;
            Microsoft.Office.Core.Font2 font21 = null;

            try
            {
                // The status block uses column 9 for labels and column 10 for values, with rows 4
                // to 9 for the six named statuses. It mirrors the method block, one chart to the
                // right.
                extendedWorksheet.Cells[4, 9] = $"Nil ({this.StatusNilCount} / {this.StatusNilCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[4, 10] = this.StatusNilCount;
                extendedWorksheet.Cells[5, 9] = $"Not Yet Planned ({this.StatusNotYetPlannedCount} / {this.StatusNotYetPlannedCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[5, 10] = this.StatusNotYetPlannedCount;
                extendedWorksheet.Cells[6, 9] = $"Planned ({this.StatusPlannedCount} / {this.StatusPlannedCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[6, 10] = this.StatusPlannedCount;
                extendedWorksheet.Cells[7, 9] = $"In Progress ({this.StatusInProgressCount} / {this.StatusInProgressCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[7, 10] = this.StatusInProgressCount;
                extendedWorksheet.Cells[8, 9] = $"Completed - Satisfactory ({this.StatusCompletedSatisfactoryCount} / {this.StatusCompletedSatisfactoryCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[8, 10] = this.StatusCompletedSatisfactoryCount;
                extendedWorksheet.Cells[9, 9] = $"Completed - Unsatisfactory ({this.StatusCompletedUnsatisfactoryCount} / {this.StatusCompletedUnsatisfactoryCount.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[9, 10] = this.StatusCompletedUnsatisfactoryCount;

                // Optional row 10 follows the same rule as the method chart's Other row and is
                // written only when StatusOtherCount is above zero.
                if (this.StatusOtherCount > 0)
                {
                    extendedWorksheet.Cells[10, 9] = $"Other ({this.StatusOtherCount.ToString()} / {this.StatusOtherCount.GetPercOfTotalStr(this.TotalCount)})";
                    extendedWorksheet.Cells[10, 10] = this.StatusOtherCount;
                }

                // Charts rows 4 to 9, or rows 4 to 10 when the Other row exists.
                dataRange = (this.StatusOtherCount == 0) ? extendedWorksheet.GetRange(4, 9, 9, 10) : extendedWorksheet.GetRange(4, 9, 10, 10);
                chartLocation = extendedWorksheet.GetRange(4, 9, 16, 14);

                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "VerReqsByStatus";
                Microsoft.Office.Tools.Excel.Chart chart2 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                // A bar chart runs horizontally, which puts the long status labels on the vertical
                // category axis.
                chart2.ChartType = Excel.XlChartType.xl3DBarStacked;

                chart2.SetSourceData(dataRange);
                chartLegend1 = chart2.Legend;
                chartLegend1.Delete();

                axis1 = chart2.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                chart2.SetChartTitle(string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationRequirementsStatus_Count, this.TotalCount), 9);
            }
            finally
            {
                // Uses the same release sequence as the method chart, plus the format and text
                // objects, each only when non-null.
                if (axis1 != null)
                { 
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (chartFormat1 != null)
                {
                    Helpers.ReleaseComObject(chartFormat1);
                }
                if (textFrame21 != null)
                {
                    Helpers.ReleaseComObject(textFrame21);
                }
                if (textrange21 != null)
                {
                    Helpers.ReleaseComObject(textrange21);
                }
                if (font21 != null)
                {
                    Helpers.ReleaseComObject(font21);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }

        /// <summary>
        /// Write Chart Three - Verification Requirements Fulfilled By
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionFulfilledBy(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.Axis axis1 = null;

            try
            {
                extendedWorksheet.Cells[18, 2] = $"Fulfilled ({this.FullfilledByVerificationEvent} / {this.FullfilledByVerificationEvent.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[18, 3] = this.FullfilledByVerificationEvent;
                // The complement is derived rather than counted: it is the number of requirements
                // without any fulfilledby verification event. Example: TotalCount 12 with 9
                // fulfilled gives 3 Not Fulfilled. Under the newer schema
                // FullfilledByVerificationEvent is zero, so this equals TotalCount.
                var notFulfilled = this.TotalCount - this.FullfilledByVerificationEvent;
                extendedWorksheet.Cells[19, 2] = $"Not Fulfilled ({notFulfilled.ToString()} / {notFulfilled.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[19, 3] = notFulfilled.ToString();

                // Only two rows are charted. The block sits at rows 18 and 19 below the method
                // chart, and the chart covers rows 18 to 30, columns 2 to 7.
                dataRange = extendedWorksheet.GetRange(18, 2, 19, 3);
                chartLocation = extendedWorksheet.GetRange(18, 2, 30, 7);
                
                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "FulfilledBy";
                Microsoft.Office.Tools.Excel.Chart chart3 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                chart3.ChartType = Excel.XlChartType.xl3DBarStacked;
                
                chart3.SetSourceData(dataRange);
                chartLegend1 = chart3.Legend;
                chartLegend1.Delete();

                axis1 = chart3.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                chart3.SetChartTitle(string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationRequirementsFulfilled_Count, this.TotalCount), 9);
            }
            finally
            {
                if (axis1 != null)
                {
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }

        /// <summary>
        /// Write Chart Four - Verification Requirements Executed By Test
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionExecutedBy(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.Axis axis1 = null;

            try
            {
                // The executed block sits at rows 18 and 19, columns 9 and 10, below the status
                // chart.
                extendedWorksheet.Cells[18, 9] = $"Executed ({this.ExecutedByTestActivity} / {this.ExecutedByTestActivity.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[18, 10] = this.ExecutedByTestActivity;
                // Counts requirements with no executedby test activity. Under the newer schema
                // ExecutedByTestActivity stays zero, so every requirement shows as not executed.
                var notExecuted = this.TotalCount - this.ExecutedByTestActivity;
                extendedWorksheet.Cells[19, 9] = $"Not Executed ({notExecuted.ToString()} / {notExecuted.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[19, 10] = notExecuted.ToString();

                // WriteSectionBasisOf writes exactly these cells and uses the same chart area. For
                // a given instance, only one of the two carries a nonzero relationship count,
                // depending on the schema flag.
                dataRange = extendedWorksheet.GetRange(18, 9, 19, 10);
                chartLocation = extendedWorksheet.GetRange(18, 9, 30, 14);

                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "ExecutedBy";
                Microsoft.Office.Tools.Excel.Chart chart4 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                // Clustered 3D bars, the same chart type used for the basis-of and specifies
                // charts.
                chart4.ChartType = Excel.XlChartType.xl3DBarClustered;

                chart4.SetSourceData(dataRange);
                chartLegend1 = chart4.Legend;
                chartLegend1.Delete();

                axis1 = chart4.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                chart4.SetChartTitle(string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationRequirementsExecuted_Count, this.TotalCount), 9);
            }
            finally
            {
                if (axis1 != null)
                {
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }

        /// <summary>
        /// Write Chart Four - Verification Requirements Basis Of
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionBasisOf(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.Axis axis1 = null;

            try
            {
                // Same cells as WriteSectionExecutedBy. Under the newer schema this block carries
                // the basisof count in that position.
                extendedWorksheet.Cells[18, 9] = $"Basis Of ({this.BasisOfTestActivity} / {this.BasisOfTestActivity.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[18, 10] = this.BasisOfTestActivity;
                // Counts requirements with no basisof test activity. Example: 15 in total with 11
                // basis-of gives 4 here.
                var notBasisOf = this.TotalCount - this.BasisOfTestActivity;
                extendedWorksheet.Cells[19, 9] = $"Not Basis Of ({notBasisOf.ToString()} / {notBasisOf.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[19, 10] = notBasisOf.ToString();

                dataRange = extendedWorksheet.GetRange(18, 9, 19, 10);
                chartLocation = extendedWorksheet.GetRange(18, 9, 30, 14);

                // This chart name differs from the executed-by chart's, so both could be added to
                // the Controls collection even though they occupy the same area.
                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "BASISOF";
                Microsoft.Office.Tools.Excel.Chart chart4 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                chart4.ChartType = Excel.XlChartType.xl3DBarClustered;

                chart4.SetSourceData(dataRange);
                chartLegend1 = chart4.Legend;
                chartLegend1.Delete();

                axis1 = chart4.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                chart4.SetChartTitle(string.Format(ConnectorExcelStrings.VerificationRequirementsInformation_BasisOf_Count, this.TotalCount), 9);
            }
            finally
            {
                if (axis1 != null)
                {
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }

        /// <summary>
        /// Write Chart Five - Verification Requirements Specifies
        /// </summary>
        /// <param name="extendedWorksheet"></param>
        internal void WriteSectionSpecifies(Microsoft.Office.Tools.Excel.Worksheet extendedWorksheet)
        {
            Excel.Range dataRange = null;
            Excel.Range chartLocation = null;
            Excel.Legend chartLegend1 = null;
            Excel.Axis axis1 = null;

            try
            {
                // The specifies block sits at rows 4 and 5, columns 16 and 17, to the right of the
                // status chart. Its chart covers rows 4 to 16, columns 16 to 21.
                extendedWorksheet.Cells[4, 16] = $"Specifies ({this.SpecifiesTestConfiguration} / {this.SpecifiesTestConfiguration.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[4, 17] = this.SpecifiesTestConfiguration;
                // Counts requirements with no specifies test configuration. Under the older schema
                // SpecifiesTestConfiguration stays zero, so every requirement shows as not
                // specified.
                var notSpecifies = this.TotalCount - this.SpecifiesTestConfiguration;
                extendedWorksheet.Cells[5, 16] = $"Not Specified ({notSpecifies} / {notSpecifies.GetPercOfTotalStr(this.TotalCount)})";
                extendedWorksheet.Cells[5, 17] = notSpecifies.ToString();

                dataRange = extendedWorksheet.GetRange(4, 16, 5, 17);
                chartLocation = extendedWorksheet.GetRange(4, 16, 16, 21);

                string chartName = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "SPECIFIES";
                Microsoft.Office.Tools.Excel.Chart chart4 = extendedWorksheet.Controls.AddChart(chartLocation, chartName);
                chart4.ChartType = Excel.XlChartType.xl3DBarClustered;

                chart4.SetSourceData(dataRange);
                chartLegend1 = chart4.Legend;
                chartLegend1.Delete();

                axis1 = chart4.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
                if (axis1 != null)
                {
                    axis1.TickLabels.Font.Size = 8;
                }

                // The title format string is filled in with TotalCount. The finally block below
                // releases the same four COM objects as the other two-row charts.
                chart4.SetChartTitle(string.Format(ConnectorExcelStrings.VerificationRequirementsInformation_Specifies_Count, this.TotalCount), 9);
            }
            finally
            {
                if (axis1 != null)
                {
                    Helpers.ReleaseComObject(axis1);
                }
                if (chartLegend1 != null)
                {
                    Helpers.ReleaseComObject(chartLegend1);
                }
                if (dataRange != null)
                {
                    Helpers.ReleaseComObject(dataRange);
                }
                if (chartLocation != null)
                {
                    Helpers.ReleaseComObject(chartLocation);
                }
            }
        }
    }
}
