/*
 * Builds the lower half of an Excel dashboard from entity counts and start dates, writing labelled
 * values into fixed cell blocks and adding a chart over most of them. Subclasses supply the
 * counting through the abstract methods. They fill the counters, the organization dictionary and
 * the start-date lists that the WriteSection methods later read. SetCurrentAndNextIncrement has to
 * run before SetEntityStartCountPerIncrement, because start dates are sorted into this or next
 * increment by comparing keys against the two it sets. The lists and dictionaries are never
 * created here, so they must be assigned before anything adds to them or reads them. The write
 * methods each fill their own rows, from 32 through the in-progress and near-term lists that start
 * at 77.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Common;
using Font = Microsoft.Office.Interop.Excel.Font;
using Range = Microsoft.Office.Interop.Excel.Range;
using Worksheet = Microsoft.Office.Tools.Excel.Worksheet;

namespace Syrerio.Genesys.Connector.Excel.Dashboards
{
    /// <summary>
    /// Holds the per-dashboard tallies as settable properties so subclasses can fill them and the
    /// shared write methods can lay them out.
    /// </summary>
    internal abstract class ExtendedDashBoardEntity
    {
        internal IProject Project { get; set; }
		/// <summary>
		/// Captured from the static DashboardTestAndEvalStatus flag once, at construction; later
		/// changes to that flag do not reach an existing instance.
		/// </summary>
		internal bool NewerSchemaVersion { get; set; }

		/// <summary>
		/// Keys of the current and next half-month increments, compared with the keys computed in
		/// SetEntityStartCountPerIncrement; both stay null until SetCurrentAndNextIncrement runs.
		/// </summary>
		internal string IncrementNowKey { get; set; }
        internal string IncrementNextKey { get; set; }

        internal string IncrementNowLabel { get; set; }
        internal string IncrementNextLabel { get; set; }

		/// <summary>
		/// Entities with their start dates; each WriteSection list method sorts by StartDate at
		/// write time, so the order of adding does not matter.
		/// </summary>
		internal List<EntityStartDate> InProgress { get; set; }
		internal List<EntityStartDate> ThisIncrement { get; set; }
		internal List<EntityStartDate> NextIncrement { get; set; }

		/// <summary>
		/// Count per organization entity. Enumeration order decides which ten organizations get
		/// their own row in WriteSectionAssignedTo and which fall into "Other".
		/// </summary>
		internal Dictionary<IEntity, int> AssignedToOrganizationHash { get; set; }
		/// <summary>
		/// Map from increment key to an IncrementOfYear whose Count is bumped once per start date;
		/// WriteSectionPerIncrement looks counts up by key and treats missing keys as zero.
		/// </summary>
		internal Dictionary<string, IncrementOfYear> StartCountPerIncrement { get; set; }

		/// <summary>
		/// Denominator for every percentage in the employs and status sections, and the first value
		/// formatted into the assigned-to chart title.
		/// </summary>
		internal int TotalCount { get; set; }
		internal int UnassignedCount { get; set; }
		internal int EmploysCount { get; set; }
		internal int NotStartedCount { get; set; }
		internal int InProgessCount { get; set; }
		internal int CompletedCount { get; set; }
		internal int StatusUnknownCount { get; set; }

		/// <summary>
		/// Bounds of the month range charted by WriteSectionPerIncrement; only the year and month
		/// parts are used there.
		/// </summary>
		internal DateTime MinimumStartDate { get; set; }
		internal DateTime MaximumStartDate { get; set; }
		
		#region Constructors
        internal ExtendedDashBoardEntity(IProject project)
        {
            this.Project = project;
			this.NewerSchemaVersion = DashboardTestAndEvalStatus.NewerSchemaVersion;
        }
        #endregion

		/// <summary>
		/// Splits each month into two increments: days 1 to 14 are the first half and day 15 onward
		/// the second. On day 20 of month 12 of year Y, now is the second half of month 12 and next
		/// becomes the first half of month 1 of year Y+1. On day 3, next is day 15 of the same
		/// month.
		/// </summary>
		internal void SetCurrentAndNextIncrement()
        {
            MonthIncrement nowMonthIncrement;
            MonthIncrement nextMonthIncrement;
            DateTime now = DateTime.Now;
            DateTime next;
            if (now.Day < 15)
            {
                next = new DateTime(now.Year, now.Month, 15);
                nowMonthIncrement = MonthIncrement.FirstHalf;
                nextMonthIncrement = MonthIncrement.SecondHalf;
            }
            else
            {
                // Reading Year and Month from AddMonths(1) carries a month-12 date into month 1 of
                // the following year.
                next = new DateTime(now.AddMonths(1).Year, now.AddMonths(1).Month, 1);
                nowMonthIncrement = MonthIncrement.SecondHalf;
                nextMonthIncrement = MonthIncrement.FirstHalf;
            }
            this.IncrementNowKey = Helpers.GetIncrementOfYearKey(now.Year, now.Month, nowMonthIncrement);
            this.IncrementNextKey = Helpers.GetIncrementOfYearKey(next.Year, next.Month, nextMonthIncrement);
            this.IncrementNowLabel = Helpers.GetYearMonthIncrementLabel(now.Year, now.Month, nowMonthIncrement);
            this.IncrementNextLabel = Helpers.GetYearMonthIncrementLabel(next.Year, next.Month, nextMonthIncrement);
        }

		/// <summary>
		/// Uses the same day-15 split as SetCurrentAndNextIncrement, so a start date on day 15
		/// counts as second half. Without that call first, both keys are null, nothing goes into
		/// ThisIncrement or NextIncrement, and the per-increment tally is still kept.
		/// </summary>
		internal void SetEntityStartCountPerIncrement(IEntity entity, DateTime startDate)
		{
			int year = startDate.Year;
			int month = startDate.Month;
			MonthIncrement monthIncrement = startDate.Day < 15 ? MonthIncrement.FirstHalf : MonthIncrement.SecondHalf;
			string keyValue = Helpers.GetIncrementOfYearKey(year, month, monthIncrement);
			// A date matches at most one of the two keys, so an entity lands in ThisIncrement,
			// NextIncrement or neither.
			if (string.Equals(keyValue, this.IncrementNowKey))
			{
				this.ThisIncrement.Add(new EntityStartDate(entity, startDate));
			}
			else if (string.Equals(keyValue, this.IncrementNextKey))
			{
				this.NextIncrement.Add(new EntityStartDate(entity, startDate));
			}
			IncrementOfYear incrementOfYear;
			// The first start date in an increment creates its entry; later ones reuse it, so
			// Count ends up as the number of calls with that key.
			if (!this.StartCountPerIncrement.ContainsKey(keyValue))
			{
				incrementOfYear = new IncrementOfYear(year, month, monthIncrement);
				this.StartCountPerIncrement.Add(keyValue, incrementOfYear);
			}
			else
			{
				incrementOfYear = this.StartCountPerIncrement[keyValue];
			}
			// IncrementOfYear is updated through the reference held in the dictionary, so no
			// write-back is needed.
			incrementOfYear.Count += 1;
		}

        /// <summary>
        /// Writes the unassigned count in row 32, then one row per organization from row 33 to 42,
        /// and sums any further organizations into row 43. Twelve organizations, for example, fill
        /// rows 33 to 42 and put the 11th and 12th into "Other". The chart covers rows 32 to 44,
        /// columns 2 to 14.
        /// </summary>
        internal void WriteSectionAssignedTo(Worksheet extendedWorksheet, string title =null)
        {
            Range dataRange = null,
				  chartRange = null;
            Legend legend = null;
            ChartFormat chartFormat = null;
            TextFrame2 textFrame2 = null;
            Axis axis = null;
            Microsoft.Office.Core.TextRange2 textRange2 = null;
            Microsoft.Office.Core.Font2 font2 = null;

            try
            {
                if (title == null)
                {
                    title = ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationRequirementsAssinged_Count;
                }

				// The organization total excludes unassigned entities, so the percentages in each
				// label are shares of assigned ones only.
				int totalEntityAssignedTo = 0;
				foreach (IEntity orgEntity in this.AssignedToOrganizationHash.Keys)
				{
					totalEntityAssignedTo += this.AssignedToOrganizationHash[orgEntity];
				}

				extendedWorksheet.Cells[32, 2] = string.Format(ConnectorExcelStrings.DashboardTestAndEvalStatus_NotAssigned_Count, this.UnassignedCount);
				extendedWorksheet.Cells[32, 3] = this.UnassignedCount;
				int row = 32,
					otherVales = 0;
				foreach (IEntity orgEntity in this.AssignedToOrganizationHash.Keys)
				{
					row++;
					// Row 43 is kept for "Other", so every organization that would reach row 43 or
					// beyond is summed instead of written.
					if (row >= 43)
					{
						otherVales += this.AssignedToOrganizationHash[orgEntity];
					}
					else
					{
						extendedWorksheet.Cells[row, 2] = string.Format("{0} ({1} / {2})",
							orgEntity.DisplayName,
							this.AssignedToOrganizationHash[orgEntity].ToString(),
							Helpers.GetPercOfTotalStr(this.AssignedToOrganizationHash[orgEntity], totalEntityAssignedTo));
						extendedWorksheet.Cells[row, 3] = this.AssignedToOrganizationHash[orgEntity].ToString();
					}
				}
				if (otherVales > 0)
				{
					extendedWorksheet.Cells[43, 2] = string.Format("Other ({0} / {1})", otherVales.ToString(), Helpers.GetPercOfTotalStr(otherVales, totalEntityAssignedTo));
					extendedWorksheet.Cells[43, 3] = otherVales.ToString();
				}
                // With no overflow, the data ends at the last organization row; with no
                // organizations at all, row stays 32 and the chart plots only the unassigned row.
                dataRange = otherVales == 0
							? Helpers.GetRange(extendedWorksheet, 32, 2, row, 3)
							: Helpers.GetRange(extendedWorksheet, 32, 2, 43, 3);

				chartRange = Helpers.GetRange(extendedWorksheet, 32, 2, 44, 14);

				// Each section adds its chart control under the dashboard prefix plus its own
				// suffix, which keeps the control names distinct on one worksheet.
				var dashBoardEntityColumnAssignedToOrg = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "AssignedToOrg";
				var chart = extendedWorksheet.Controls.AddChart(chartRange, dashBoardEntityColumnAssignedToOrg);
				chart.ChartType = XlChartType.xlLineMarkers;
				chart.SetSourceData(dataRange);

				legend = chart.Legend;
				legend.Delete();
				axis = chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Microsoft.Office.Interop.Excel.Axis;
				if (axis != null)
				{
					axis.TickLabels.Font.Size = 8;
				}
				// The title format gets two values: the overall total and the assigned total
				// summed above.
				Helpers.SetChartTitle(chart, string.Format(title, this.TotalCount, totalEntityAssignedTo));
            }
            finally
			{
				if (axis != null) { Helpers.ReleaseComObject(axis); }
                if (legend != null) { Helpers.ReleaseComObject(legend); }
                if (chartFormat != null) { Helpers.ReleaseComObject(chartFormat); }
                if (textFrame2 != null) { Helpers.ReleaseComObject(textFrame2); }
                if (textRange2 != null) { Helpers.ReleaseComObject(textRange2); }
                if (font2 != null) { Helpers.ReleaseComObject(font2); }
				if (dataRange != null) { Helpers.ReleaseComObject(dataRange); }
				if (chartRange != null) { Helpers.ReleaseComObject(chartRange); }
            }
		}

		/// <summary>
		/// Subclasses decide how an entity adds to AssignedToOrganizationHash and the related
		/// counts.
		/// </summary>
		internal abstract void IncrementAssignedToCount(IEntity entity);

		/// <summary>
		/// Both label formats take the count and its percentage of TotalCount. The default strings
		/// and the resource title can be replaced for other entity kinds. The two rows share rows
		/// 46 to 58 with the status section, which uses columns 9 and up.
		/// </summary>
		internal void WriteSectionEmploys(Worksheet extendedWorksheet
			, string employsEntity = "Employs Test Procedures ({0} / {1})"
			, string noEntity = "No Test Procedures ({0} / {1})"
			, string title = null)
		{
			Range dataRange = null,
				  chartRange = null;
			Legend legend = null;

			if (title == null)
			{
				title = ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEvents;
			}
			try
			{
				// Everything not counted as employing falls into the second bar, e.g. TotalCount
				// 10 and EmploysCount 7 give 3.
				int noEmploysCount = this.TotalCount - this.EmploysCount;

				extendedWorksheet.Cells[46, 2] = string.Format(employsEntity, this.EmploysCount, Helpers.GetPercOfTotalStr(this.EmploysCount, this.TotalCount));
				extendedWorksheet.Cells[46, 3] = this.EmploysCount;
				extendedWorksheet.Cells[47, 2] = string.Format(noEntity, noEmploysCount.ToString(), Helpers.GetPercOfTotalStr(noEmploysCount, this.TotalCount));
				extendedWorksheet.Cells[47, 3] = noEmploysCount.ToString();
				dataRange = Helpers.GetRange(extendedWorksheet, 46, 2, 47, 3);

				chartRange = Helpers.GetRange(extendedWorksheet, 46, 2, 58, 7);

				var dashBoardEntityColumnEmploys = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "Employs";
				var chart = extendedWorksheet.Controls.AddChart(chartRange, dashBoardEntityColumnEmploys);
				chart.ChartType = XlChartType.xl3DColumnClustered;
				chart.SetSourceData(dataRange);

				legend = chart.Legend;
				legend.Delete();
				Helpers.SetChartTitle(chart, title);

			}
			finally
			{
				if (legend != null) { Helpers.ReleaseComObject(legend); }
				if (dataRange != null) { Helpers.ReleaseComObject(dataRange); }
				if (chartRange != null) { Helpers.ReleaseComObject(chartRange); }
			}
		}

		/// <summary>
		/// Writes four status rows at rows 46 to 49, columns 9 and 10, beside the employs block.
		/// Unlike the other charts, the pie keeps its legend. The four counts are shown as shares
		/// of TotalCount, so their sum only matches it if the subclass counts every entity once.
		/// </summary>
		internal void WriteSectionStatus(Worksheet extendedWorksheet)
		{
			Range dataRange = null,
				  chartRange = null;

			try
			{
				extendedWorksheet.Cells[46, 9] = string.Format("Not Started ({0} / {1})", this.NotStartedCount, Helpers.GetPercOfTotalStr(this.NotStartedCount, this.TotalCount));
				extendedWorksheet.Cells[46, 10] = this.NotStartedCount;
				extendedWorksheet.Cells[47, 9] = string.Format("In Progress ({0} / {1})", this.InProgessCount, Helpers.GetPercOfTotalStr(this.InProgessCount, this.TotalCount));
				extendedWorksheet.Cells[47, 10] = this.InProgessCount;
				extendedWorksheet.Cells[48, 9] = string.Format("Completed ({0} / {1})", this.CompletedCount, Helpers.GetPercOfTotalStr(this.CompletedCount, this.TotalCount));
				extendedWorksheet.Cells[48, 10] = this.CompletedCount;
				extendedWorksheet.Cells[49, 9] = string.Format("Unknown ({0} / {1})", this.StatusUnknownCount, Helpers.GetPercOfTotalStr(this.StatusUnknownCount, this.TotalCount));
				extendedWorksheet.Cells[49, 10] = this.StatusUnknownCount;
				dataRange = Helpers.GetRange(extendedWorksheet, 46, 9, 49, 10);

				chartRange = Helpers.GetRange(extendedWorksheet, 46, 9, 58, 14);

				var dashBoardEntityColumnStatus = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "EventsStatus";
				var chart = extendedWorksheet.Controls.AddChart(chartRange, dashBoardEntityColumnStatus);
				chart.ChartType = XlChartType.xl3DPie;
				chart.SetSourceData(dataRange);

				Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEventsStatus);
			}
			finally
			{
				if (dataRange != null) { Helpers.ReleaseComObject(dataRange); }
				if (chartRange != null) { Helpers.ReleaseComObject(chartRange); }
			}
		}

		/// <summary>
		/// Lays out a two-row table: labels in row 60 and counts in row 61, two columns per month
		/// from column 3 on. A range from month 11 of year Y to month 2 of year Y+1 gives months
		/// 11, 12, 1 and 2, which is eight columns ending at column 10. With no data, col stays 2
		/// and only the caption cells are charted.
		/// </summary>
		internal void WriteSectionPerIncrement(Worksheet extendedWorksheet)
		{
			Range dataRange = null,
				  chartRange = null;
			Axis axis = null;

			try
			{
				extendedWorksheet.Cells[60, 2] = ConnectorExcelStrings.DashboardTestAndEvalStatus_Week;
				extendedWorksheet.Cells[61, 2] = ConnectorExcelStrings.DashboardTestAndEvalStatus_Count;

				int col = 2;
				// Guards against the unset bounds, which are both DateTime.MinValue, and against
				// reversed bounds that would make the loops empty anyway.
				if (this.StartCountPerIncrement.Count > 0 && this.MaximumStartDate >= this.MinimumStartDate)
				{
					string incrementOfYearKey;
					int firstHalf, secondHalf;
					for (int year = this.MinimumStartDate.Year; year <= this.MaximumStartDate.Year; year++)
					{
						for (int month = 1; month <= 12; month++)
						{
							// Skips months before the minimum in the first year and stops after
							// the maximum in the last year; years in between run all twelve
							// months.
							if (year == this.MinimumStartDate.Year && month < this.MinimumStartDate.Month)
							{
								continue;
							}
							if (year == this.MaximumStartDate.Year && month > this.MaximumStartDate.Month)
							{
								break;
							}
							// These keys are built inline rather than through
							// Helpers.GetIncrementOfYearKey. They find counts only if that helper
							// produces the same year, two-digit month and enum-name form;
							// otherwise every cell shows 0.
							incrementOfYearKey = year.ToString() + month.ToString("00") + MonthIncrement.FirstHalf.ToString();
							firstHalf = this.StartCountPerIncrement.ContainsKey(incrementOfYearKey) ? this.StartCountPerIncrement[incrementOfYearKey].Count : 0;
							incrementOfYearKey = year.ToString() + month.ToString("00") + MonthIncrement.SecondHalf.ToString();
							secondHalf = this.StartCountPerIncrement.ContainsKey(incrementOfYearKey) ? this.StartCountPerIncrement[incrementOfYearKey].Count : 0;

							col++;
							extendedWorksheet.Cells[60, col] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.FirstHalf);
							extendedWorksheet.Cells[61, col] = firstHalf.ToString();

							col++;
							extendedWorksheet.Cells[60, col] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.SecondHalf);
							extendedWorksheet.Cells[61, col] = secondHalf.ToString();
						}
					}
				}
				// The data range can run past column 14 for long ranges while the chart area stays
				// fixed at columns 2 to 14.
				dataRange = Helpers.GetRange(extendedWorksheet, 60, 2, 61, col);
				chartRange = Helpers.GetRange(extendedWorksheet, 60, 2, 72, 14);
				dataRange.Font.Color = ColorTranslator.ToOle(Color.White);

				var dashBoardEntityColumnPerIncrement = DashboardTestAndEvalStatus.DASHBOARD_ABBREV + "PerIncrement";
				var chart = extendedWorksheet.Controls.AddChart(chartRange, dashBoardEntityColumnPerIncrement);
				chart.ChartType = XlChartType.xl3DArea;
				chart.SetSourceData(dataRange);
				axis = chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Microsoft.Office.Interop.Excel.Axis;
				if (axis != null)
				{
					axis.TickLabels.Font.Size = 8;
				}
				Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEventsStatusIncrement, 12);
			}
			finally
			{
				if (axis != null) { Helpers.ReleaseComObject(axis); }
				if (dataRange != null) { Helpers.ReleaseComObject(dataRange); }
				if (chartRange != null) { Helpers.ReleaseComObject(chartRange); }
			}
		}

		internal abstract void IncrementEmploysCount(IEntity entity);
		internal abstract void CalculateStatusPerAttibuteValue(IEntity entity);

		/// <summary>
		/// Writes a heading at row 74, column headers at row 76, then one row per in-progress
		/// entity from row 77, oldest start date first. With an empty list, a single "None" row is
		/// written instead. The entity name takes its element number as a prefix when that
		/// attribute is non-empty.
		/// </summary>
		internal void WriteSectionInProgress(Worksheet extendedWorksheet)
		{
			Font font = null;
			Range range = null;
			try
			{
				extendedWorksheet.Cells[74, 2] = ConnectorExcelStrings.DashboardTestAndEvalStatus_InProgress;
				font = extendedWorksheet.Cells[74, 2].Font;
				font.Bold = true;
				font.Underline = true;
				font.Size = 10;
				// Each Font and Range wrapper is released as soon as it has been styled. The
				// variables are then reused, and the finally block releases only the last pair.
				Helpers.ReleaseComObject(font);

				extendedWorksheet.Cells[76, 2] = ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEvent;
				extendedWorksheet.Cells[76, 5] = ConnectorExcelStrings.DashboardTestAndEvalStatus_StartDate;
				range = Helpers.GetRange(extendedWorksheet, 76, 2, 76, 5);
				font = range.Font;
				font.Bold = true;
				font.Size = 10;
				Helpers.ReleaseComObject(font);
				Helpers.ReleaseComObject(range);

				int row = 76;
				if (this.InProgress.Count > 0)
				{
					IEntity verificationEventEntity;
					string element_number, verificationEvent;
					foreach (EntityStartDate verificationEventStartDate in this.InProgress.OrderBy(ve => ve.StartDate))
					{
						row++;
						verificationEventEntity = verificationEventStartDate.Entity;

						element_number = verificationEventEntity.GetAttributeValueString(EntityAttributeDefinitionConstants.Element_number);
						verificationEvent = (string.IsNullOrEmpty(element_number)
							? verificationEventEntity.DisplayName : element_number + " - " + verificationEventEntity.DisplayName);
						extendedWorksheet.Cells[row, 2] = verificationEvent;
						extendedWorksheet.Cells[row, 5] = verificationEventStartDate.StartDate.ToShortDateString();
					}
				}
				else
				{
					row++;
					extendedWorksheet.Cells[row, 2] = CommonStrings.Common_Label_None;
				}
				// The body font range runs from the header row to the last written row, which is
				// at least 77 because of the "None" row.
				range = Helpers.GetRange(extendedWorksheet, 76, 2, row, 5);
				font = range.Font;
				font.Size = 10;
			}
			finally
			{
				if (font != null) { Helpers.ReleaseComObject(font); }
				if (range != null) { Helpers.ReleaseComObject(range); }
			}
		}

		/// <summary>
		/// Writes two side-by-side lists under a shared heading: this increment in columns 7 and
		/// 10, next increment in columns 12 and 15. Each starts at row 77 and is sorted by start
		/// date, and each shows "None" when empty. Unlike the in-progress list, only the display
		/// name is written.
		/// </summary>
		internal void WriteSectionNearTerm(Worksheet extendedWorksheet)
		{
			Font font = null;
			Range range = null;
			try
			{
				extendedWorksheet.Cells[74, 7] = ConnectorExcelStrings.DashboardTestAndEvalStatus_TermVerificationEvents;
				font = extendedWorksheet.Cells[74, 7].Font;
				font.Bold = true;
				font.Underline = true;
				font.Size = 10;
				Helpers.ReleaseComObject(font);

				// The increment labels come from SetCurrentAndNextIncrement; before it runs they
				// are null.
				extendedWorksheet.Cells[75, 7] = string.Format(ConnectorExcelStrings.ExcelConnector_Increment, this.IncrementNowLabel);
				extendedWorksheet.Cells[76, 7] = ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEvent;
				extendedWorksheet.Cells[76, 10] = ConnectorExcelStrings.DashboardTestAndEvalStatus_StartDate;

				extendedWorksheet.Cells[75, 12] = string.Format(ConnectorExcelStrings.ExcelConnector_Increment, this.IncrementNextLabel);
				extendedWorksheet.Cells[76, 12] = ConnectorExcelStrings.DashboardTestAndEvalStatus_VerificationEvent;
				extendedWorksheet.Cells[76, 15] = ConnectorExcelStrings.DashboardTestAndEvalStatus_StartDate;
				range = Helpers.GetRange(extendedWorksheet, 75, 7, 76, 15);
				font = range.Font;
				font.Bold = true;
				font.Size = 10;
				Helpers.ReleaseComObject(font);
				Helpers.ReleaseComObject(range);

				int row = 76;
				if (this.ThisIncrement.Count > 0)
				{
					foreach (EntityStartDate verificationEventStartDate in this.ThisIncrement.OrderBy(ve => ve.StartDate))
					{
						row++;
						extendedWorksheet.Cells[row, 7] = verificationEventStartDate.Entity.DisplayName;
						extendedWorksheet.Cells[row, 10] = verificationEventStartDate.StartDate.ToShortDateString();
					}
				}
				else
				{
					row++;
					extendedWorksheet.Cells[row, 7] = CommonStrings.Common_Label_None;
				}
				// Saves where the first list ended, because row is reset to 76 for the second
				// list.
				int thisIncrementRow = row;

				row = 76;
				if (this.NextIncrement.Count > 0)
				{
					foreach (EntityStartDate verificationEventStartDate in this.NextIncrement.OrderBy(ve => ve.StartDate))
					{
						row++;
						extendedWorksheet.Cells[row, 12] = verificationEventStartDate.Entity.DisplayName;
						extendedWorksheet.Cells[row, 15] = verificationEventStartDate.StartDate.ToShortDateString();
					}
				}
				else
				{
					row++;
					extendedWorksheet.Cells[row, 12] = CommonStrings.Common_Label_None;
				}

				// Takes the longer of the two lists so the font range covers both. For example, 3
				// rows this increment and 5 next end at rows 79 and 81, so the range runs to 81.
				if (thisIncrementRow < row)
				{
					thisIncrementRow = row;
				}
					
				range = Helpers.GetRange(extendedWorksheet, 76, 7, thisIncrementRow, 15);
				font = range.Font;
				font.Size = 10;
			}
			finally
			{
				if (font != null) { Helpers.ReleaseComObject(font); }
				if (range != null) { Helpers.ReleaseComObject(range); }
			}
		}
	}
}
