/*
 * Builds a program-management dashboard on an Excel worksheet for the connected project. Execute
 * checks the login and, for the current sheet, asks before overwriting. It then clears the sheet
 * and its charts and runs every GetData_ method before any WriteSection_ method. The GetData_
 * methods walk the Risk, Issue, Component, Function, Link, Requirement and VerificationRequirement
 * folders and leave counters, date bounds and per-half-month dictionaries in instance state. The
 * WriteSection_ methods read that state to write small tables at fixed cells and lay Excel charts
 * over them. A progress meter steps after data gathering and after each section, and a stop
 * request ends the run between sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Syrerio.Genesys.Common;
using Syrerio.Genesys.Client;
using Syrerio.Genesys.Connector.Common;
using Syrerio.Genesys.Connector.Excel.Dashboards;
using Syrerio.Genesys.Windows.Common.Forms;

namespace Syrerio.Genesys.Connector.Excel
{
	using Excel = Microsoft.Office.Interop.Excel;

	/// <summary>
	/// All gathered values live in instance state. Each GetData_ method resets its own counters,
	/// bounds and dictionaries before scanning, so calling Execute again rebuilds everything from
	/// scratch rather than adding to the old figures.
	/// </summary>
	class DashboardProgramMgt : IDashboard
	{
		//Prefix for the names of the dashboard charts
		private const string DASHBOARD_ABBREV = "PROGRAM_MGT_";

		/// <summary>
		/// Title size for every chart except the verification-method chart, which passes 10
		/// directly.
		/// </summary>
		private const int CHART_TITLE_FONT_SIZE = 12;

		//Private member variables
		private Excel.Worksheet m_worksheet;
		/// <summary>
		/// VSTO wrapper around m_worksheet. Charts are added and removed through its Controls
		/// collection, while cells are written through it as well.
		/// </summary>
		private Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet;

		//These variables are used by the Concern Issue Analysis Section and hold the key for the current 
		//increment and the next and the Concern list for each.
		private List<ConcernDueDate> m_openConcernsThisIncrement;
		/// <summary>
		/// Filled by GetData_Concerns with open issues whose due date falls in the current or the
		/// next half-month increment. Read only by WriteSection_NearTermOpenConcerns.
		/// </summary>
		private List<ConcernDueDate> m_openConcernsNextIncrement;

		/// <summary>
		/// Each dictionary maps a key built like GetIncrementOfYearKey's output to an
		/// IncrementOfYear whose Count holds that half-month's creations (Creation dictionaries) or
		/// description versions (Version dictionaries). Each pair is filled by the matching
		/// GetData_ method and read by WriteSection_EntityAdditionsAndUpdates.
		/// </summary>
		private Dictionary<string, IncrementOfYear> m_componentCreationCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_componentVersionCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_functionCreationCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_functionVersionCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_requirementCreationCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_requirementVersionCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_linkCreationCountPerIncrement; //key: IncrementOfYear key, value: count
		private Dictionary<string, IncrementOfYear> m_linkVersionCountPerIncrement; //key: IncrementOfYear key, value: count

		//Helper Class to store the Issue with its Concern Due Date property value
		private class ConcernDueDate
		{
			/// <summary>
			/// Pairs an issue with its already parsed due date, so the near-term lists can be
			/// sorted by date without reading and parsing the attribute again.
			/// </summary>
			public IEntity Concern;
			public DateTime DueDate;

			public ConcernDueDate(IEntity concern, DateTime dueDate)
			{
				Concern = concern;
				DueDate = dueDate;
			}
		}

		/// <summary>
		/// Only stores the project and the target-sheet choice. No Excel or project data is touched
		/// until Execute runs.
		/// </summary>
		public DashboardProgramMgt(IProject project, ToSheet toSheet)
		{
			Project = project;
			ToSheet = toSheet;
		}

		internal IProject Project { get; set; }

		internal ToSheet ToSheet { get; set; }

		//Variable calculated in methods
		private string IncrementNowKey { get; set; }
		/// <summary>
		/// Keys and labels for the current and next half-month, set by SetCurrentAndNextIncrement
		/// during GetData_Concerns. The keys pick the near-term concerns, and the labels head their
		/// two lists.
		/// </summary>
		private string IncrementNextKey { get; set; }
		private string IncrementNowLabel { get; set; }
		private string IncrementNextLabel { get; set; }
		/// <summary>
		/// Open-risk total and tallies from GetData_Risks. Within each grouping (rating, type,
		/// mitigation plan) the tallies add up to OpenRiskCount, because every open risk goes
		/// through one if/else chain per grouping and unmatched values land in Other.
		/// </summary>
		private int OpenRiskCount { get; set; }
		private int OpenRiskStatusNilCount { get; set; }
		private int OpenRiskStatusLowCount { get; set; }
		private int OpenRiskStatusMediumCount { get; set; }
		private int OpenRiskStatusHighCount { get; set; }
		private int OpenRiskStatusOtherCount { get; set; }
		private int OpenRiskTypeNilCount { get; set; }
		private int OpenRiskTypeCostCount { get; set; }
		private int OpenRiskTypeLogisticsCount { get; set; }
		private int OpenRiskTypeRequirementsCount { get; set; }
		private int OpenRiskTypeSafetyCount { get; set; }
		private int OpenRiskTypeScheduleCount { get; set; }
		private int OpenRiskTypeSecurityCount { get; set; }
		private int OpenRiskTypeTechnicalCount { get; set; }
		private int OpenRiskTypeTestAndEvalCount { get; set; }
		private int OpenRiskTypeOtherCount { get; set; }
		private int OpenRiskMitigationPlanBlankCount { get; set; }
		private int OpenRiskMitigationPlanNotBlankCount { get; set; }
		/// <summary>
		/// Open-issue total and importance tallies from GetData_Concerns. As with risks, the
		/// tallies add up to OpenConcernCount, because the else branch catches every unmatched
		/// value.
		/// </summary>
		private int OpenConcernCount { get; set; }
		private int OpenConcernImportanceNilCount { get; set; }
		private int OpenConcernImportanceCriticalCount { get; set; }
		private int OpenConcernImportanceEssentialCount { get; set; }
		private int OpenConcernImportanceImportantCount { get; set; }
		private int OpenConcernImportanceMinorCount { get; set; }
		private int OpenConcernImportanceOtherCount { get; set; } //default value. Validated against list of valid Importance levels
		/// <summary>
		/// Each GetData_ method starts these bounds at sentinels: 3000-01-01 for the minimum and
		/// 1000-01-01 for the maximum. The first entity then replaces both. With an empty folder
		/// the bounds stay crossed, and the timeline section detects this and writes no columns.
		/// </summary>
		private DateTime MinimumComponentCreationDate { get; set; }
		private DateTime MaximumComponentCreationDate { get; set; }
		private DateTime MaximumComponentDescriptionChangeDate { get; set; }
		private DateTime MinimumFunctionCreationDate { get; set; }
		private DateTime MaximumFunctionCreationDate { get; set; }
		private DateTime MaximumFunctionDescriptionChangeDate { get; set; }
		/// <summary>
		/// Functions with at least one allocatedto relationship target, out of all functions. The
		/// difference between the two is the 'no targets' bar.
		/// </summary>
		private int FunctionWithAllocatedToTargetsCount { get; set; }
		private int TotalFunctionsCount { get; set; }
		private DateTime MinimumRequirementCreationDate { get; set; }
		private DateTime MaximumRequirementCreationDate { get; set; }
		private DateTime MaximumRequirementDescriptionChangeDate { get; set; }
		/// <summary>
		/// Leaf requirements (those with no children) and the leaves with at least one verifiedby
		/// target. Verified ones are counted only inside the leaf branch, so
		/// VerifiedRequirementsCount cannot exceed TotalLeafLevelRequirementsCount.
		/// </summary>
		private int TotalLeafLevelRequirementsCount { get; set; }
		private int VerifiedRequirementsCount { get; set; }
		private DateTime MinimumLinkCreationDate { get; set; }
		private DateTime MaximumLinkCreationDate { get; set; }
		private DateTime MaximumLinkDescriptionChangeDate { get; set; }
		/// <summary>
		/// Every verification requirement counts toward the total. Each one also lands in exactly
		/// one method tally, so the tallies add up to TotalVerificationReqCount.
		/// </summary>
		private int TotalVerificationReqCount { get; set; }
		private int VerificationReqMethodNilCount { get; set; }
		private int VerificationReqMethodAnalysisCount { get; set; }
		private int VerificationReqMethodDemonstrationCount { get; set; }
		private int VerificationReqMethodInspectionCount { get; set; }
		private int VerificationReqMethodTestCount { get; set; }
		private int VerificationReqMethodOtherCount { get; set; } //default value. Could be another verification value


		/// <summary>
		/// Runs the whole dashboard: guards, sheet preparation, all data gathering, then the twelve
		/// sections in a fixed order. Any exception is logged with its full text and shown to the
		/// user as a message instead of being rethrown. Once the meter exists, the finally block
		/// closes it on every exit, including the early returns on a stop request.
		/// </summary>
		public void Execute()
		{
			// Declared outside the try so the finally block can reach it. It stays null when the
			// run ends before the sheet is prepared, which is why finally checks it.
			ProgressMeter pm = null;

			try
			{
				// Checked before anything touches the worksheet, so a run without a login leaves
				// the sheet as it was.
				if (!Globals.ThisAddIn.IsLoggedIn)
				{
					//If no project to connect to, notify user and return
					ExceptionHandler.HandleExpectedException(ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Text,
						ConnectorExcelStrings.ExcelConnector_Error_InvalidProject_Caption);
					return;
				}

				//Confirm deletion of current data
				if (ToSheet == ToSheet.Current)
				{
					// Only the current-sheet target asks for confirmation; other ToSheet values go
					// straight to GetWorksheet. Answering No returns before any cell or chart is
					// cleared.
					DialogResult result = MessageBox.Show(ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Text,
						ConnectorExcelStrings.ExcelConnector_DeleteCurentData_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (result == DialogResult.No)
						return;
				}

				#region Prepare worksheet

				m_worksheet = Globals.ThisAddIn.GetWorksheet(ToSheet);
				// The removal loop below reads the control count once and then removes index 0
				// that many times. The shrinking collection therefore cannot cut the loop short,
				// and every chart a previous run added is gone before new ones are created.
				m_extendedWorksheet = Globals.Factory.GetVstoObject(m_worksheet);

				//Clear table change events
				Globals.ThisAddIn.ClearTableDefChangeEvent(m_extendedWorksheet);

				//Clear Cells
				m_worksheet.Cells.Clear();

				//Via .Net, remove any charts from the Current worksheet
				for (int i = 0, j = m_extendedWorksheet.Controls.Count; i < j; i++)
					m_extendedWorksheet.Controls.RemoveAt(0);

				//Set row height and column width
				m_extendedWorksheet.Rows.RowHeight = 15;
				m_extendedWorksheet.Columns.ColumnWidth = 8.43;

				//Open Progress dialog
				//13 steps = data gathering + 12 sections
				pm = new ProgressMeter(true, 13, 1);
				// The meter is shown before data gathering, but its first step comes only after
				// all seven GetData_ calls finish. IsStop is first checked after the first
				// section, so a stop cannot interrupt data gathering.
				pm.Show();

				#endregion
				
				// Every GetData_ call must finish before the sections read the shared fields.
				// GetData_Concerns also sets the increment keys and labels that
				// WriteSection_NearTermOpenConcerns prints.
				GetData_Risks();

				GetData_Concerns();

				GetData_Components();

				GetData_Functions();

				GetData_Links();

				GetData_Requirements();

				GetData_VerificationRequirements();

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				
				#region create sections

				//2, 2 - Title
				m_extendedWorksheet.Cells[2, 2] = string.Format(ConnectorExcelStrings.DashboardProgramMgt_Title, Project.Name);
				m_extendedWorksheet.Cells[2, 2].Font.Bold = true;

				//Open Risk By Rating 
				//Rows 4 to 16 hold the chart
				WriteSection_OpenRisksByRating(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				// Returning here leaves the sections already written on the sheet, and the finally
				// block still closes the meter.
				if (pm.IsStop) return;

				//Open Risk By Type
				//Rows 4 to 16 hold the chart
				WriteSection_OpenRisksByType(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Open Risk By Mitigation Plan 
				//Rows 4 to 16 hold the chart
				WriteSection_OpenRisksByMitigationPlan(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Open Concerns by Importance
				//Rows 18 to 30 hold the chart
				WriteSection_OpenConcernsByImportance(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Near-term Open Concerns
				//Rows 18 to 30
				WriteSection_NearTermOpenConcerns(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Model Elements
				//Rows 32 to 44 hold the chart
				DateTime greaterDate = (MaximumComponentCreationDate > MaximumComponentDescriptionChangeDate)
								? MaximumComponentCreationDate
								: MaximumComponentDescriptionChangeDate;
				// greaterDate is the later of the last creation and the last description change,
				// and it sets where the timeline ends, so updates made after the last creation
				// still appear. Entities without a description contribute 1000-01-01, which never
				// wins. Example: last creation 10 Jan 2024 and last description change 3 Mar 2024
				// give a timeline through March 2024.
				WriteSection_EntityAdditionsAndUpdates(m_extendedWorksheet, 32, 44,
					m_componentCreationCountPerIncrement, m_componentVersionCountPerIncrement,
					MinimumComponentCreationDate, greaterDate, "Component");

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Functions 
				greaterDate = (MaximumFunctionCreationDate > MaximumFunctionDescriptionChangeDate)
								? MaximumFunctionCreationDate
								: MaximumFunctionDescriptionChangeDate;
				// The function timeline takes rows 46 to 58, between the component timeline and
				// the allocated-to chart.
				WriteSection_EntityAdditionsAndUpdates(m_extendedWorksheet, 46, 58,
					m_functionCreationCountPerIncrement, m_functionVersionCountPerIncrement,
					MinimumFunctionCreationDate, greaterDate, "Function");

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Functions with allocated to targets
				//Rows 60 to 72 hold the chart
				WriteSection_FunctionsWithAllocatedToTargets(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Requirements
				//Rows 74 to 86 hold the chart
				greaterDate = (MaximumRequirementCreationDate > MaximumRequirementDescriptionChangeDate)
								? MaximumRequirementCreationDate
								: MaximumRequirementDescriptionChangeDate;
				// Same end-date choice for requirements, drawn in rows 74 to 86.
				WriteSection_EntityAdditionsAndUpdates(m_extendedWorksheet, 74, 86,
					m_requirementCreationCountPerIncrement, m_requirementVersionCountPerIncrement,
					MinimumRequirementCreationDate, greaterDate, "Requirement");

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Verified Leaf Level Requirements
				//Rows 88 to 100 hold the chart
				WriteSection_VerifiedLeafLevelRequirements(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Links
				//Rows 102 to 114 hold the chart
				greaterDate = (MaximumLinkCreationDate > MaximumLinkDescriptionChangeDate)
								? MaximumLinkCreationDate
								: MaximumLinkDescriptionChangeDate;
				// Same end-date choice for links, drawn in rows 102 to 114.
				WriteSection_EntityAdditionsAndUpdates(m_extendedWorksheet, 102, 114,
					m_linkCreationCountPerIncrement, m_linkVersionCountPerIncrement,
					MinimumLinkCreationDate, greaterDate, "Link");

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;

				//Verification Requirement by Method
				//Rows 116 to 128 hold the chart
				WriteSection_VerificationRequirementsByMethod(m_extendedWorksheet);

				//Publish progress step
				Helpers.PerformProgressMeterStep(pm);
				if (pm.IsStop) return;
				#endregion
				
				//Close Progress dialog
				pm.Close();
			}
			catch (Exception ex)
			{
				// Logs the full exception text, stack trace included, but shows only ex.Message in
				// the dialog. The sheet keeps whatever sections were written before the failure.
				Globals.ThisAddIn.Log("Program Management dashboard execution error: " + ex.ToString(), true,
					System.Diagnostics.EventLogEntryType.Error);
				ExceptionHandler.HandleExpectedException(string.Format(ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Text, ex.Message),
					ConnectorExcelStrings.ExcelConnector_Error_DashboardExecution_Caption);
				return;
			}
			finally
			{
				//Close Progress dialog
				if (pm != null) pm.Close();
			}
		}

		#region Data Methods
		
		/// <summary>
		/// Counts open risks and tallies them by rating, type and mitigation plan. A risk counts as
		/// open when its status contains "Open" with that exact capitalization, so "Open" or "Open
		/// - Monitoring" match but "open" does not. Issues are handled differently: their whole
		/// status is lowercased and compared with "open". A mitigation plan of only whitespace is
		/// trimmed first, so it counts as blank.
		/// </summary>
		private void GetData_Risks()
		{
			//Get store Risk data for charting
			OpenRiskCount = 0;
			OpenRiskStatusNilCount = 0;
			OpenRiskStatusLowCount = 0;
			OpenRiskStatusMediumCount = 0;
			OpenRiskStatusHighCount = 0;
			OpenRiskStatusOtherCount = 0;
			OpenRiskTypeNilCount = 0;
			OpenRiskTypeCostCount = 0;
			OpenRiskTypeLogisticsCount = 0;
			OpenRiskTypeRequirementsCount = 0;
			OpenRiskTypeSafetyCount = 0;
			OpenRiskTypeScheduleCount = 0;
			OpenRiskTypeSecurityCount = 0;
			OpenRiskTypeTechnicalCount = 0;
			OpenRiskTypeTestAndEvalCount = 0;
			OpenRiskTypeOtherCount = 0;
			OpenRiskMitigationPlanBlankCount = 0;
			OpenRiskMitigationPlanNotBlankCount = 0;
			
			// Every entity in the Risk folder is fetched and its status read; closed risks are
			// skipped only after that read.
			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Risk);
			string sValue;
			foreach (IEntity entity in folder.GetAllEntities()) //Loop thru all Risk entities in the project
			{
				//only include "Open" Risks in the dashboard data
				if (entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Risk_status).IndexOf("Open") != -1)
				{
					OpenRiskCount++;

					//Group and store Open Risks by Rating value
					sValue = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Risk_riskRating).ToLower();
					// Values are lowercased and compared whole. "High" and "HIGH" both count as
					// high, while an empty rating or "Very High" falls into Other.
					if (sValue == "nil")
						OpenRiskStatusNilCount++;
					else if (sValue == "low")
						OpenRiskStatusLowCount++;
					else if (sValue == "medium")
						OpenRiskStatusMediumCount++;
					else if (sValue == "high")
						OpenRiskStatusHighCount++;
					else
						OpenRiskStatusOtherCount++;

					//Group and store Open Risks by Type value
					sValue = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Risk_type).ToLower();
					// Type matching is whole-string as well, so the multi-word type must read
					// exactly "test and evaluation" once lowercased; anything else goes to Other.
					if (sValue == "nil")
						OpenRiskTypeNilCount++;
					else if (sValue == "cost")
						OpenRiskTypeCostCount++;
					else if (sValue == "logistics")
						OpenRiskTypeLogisticsCount++;
					else if (sValue == "requirements")
						OpenRiskTypeRequirementsCount++;
					else if (sValue == "safety")
						OpenRiskTypeSafetyCount++;
					else if (sValue == "schedule")
						OpenRiskTypeScheduleCount++;
					else if (sValue == "security")
						OpenRiskTypeSecurityCount++;
					else if (sValue == "technical")
						OpenRiskTypeTechnicalCount++;
					else if (sValue == "test and evaluation")
						OpenRiskTypeTestAndEvalCount++;
					else
						OpenRiskTypeOtherCount++;

					//Group and store Open Risks by Mitigation Plan having Not Blank and Blank Values
					if (string.IsNullOrEmpty(entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Risk_mitigationPlan).Trim()))
						OpenRiskMitigationPlanBlankCount++;
					else
						OpenRiskMitigationPlanNotBlankCount++;
				}
			}
		}

		/// <summary>
		/// Counts open issues by importance and collects those due in the current or next
		/// half-month. SetCurrentAndNextIncrement must run before the loop, because each due-date
		/// key is compared with IncrementNowKey and IncrementNextKey.
		/// </summary>
		private void GetData_Concerns()
		{
			//Get store Concern data
			OpenConcernCount = 0;
			OpenConcernImportanceNilCount = 0;
			OpenConcernImportanceCriticalCount = 0;
			OpenConcernImportanceEssentialCount = 0;
			OpenConcernImportanceImportantCount = 0;
			OpenConcernImportanceMinorCount = 0;
			OpenConcernImportanceOtherCount = 0;
			m_openConcernsThisIncrement = new List<ConcernDueDate>();
			m_openConcernsNextIncrement = new List<ConcernDueDate>();

			#region Get "Current" and "Next" increment

			SetCurrentAndNextIncrement();
			#endregion

			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Issue);
			string sValue;
			string sDueDate;
			foreach (IEntity entity in folder.GetAllEntities()) //Loop thru all Issue entities in the project
			{
				//only include "Open" Issues in the dashboard data
				if (entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Nexus_status).ToLower() == "open")
				{
					OpenConcernCount++;

					//Group and store Open Concerns by Importance value
					sValue = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Nexus_importance).ToLower();
					// Same whole-string, lowercased matching as the risk ratings. An empty
					// importance counts as Other, not Nil.
					if (sValue == "nil")
						OpenConcernImportanceNilCount++;
					else if (sValue == "critical")
						OpenConcernImportanceCriticalCount++;
					else if (sValue == "essential")
						OpenConcernImportanceEssentialCount++;
					else if (sValue == "important")
						OpenConcernImportanceImportantCount++;
					else if (sValue == "minor")
						OpenConcernImportanceMinorCount++;
					else
						OpenConcernImportanceOtherCount++;

					//Group and store Open Concerns for Near-term Open Concerns
					sDueDate = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.Nexus_dueDate);
					// Issues with no due date still count in the importance chart but are never
					// listed. A non-empty value is parsed with DateTime.Parse using the current
					// culture. Text it cannot parse throws, and Execute's catch then ends the
					// whole run.
					if (!string.IsNullOrEmpty(sDueDate))
					{
						DateTime dueDate = DateTime.Parse(sDueDate);
						// Days 1 to 14 fall in FirstHalf and day 15 onward in SecondHalf. For
						// example, 14 May 2024 gives "202405" followed by FirstHalf's text, and 15
						// May gives SecondHalf's. Due dates outside the two increments, overdue
						// ones included, go into neither list.
						MonthIncrement monthIncrement = (dueDate.Day < 15)
										? MonthIncrement.FirstHalf
										: MonthIncrement.SecondHalf; //Since peices are broken up for 2 week chunks
						sValue = GetIncrementOfYearKey(dueDate.Year, dueDate.Month, monthIncrement);

						//If this issue has "Current" increment due date, add to its List
						if (sValue == IncrementNowKey)
							m_openConcernsThisIncrement.Add(new ConcernDueDate(entity, dueDate));

						//If this issue has "Next" increment due date, add to its List
						else if (sValue == IncrementNextKey)
							m_openConcernsNextIncrement.Add(new ConcernDueDate(entity, dueDate));
					}
				}
			}
		}

		/// <summary>
		/// Scans every component once. It tracks the earliest and latest CreationStamp, counts
		/// creations per half-month and counts description versions per half-month. The latest
		/// description date returned for each entity can raise
		/// MaximumComponentDescriptionChangeDate. GetData_Functions, GetData_Requirements and
		/// GetData_Links repeat this scan with their own fields.
		/// </summary>
		private void GetData_Components()
		{
			//Get store Component data "CreationStamp" and "DescriptionStamp" and "All Versions of Description" properties by Increments
			m_componentCreationCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			m_componentVersionCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			// Sentinels chosen so the first component replaces both bounds. With no components
			// they stay crossed (minimum after maximum).
			MinimumComponentCreationDate = new DateTime(3000, 1, 1);
			MaximumComponentCreationDate = new DateTime(1000, 1, 1);
			MaximumComponentDescriptionChangeDate = new DateTime(1000, 1, 1);
			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Component);
			foreach (IEntity entity in folder.GetAllEntities())
			{
				//Check for new (lowest) creation date
				if (entity.CreationStamp < MinimumComponentCreationDate)
					MinimumComponentCreationDate = entity.CreationStamp;

				//Check for new greatest creation date
				if (entity.CreationStamp > MaximumComponentCreationDate)
					MaximumComponentCreationDate = entity.CreationStamp;

				//Count Component by CreationStamp value
				SetCreationDateCountPerIncrement(entity, m_componentCreationCountPerIncrement);

				//Update Component Versions by "DescriptionStamp" and "All Versions of Description" properties by Increments
				DateTime descDate = SetDescriptionVersionCountPerIncrement(entity, m_componentVersionCountPerIncrement);
				if (descDate > MaximumComponentDescriptionChangeDate)
					MaximumComponentDescriptionChangeDate = descDate;
			}
		}

		/// <summary>
		/// Same scan as components, plus a count of functions with at least one allocatedto target.
		/// TotalFunctionsCount rises for every function, so it equals the number of entities the
		/// folder returned.
		/// </summary>
		private void GetData_Functions()
		{
			//Get store Function data "CreationStamp" and "DescriptionStamp" and "All Versions of Description" properties by Increments
			//Also Functions with Allocated To Targets in this section
			m_functionCreationCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			m_functionVersionCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			MinimumFunctionCreationDate = new DateTime(3000, 1, 1);
			MaximumFunctionCreationDate = new DateTime(1000, 1, 1);
			MaximumFunctionDescriptionChangeDate = new DateTime(1000, 1, 1);
			FunctionWithAllocatedToTargetsCount = 0;
			TotalFunctionsCount = 0;
			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Function);
			foreach (IEntity entity in folder.GetAllEntities())
			{
				//Check for new (lowest) creation date
				if (entity.CreationStamp < MinimumFunctionCreationDate)
					MinimumFunctionCreationDate = entity.CreationStamp;

				//Check for new greatest creation date
				if (entity.CreationStamp > MaximumFunctionCreationDate)
					MaximumFunctionCreationDate = entity.CreationStamp;

				//Count Function by CreationStamp value
				SetCreationDateCountPerIncrement(entity, m_functionCreationCountPerIncrement);

				//Update Function Versions by "DescriptionStamp" and "All Versions of Description" properties by Increments
				DateTime descDate = SetDescriptionVersionCountPerIncrement(entity, m_functionVersionCountPerIncrement);
				if (descDate > MaximumFunctionDescriptionChangeDate)
					MaximumFunctionDescriptionChangeDate = descDate;

				// Increment if the function has an allocated to target
				if (entity.GetRelationshipTargets(RelationDefinitionConstants.allocatedto).Any())
					FunctionWithAllocatedToTargetsCount++;

				TotalFunctionsCount++;
			}
		}

		/// <summary>
		/// Same scan as components, plus the leaf check. A requirement with no children is a leaf,
		/// and only leaves are tested for a verifiedby target, so parent requirements never enter
		/// the verified chart.
		/// </summary>
		private void GetData_Requirements()
		{
			//Get store Requirement data "CreationStamp" and "DescriptionStamp" and "All Versions of Description" properties by Increments
			//Also Leaf Level Requirements in this loop
			m_requirementCreationCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			m_requirementVersionCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			MinimumRequirementCreationDate = new DateTime(3000, 1, 1);
			MaximumRequirementCreationDate = new DateTime(1000, 1, 1);
			MaximumRequirementDescriptionChangeDate = new DateTime(1000, 1, 1);
			TotalLeafLevelRequirementsCount = 0;
			VerifiedRequirementsCount = 0;
			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Requirement);
			foreach (IEntity entity in folder.GetAllEntities()) //Loop thru all Requirement entities in the project
			{
				//Check for new (lowest) creation date
				if (entity.CreationStamp < MinimumRequirementCreationDate)
					MinimumRequirementCreationDate = entity.CreationStamp;

				//Check for new greatest creation date
				if (entity.CreationStamp > MaximumRequirementCreationDate)
					MaximumRequirementCreationDate = entity.CreationStamp;

				//Count Requirement by CreationStamp value
				SetCreationDateCountPerIncrement(entity, m_requirementCreationCountPerIncrement);

				//Update Requirement Versions by "DescriptionStamp" and "All Versions of Description" properties by Increments
				DateTime descDate = SetDescriptionVersionCountPerIncrement(entity, m_requirementVersionCountPerIncrement);
				if (descDate > MaximumRequirementDescriptionChangeDate)
					MaximumRequirementDescriptionChangeDate = descDate;

				//Calculate Leaf Level Requirements
				if (!entity.GetChildren().Any())
				{
					TotalLeafLevelRequirementsCount++;

					//Count Verified Requirements
					if (entity.GetRelationshipTargets(RelationDefinitionConstants.verifiedby).Any())
						VerifiedRequirementsCount++;
				}
			}
		}

		/// <summary>
		/// Same scan as components over the Link folder; links get no extra counts.
		/// </summary>
		private void GetData_Links()
		{
			//Get store Link data "CreationStamp" and "DescriptionStamp" and "All Versions of Description" properties by Increments
			m_linkCreationCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			m_linkVersionCountPerIncrement = new Dictionary<string, IncrementOfYear>();
			MinimumLinkCreationDate = new DateTime(3000, 1, 1);
			MaximumLinkCreationDate = new DateTime(1000, 1, 1);
			MaximumLinkDescriptionChangeDate = new DateTime(1000, 1, 1);
			IFolder folder = Project.GetFolder(EntityDefinitionConstants.Link);
			foreach (IEntity entity in folder.GetAllEntities())
			{
				//Check for new (lowest) creation date
				if (entity.CreationStamp < MinimumLinkCreationDate)
					MinimumLinkCreationDate = entity.CreationStamp;

				//Check for new greatest creation date
				if (entity.CreationStamp > MaximumLinkCreationDate)
					MaximumLinkCreationDate = entity.CreationStamp;

				//Count Link by CreationStamp value
				SetCreationDateCountPerIncrement(entity, m_linkCreationCountPerIncrement);

				//Update Link Versions by "DescriptionStamp" and "All Versions of Description" properties by Increments
				DateTime descDate = SetDescriptionVersionCountPerIncrement(entity, m_linkVersionCountPerIncrement);
				if (descDate > MaximumLinkDescriptionChangeDate)
					MaximumLinkDescriptionChangeDate = descDate;
			}
		}

		/// <summary>
		/// No status filter applies here: every verification requirement counts, and each lands in
		/// one method bucket, with empty or unknown methods going to Other.
		/// </summary>
		private void GetData_VerificationRequirements()
		{
			//Get store VerificationRequirement data
			TotalVerificationReqCount = 0;
			VerificationReqMethodNilCount = 0;
			VerificationReqMethodAnalysisCount = 0;
			VerificationReqMethodDemonstrationCount = 0;
			VerificationReqMethodInspectionCount = 0;
			VerificationReqMethodTestCount = 0;
			VerificationReqMethodOtherCount = 0;

			IFolder folder = Project.GetFolder(EntityDefinitionConstants.VerificationRequirement);
			string sValue;
			foreach (IEntity entity in folder.GetAllEntities()) //Loop thru all VerificationRequirement entities in the project
			{
				TotalVerificationReqCount++;
				//Group and store VerificationRequirement by Method value
				sValue = entity.GetAttributeValueString(EntityAttributeDefinitionConstants.VerificationRequirement_method).ToLower();
				if (sValue == "nil")
					VerificationReqMethodNilCount++;
				else if (sValue == "analysis")
					VerificationReqMethodAnalysisCount++;
				else if (sValue == "demonstration")
					VerificationReqMethodDemonstrationCount++;
				else if (sValue == "inspection")
					VerificationReqMethodInspectionCount++;
				else if (sValue == "test")
					VerificationReqMethodTestCount++;
				else
					VerificationReqMethodOtherCount++;
			}
		}
		
		#endregion

		/// <summary>
		/// Derives the current half-month from the local clock, and the one that follows it. Before
		/// the 15th, the next increment is the second half of the same month. From the 15th on, it
		/// is the first half of the next month, found with AddMonths, so December rolls into
		/// January of the next year. Example: 20 Dec 2024 gives now = December 2024 SecondHalf and
		/// next = January 2025 FirstHalf.
		/// </summary>
		private void SetCurrentAndNextIncrement()
		{
			MonthIncrement monthIncrementNow;
			MonthIncrement monthIncrementNext;

			//Which "increment" are we currently in?
			DateTime today = DateTime.Now;
			DateTime dateNext;
			// dateNext only supplies the year and month of the next increment; its day is never
			// read afterwards.
			if (today.Day < 15)
			{
				dateNext = new DateTime(today.Year, today.Month, 15); //15th of Current month
				monthIncrementNow = MonthIncrement.FirstHalf;
				monthIncrementNext = MonthIncrement.SecondHalf;
			}
			else
			{
				dateNext = new DateTime(today.AddMonths(1).Year, today.AddMonths(1).Month, 1); //1st of Next month
				monthIncrementNow = MonthIncrement.SecondHalf;
				monthIncrementNext = MonthIncrement.FirstHalf;
			}

			//Assign values to the appropriate properties
			IncrementNowKey = GetIncrementOfYearKey(today.Year, today.Month, monthIncrementNow);
			IncrementNextKey = GetIncrementOfYearKey(dateNext.Year, dateNext.Month, monthIncrementNext);
			// The labels come from the same helper the timeline uses for its column headings, so
			// list headings and chart categories read alike.
			IncrementNowLabel = Helpers.GetYearMonthIncrementLabel(today.Year, today.Month, monthIncrementNow);
			IncrementNextLabel = Helpers.GetYearMonthIncrementLabel(dateNext.Year, dateNext.Month, monthIncrementNext);
		}

		/// <summary>
		/// Adds one to the half-month bucket of the entity's CreationStamp, creating the bucket on
		/// first use. Only increments that had a creation get a key; the timeline section reads
		/// missing keys as zero.
		/// </summary>
		private void SetCreationDateCountPerIncrement(IEntity entity, Dictionary<string, IncrementOfYear> creationCountPerIncrementHash)
		{
			DateTime creationDate = entity.CreationStamp;
			int year = creationDate.Year;
			int month = creationDate.Month;
			MonthIncrement monthIncrement = (creationDate.Day < 15) ? MonthIncrement.FirstHalf : MonthIncrement.SecondHalf; //Since peices are broken up for 2 week chunks
			string key = GetIncrementOfYearKey(year, month, monthIncrement);

			IncrementOfYear increment;
			//Does it already exist? If not, create it.
			if (!creationCountPerIncrementHash.ContainsKey(key))
			{
				// The new entry is added before its Count is raised, and the raise goes through
				// the local variable. The stored entry changes only because both refer to the same
				// object, so the count would not persist if IncrementOfYear copied by value.
				increment = new IncrementOfYear(year, month, monthIncrement);
				creationCountPerIncrementHash.Add(key, increment);
			}
			else
				increment = creationCountPerIncrementHash[key];

			//increment count
			increment.Count += 1;
		}

		/// <summary>
		/// Counts each description version that GetAttributeVersions returns into its half-month
		/// bucket, and returns the latest version's Created date. If the current description value
		/// is null, no versions are read and 1000-01-01 comes back; the same happens when no
		/// versions are returned. Such entities add no updates and cannot move the maximum change
		/// date.
		/// </summary>
		private DateTime SetDescriptionVersionCountPerIncrement(IEntity entity, Dictionary<string, IncrementOfYear> versionCountPerIncrement)
		{
			DateTime maxDate = new DateTime(1000, 1, 1);

			//If description attr. value is null, skip processing and return 
			if (entity.Attributes[EntityAttributeDefinitionConstants.Element_description].GetValue() == null)
				return maxDate;

			DateTime descDate;
			int year;
			int month;
			MonthIncrement monthIncrement;
			string key;
			IncrementOfYear increment;
			//Process all versions of Descriptions and count updates
			foreach (IAttributeVersion attrVersion in entity.GetAttributeVersions(EntityAttributeDefinitionConstants.Element_description))
			{
				//Get max date
				descDate = attrVersion.Created;
				if (descDate > maxDate)
					maxDate = descDate;

				//Count by Description version date
				year = descDate.Year;
				month = descDate.Month;
				monthIncrement = (descDate.Day < 15) ? MonthIncrement.FirstHalf : MonthIncrement.SecondHalf; //Since peices are broken up for 2 week chunks
				key = GetIncrementOfYearKey(year, month, monthIncrement);

				//Does it already exist? If not, create it.
				if (!versionCountPerIncrement.ContainsKey(key))
				{
					increment = new IncrementOfYear(year, month, monthIncrement);
					versionCountPerIncrement.Add(key, increment);
				}
				else
					increment = versionCountPerIncrement[key];

				//increment count
				increment.Count += 1;
			}

			return maxDate;
		}

		/// <summary>
		/// Builds the key from the year, the month padded to two digits and the increment's string
		/// form; for example 2024, 3, FirstHalf gives "202403" followed by FirstHalf's text.
		/// WriteSection_EntityAdditionsAndUpdates builds the same format inline, so the two must
		/// change together.
		/// </summary>
		private string GetIncrementOfYearKey(int year, int month, MonthIncrement monthIncrement)
		{
			return year.ToString() + month.ToString("00") + monthIncrement.ToString();
		}

		#region "Tab Sections"

		#region Open Risk Sections
		
		/// <summary>
		/// Writes a label/count table in columns B and C from row 4, then places a clustered column
		/// chart over B4:G16 that plots it. Each label shows the count and the helper's percentage
		/// of OpenRiskCount. The parameter shadows the field of the same name, as in every
		/// WriteSection_ method.
		/// </summary>
		private void WriteSection_OpenRisksByRating(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[4, 2] = string.Format("Nil ({0} / {1})", OpenRiskStatusNilCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskStatusNilCount, OpenRiskCount));
				m_extendedWorksheet.Cells[4, 3] = OpenRiskStatusNilCount.ToString();
				m_extendedWorksheet.Cells[5, 2] = string.Format("Low ({0} / {1})", OpenRiskStatusLowCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskStatusLowCount, OpenRiskCount));
				m_extendedWorksheet.Cells[5, 3] = OpenRiskStatusLowCount.ToString();
				m_extendedWorksheet.Cells[6, 2] = string.Format("Medium ({0} / {1})", OpenRiskStatusMediumCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskStatusMediumCount, OpenRiskCount));
				m_extendedWorksheet.Cells[6, 3] = OpenRiskStatusMediumCount.ToString();
				m_extendedWorksheet.Cells[7, 2] = string.Format("High ({0} / {1})", OpenRiskStatusHighCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskStatusHighCount, OpenRiskCount));
				m_extendedWorksheet.Cells[7, 3] = OpenRiskStatusHighCount.ToString();
				// The Other row is written only when it is non-zero, and dataRange ends at row 7 or
				// row 8 to match, so the chart shows no empty Other bar.
				if (OpenRiskStatusOtherCount > 0)
				{
					m_extendedWorksheet.Cells[8, 2] = string.Format("Other ({0} / {1})", OpenRiskStatusOtherCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskStatusOtherCount, OpenRiskCount));
					m_extendedWorksheet.Cells[8, 3] = OpenRiskStatusOtherCount.ToString();
				}

				dataRange = (OpenRiskStatusOtherCount == 0)
					? Helpers.GetRange(m_extendedWorksheet, 4, 2, 7, 3)
					: Helpers.GetRange(m_extendedWorksheet, 4, 2, 8, 3);
				// chartRange only sets where the chart sits, and it covers the table cells. dataRange is
				// the data the chart plots.
				chartRange = Helpers.GetRange(m_extendedWorksheet, 4, 2, 16, 7);

				string chartName = string.Concat(DASHBOARD_ABBREV, "OpenRisksByRating");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xlColumnClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				// The single data series needs no legend, because the category labels already name
				// each bar.
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_RisksRating_Count, OpenRiskCount.ToString()), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				// COM wrappers obtained in this method are released in finally, so they are let go
				// even when a step throws. The chart itself stays with the worksheet's Controls.
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}

		private void WriteSection_OpenRisksByType(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[4, 9] = string.Format("Nil ({0} / {1})", OpenRiskTypeNilCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeNilCount, OpenRiskCount));
				m_extendedWorksheet.Cells[4, 10] = OpenRiskTypeNilCount.ToString();
				m_extendedWorksheet.Cells[5, 9] = string.Format("Cost ({0} / {1})", OpenRiskTypeCostCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeCostCount, OpenRiskCount));
				m_extendedWorksheet.Cells[5, 10] = OpenRiskTypeCostCount.ToString();
				m_extendedWorksheet.Cells[6, 9] = string.Format("Logistics ({0} / {1})", OpenRiskTypeLogisticsCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeLogisticsCount, OpenRiskCount));
				m_extendedWorksheet.Cells[6, 10] = OpenRiskTypeLogisticsCount.ToString();
				m_extendedWorksheet.Cells[7, 9] = string.Format("Requirements ({0} / {1})", OpenRiskTypeRequirementsCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeRequirementsCount, OpenRiskCount));
				m_extendedWorksheet.Cells[7, 10] = OpenRiskTypeRequirementsCount.ToString();
				m_extendedWorksheet.Cells[8, 9] = string.Format("Safety ({0} / {1})", OpenRiskTypeSafetyCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeSafetyCount, OpenRiskCount));
				m_extendedWorksheet.Cells[8, 10] = OpenRiskTypeSafetyCount.ToString();
				m_extendedWorksheet.Cells[9, 9] = string.Format("Schedule ({0} / {1})", OpenRiskTypeScheduleCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeScheduleCount, OpenRiskCount));
				m_extendedWorksheet.Cells[9, 10] = OpenRiskTypeScheduleCount.ToString();
				m_extendedWorksheet.Cells[10, 9] = string.Format("Security ({0} / {1})", OpenRiskTypeSecurityCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeSecurityCount, OpenRiskCount));
				m_extendedWorksheet.Cells[10, 10] = OpenRiskTypeSecurityCount.ToString();
				m_extendedWorksheet.Cells[11, 9] = string.Format("Technical ({0} / {1})", OpenRiskTypeTechnicalCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeTechnicalCount, OpenRiskCount));
				m_extendedWorksheet.Cells[11, 10] = OpenRiskTypeTechnicalCount.ToString();
				m_extendedWorksheet.Cells[12, 9] = string.Format("Test & Eval ({0} / {1})", OpenRiskTypeTestAndEvalCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeTestAndEvalCount, OpenRiskCount));
				m_extendedWorksheet.Cells[12, 10] = OpenRiskTypeTestAndEvalCount.ToString();
				m_extendedWorksheet.Cells[13, 9] = string.Format("Other ({0} / {1})", OpenRiskTypeOtherCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskTypeOtherCount, OpenRiskCount));
				m_extendedWorksheet.Cells[13, 10] = OpenRiskTypeOtherCount.ToString();
				
				dataRange = Helpers.GetRange(m_extendedWorksheet, 4, 9, 13, 10);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 4, 9, 16, 14);

				string chartName = string.Concat(DASHBOARD_ABBREV, "OpenRisksByType");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xlBarClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_RisksType_Count, OpenRiskCount.ToString()), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}

		/// <summary>
		/// Two rows in columns P and Q with a chart over P4:U16. The two counts add up to
		/// OpenRiskCount, since each open risk lands in exactly one of them.
		/// </summary>
		private void WriteSection_OpenRisksByMitigationPlan(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[4, 16] = string.Format("No plan ({0} / {1})", OpenRiskMitigationPlanBlankCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskMitigationPlanBlankCount, OpenRiskCount));
				m_extendedWorksheet.Cells[4, 17] = OpenRiskMitigationPlanBlankCount.ToString();
				m_extendedWorksheet.Cells[5, 16] = string.Format("Planned ({0} / {1})", OpenRiskMitigationPlanNotBlankCount.ToString(), Helpers.GetPercOfTotalStr(OpenRiskMitigationPlanNotBlankCount, OpenRiskCount));
				m_extendedWorksheet.Cells[5, 17] = OpenRiskMitigationPlanNotBlankCount.ToString();
				
				dataRange = Helpers.GetRange(m_extendedWorksheet, 4, 16, 5, 17);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 4, 16, 16, 21);

				string chartName = string.Concat(DASHBOARD_ABBREV, "OpenRisksByMitigationPlan");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xlColumnClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_RisksMitigation_Count, OpenRiskCount.ToString()), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}
		
		#endregion

		#region Open Concerns Sections

		/// <summary>
		/// Pie chart of open-issue importance from B18:C22, or through C23 when any Other value
		/// exists, drawn over B18:G30. Unlike the bar charts, the legend is not deleted here, so it
		/// names the slices.
		/// </summary>
		private void WriteSection_OpenConcernsByImportance(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;

			try
			{
				m_extendedWorksheet.Cells[18, 2] = string.Format("Nil ({0} / {1})", OpenConcernImportanceNilCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceNilCount, OpenConcernCount));
				m_extendedWorksheet.Cells[18, 3] = OpenConcernImportanceNilCount.ToString();
				m_extendedWorksheet.Cells[19, 2] = string.Format("Critical ({0} / {1})", OpenConcernImportanceCriticalCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceCriticalCount, OpenConcernCount));
				m_extendedWorksheet.Cells[19, 3] = OpenConcernImportanceCriticalCount.ToString();
				m_extendedWorksheet.Cells[20, 2] = string.Format("Essential ({0} / {1})", OpenConcernImportanceEssentialCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceEssentialCount, OpenConcernCount));
				m_extendedWorksheet.Cells[20, 3] = OpenConcernImportanceEssentialCount.ToString();
				m_extendedWorksheet.Cells[21, 2] = string.Format("Important ({0} / {1})", OpenConcernImportanceImportantCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceImportantCount, OpenConcernCount));
				m_extendedWorksheet.Cells[21, 3] = OpenConcernImportanceImportantCount.ToString();
				m_extendedWorksheet.Cells[22, 2] = string.Format("Minor ({0} / {1})", OpenConcernImportanceMinorCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceMinorCount, OpenConcernCount));
				m_extendedWorksheet.Cells[22, 3] = OpenConcernImportanceMinorCount.ToString();
				if (OpenConcernImportanceOtherCount > 0)
				{
					m_extendedWorksheet.Cells[23, 2] = string.Format("Other ({0} / {1})", OpenConcernImportanceOtherCount.ToString(), Helpers.GetPercOfTotalStr(OpenConcernImportanceOtherCount, OpenConcernCount));
					m_extendedWorksheet.Cells[23, 3] = OpenConcernImportanceOtherCount.ToString();
				}

				dataRange = (OpenConcernImportanceOtherCount == 0)
					? Helpers.GetRange(m_extendedWorksheet, 18, 2, 22, 3)
					: Helpers.GetRange(m_extendedWorksheet, 18, 2, 23, 3);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 18, 2, 30, 7);

				string chartName = string.Concat(DASHBOARD_ABBREV, "OpenConcernsByImportance");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xlPie;
				chart.SetSourceData(dataRange, Type.Missing);
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_ConcernsImportance_Count, OpenConcernCount.ToString()), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}

		/// <summary>
		/// Writes two side-by-side lists of open issues in rows 18 to 30. The current increment
		/// goes in columns I (name) and L (due date), the next one in N and Q, each sorted by
		/// earliest due date. Row 20 holds headers, rows 21 to 29 hold entries and row 30 is kept
		/// for an overflow line, so each list shows at most nine issues.
		/// </summary>
		private void WriteSection_NearTermOpenConcerns(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Font font = null;
			Excel.Range range = null;

			try
			{
				m_extendedWorksheet.Cells[18, 9] = ConnectorExcelStrings.DashboardProgramMgt_OpenConcerns;
				// font is released right after styling and then reassigned, and range below
				// follows the same pattern. The finally block releases only the objects held at
				// the end.
				font = m_extendedWorksheet.Cells[18, 9].Font;
				font.Bold = true;
				font.Underline = true;
				font.Size = 10;
				if (font != null)
				{
					Helpers.ReleaseComObject(font);
				}

				m_extendedWorksheet.Cells[19, 9] = string.Format(ConnectorExcelStrings.ExcelConnector_Increment, IncrementNowLabel);
				m_extendedWorksheet.Cells[20, 9] = ConnectorExcelStrings.DashboardProgramMgt_Concern;
				m_extendedWorksheet.Cells[20, 12] = ConnectorExcelStrings.DashboardProgramMgt_DueDate;

				m_extendedWorksheet.Cells[19, 14] = string.Format(ConnectorExcelStrings.ExcelConnector_Increment, IncrementNextLabel);
				m_extendedWorksheet.Cells[20, 14] = ConnectorExcelStrings.DashboardProgramMgt_Concern;
				m_extendedWorksheet.Cells[20, 17] = ConnectorExcelStrings.DashboardProgramMgt_DueDate;
				
				// Bolds both increment headings and both header rows, I19:Q20, at size 10.
				range = Helpers.GetRange(m_extendedWorksheet, 19, 9, 20, 17);
				font = range.Font;
				font.Bold = true;
				font.Size = 10;
				if (font != null)
				{
					Helpers.ReleaseComObject(font);
				}
				if (range != null)
				{
					Helpers.ReleaseComObject(range);
				}

				// The counter starts at 20 and rises before each write, so items 1 to 9 go to rows
				// 21 to 29. The tenth item would reach row 30; instead, the number of issues not
				// shown is written there and the loop stops. With 14 issues, index is 9 at that
				// point, so 14 - 9 = 5 is reported. With exactly nine issues, no overflow line
				// appears.
				int currentRecordCounter = 20;
				int index = 0;
				//Display Concerns by Current Increment
				if (m_openConcernsThisIncrement.Count > 0)
				{
					foreach (ConcernDueDate item in m_openConcernsThisIncrement.OrderBy(c => c.DueDate))
					{
						currentRecordCounter++;
						if (currentRecordCounter == 30)
						{
							m_extendedWorksheet.Cells[currentRecordCounter, 9] = string.Format(ConnectorExcelStrings.DashboardProgramMgt_Concerns_Difference, (m_openConcernsThisIncrement.Count - index).ToString());
							break;
						}
						m_extendedWorksheet.Cells[currentRecordCounter, 9] = item.Concern.DisplayName;
						m_extendedWorksheet.Cells[currentRecordCounter, 12] = item.DueDate.ToShortDateString();

						index++;
					}
				}
				else
				{
					currentRecordCounter++;
					// An empty list shows the common None label in row 21.
					m_extendedWorksheet.Cells[currentRecordCounter, 9] = CommonStrings.Common_Label_None;
				}

				//Display Concerns by Next Increment
				currentRecordCounter = 20;
				// Counter and index are reset so the next-increment list also starts at row 21, in
				// its own columns.
				index = 0;
				if (m_openConcernsNextIncrement.Count > 0)
				{
					foreach (ConcernDueDate item in m_openConcernsNextIncrement.OrderBy(c => c.DueDate))
					{
						currentRecordCounter++;
						if (currentRecordCounter == 30)
						{
							m_extendedWorksheet.Cells[currentRecordCounter, 14] = string.Format(ConnectorExcelStrings.DashboardProgramMgt_Concerns_Difference, (m_openConcernsNextIncrement.Count - index).ToString());
							break;
						}
						m_extendedWorksheet.Cells[currentRecordCounter, 14] = item.Concern.DisplayName;
						m_extendedWorksheet.Cells[currentRecordCounter, 17] = item.DueDate.ToShortDateString();
						
						index++;
					}
				}
				else
				{
					currentRecordCounter++;
					m_extendedWorksheet.Cells[currentRecordCounter, 14] = CommonStrings.Common_Label_None;
				}
				
				//Change font for list of Concerns so text can fit better
				range = Helpers.GetRange(m_extendedWorksheet, 18, 9, 30, 17);
				// This final size applies to the heading, both lists and the overflow row
				// together.
				font = range.Font;
				font.Size = 10;
			}
			finally
			{
				if (font != null) Helpers.ReleaseComObject(font);
				if (range != null) Helpers.ReleaseComObject(range);
			}
		}
		
		#endregion

		#region "Component, Function, Requirement, Link" sections

		/// <summary>
		/// Draws a line chart of creations and description updates per half-month for one entity
		/// class. Row startRow holds half-month labels, startRow+1 holds creations and startRow+2
		/// holds updates, one column per half-month from column C, with the row captions in column
		/// B. The chart sits over columns B to N from startRow to endRow, and the table underneath
		/// gets white text.
		/// </summary>
		private void WriteSection_EntityAdditionsAndUpdates(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet, int startRow, int endRow,
			Dictionary<string, IncrementOfYear> creationCountPerIncrementHash, Dictionary<string, IncrementOfYear> updatedCountPerIncrementHash,
			DateTime minimumCreationDate, DateTime maximumCreationDate, string className)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;

			try
			{
				m_extendedWorksheet.Cells[startRow, 2] = ConnectorExcelStrings.DashboardProgramMgt_Week;
				m_extendedWorksheet.Cells[startRow + 1, 2] = CommonStrings.Common_Label_Created;
				m_extendedWorksheet.Cells[startRow + 2, 2] = ConnectorExcelStrings.DashboardProgramMgt_Updated;

				//Write data
				int columnCounter = 2; //To Column "B" 
				// An empty folder fails both tests: it has no buckets, and its sentinel minimum of
				// 3000-01-01 lies after the maximum. The table is then only the three captions in
				// column B.
				if (creationCountPerIncrementHash.Count > 0 && maximumCreationDate >= minimumCreationDate)
				{
					//Process every year, every month
					for (int year = minimumCreationDate.Year; year <= maximumCreationDate.Year; year++)
					{
						// Every month from the minimum date's month through the end date's month
						// gets two columns, first half then second, whether or not it had
						// activity. Example: minimum 20 Nov 2023 and end date 3 Feb 2024 cover
						// Nov, Dec, Jan and Feb, filling columns C through J and leaving
						// columnCounter at 10. The first half of November is included even though
						// nothing was created before the 20th.
						for (int month = 1; month <= 12; month++)
						{
							//Skip the increments before the minumum creation date on the first year
							if (year != minimumCreationDate.Year || month >= minimumCreationDate.Month)
							{
								//Stop processing if we reach the "greater" date's month
								if (year == maximumCreationDate.Year && month > maximumCreationDate.Month)
									break;

								//Month part 1 values
								string key = year.ToString() + month.ToString("00") + MonthIncrement.FirstHalf.ToString();
								// Keys are rebuilt here in GetIncrementOfYearKey's format, and a
								// bucket with no entry is written as 0. Update buckets from before
								// the first creation month are never read, because the range
								// starts at the minimum creation date.
								int creationCount = (creationCountPerIncrementHash.ContainsKey(key))
									? creationCountPerIncrementHash[key].Count : 0;
								int updatedCount = (updatedCountPerIncrementHash.ContainsKey(key))
									? updatedCountPerIncrementHash[key].Count : 0;

								//Month part 2 values
								key = year.ToString() + month.ToString("00") + MonthIncrement.SecondHalf.ToString();
								int creationCount2 = (creationCountPerIncrementHash.ContainsKey(key))
									? creationCountPerIncrementHash[key].Count : 0;
								int updatedCount2 = (updatedCountPerIncrementHash.ContainsKey(key))
									? updatedCountPerIncrementHash[key].Count : 0;

								columnCounter++;
								m_extendedWorksheet.Cells[startRow, columnCounter] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.FirstHalf); //"Key"
								m_extendedWorksheet.Cells[startRow + 1, columnCounter] = creationCount.ToString(); //"Additions"
								m_extendedWorksheet.Cells[startRow + 2, columnCounter] = updatedCount.ToString(); //"Updates"

								columnCounter++;
								m_extendedWorksheet.Cells[startRow, columnCounter] = Helpers.GetYearMonthIncrementLabel(year, month, MonthIncrement.SecondHalf);
								m_extendedWorksheet.Cells[startRow + 1, columnCounter] = creationCount2.ToString();
								m_extendedWorksheet.Cells[startRow + 2, columnCounter] = updatedCount2.ToString();
							}
						}
					}
				}

				// dataRange covers the label row and both count rows from column B to the last
				// column written. chartRange is fixed to end at column N, however many half-month
				// columns the data has.
				dataRange = Helpers.GetRange(m_extendedWorksheet, startRow, 2, (startRow + 2), columnCounter);
				chartRange = Helpers.GetRange(m_extendedWorksheet, startRow, 2, endRow, 14);

				//Set footer text color to "background"
				dataRange.Font.Color = ColorTranslator.ToOle(Color.White);

				// The name includes className and a space, for example "PROGRAM_MGT_Component
				// AdditionsAndUpdates", which keeps the four timeline charts apart.
				string chartName = DASHBOARD_ABBREV + className + " AdditionsAndUpdates";
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xlLine;
				chart.SetSourceData(dataRange, Type.Missing);
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_AdditionsAndUpdates, className), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}
		
		#endregion

		#region "Function" section
		
		/// <summary>
		/// Two bars in rows 60 and 61, for functions with and without allocatedto targets. The
		/// 'without' value is the total minus the 'with' count; it stays non-negative because both
		/// numbers come from the same loop.
		/// </summary>
		private void WriteSection_FunctionsWithAllocatedToTargets(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[60, 2] = string.Format("Has 'allocated to' targets ({0} / {1})", FunctionWithAllocatedToTargetsCount.ToString(), Helpers.GetPercOfTotalStr(FunctionWithAllocatedToTargetsCount, TotalFunctionsCount));
				m_extendedWorksheet.Cells[60, 3] = FunctionWithAllocatedToTargetsCount.ToString();
				int withOutCount = TotalFunctionsCount - FunctionWithAllocatedToTargetsCount;
				m_extendedWorksheet.Cells[61, 2] = string.Format("No 'allocated to' targets  ({0} / {1})", withOutCount.ToString(), Helpers.GetPercOfTotalStr(withOutCount, TotalFunctionsCount));
				m_extendedWorksheet.Cells[61, 3] = withOutCount.ToString();

				dataRange = Helpers.GetRange(m_extendedWorksheet, 60, 2, 61, 3);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 60, 2, 72, 7);

				string chartName = string.Concat(DASHBOARD_ABBREV, "AllocatedFunctions");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xl3DColumnClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				Helpers.SetChartTitle(chart, ConnectorExcelStrings.DashboardProgramMgt_AllocatedFunctions, CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}

		#endregion

		#region "Requirement" section
		
		/// <summary>
		/// Verified versus not verified among leaf requirements only, in rows 88 and 89.
		/// notVerifiedCount is derived as leaves minus verified.
		/// </summary>
		private void WriteSection_VerifiedLeafLevelRequirements(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[88, 2] = string.Format("Verified ({0} / {1})", VerifiedRequirementsCount.ToString(), Helpers.GetPercOfTotalStr(VerifiedRequirementsCount, TotalLeafLevelRequirementsCount));
				m_extendedWorksheet.Cells[88, 3] = VerifiedRequirementsCount.ToString();
				int notVerifiedCount = TotalLeafLevelRequirementsCount - VerifiedRequirementsCount;
				m_extendedWorksheet.Cells[89, 2] = string.Format("Not Verified ({0} / {1})", notVerifiedCount.ToString(), Helpers.GetPercOfTotalStr(notVerifiedCount, TotalLeafLevelRequirementsCount));
				m_extendedWorksheet.Cells[89, 3] = notVerifiedCount.ToString();

				dataRange = Helpers.GetRange(m_extendedWorksheet, 88, 2, 89, 3);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 88, 2, 100, 7);

				string chartName = string.Concat(DASHBOARD_ABBREV, "VerifiedLeafLevelRequirements");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xl3DBarClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				// The title receives the leaf total as an int, with no ToString.
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_VerifiedLeafRequirements_Count, TotalLeafLevelRequirementsCount), CHART_TITLE_FONT_SIZE);
			}
			finally
			{
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}

		/// <summary>
		/// Same optional-Other pattern as the rating chart. Rows 116 to 120 are always written, row
		/// 121 only when an unmatched method exists, and dataRange ends at the matching row.
		/// </summary>
		private void WriteSection_VerificationRequirementsByMethod(Microsoft.Office.Tools.Excel.Worksheet m_extendedWorksheet)
		{
			Excel.Range dataRange = null;
			Excel.Range chartRange = null;
			Excel.Legend legend = null;
			Excel.Axis axis = null;

			try
			{
				m_extendedWorksheet.Cells[116, 2] = string.Format("Nil ({0} / {1})", VerificationReqMethodNilCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodNilCount, TotalVerificationReqCount));
				m_extendedWorksheet.Cells[116, 3] = VerificationReqMethodNilCount.ToString();
				m_extendedWorksheet.Cells[117, 2] = string.Format("Analysis ({0} / {1})", VerificationReqMethodAnalysisCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodAnalysisCount, TotalVerificationReqCount));
				m_extendedWorksheet.Cells[117, 3] = VerificationReqMethodAnalysisCount.ToString();
				m_extendedWorksheet.Cells[118, 2] = string.Format("Demonstration ({0} / {1})", VerificationReqMethodDemonstrationCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodDemonstrationCount, TotalVerificationReqCount));
				m_extendedWorksheet.Cells[118, 3] = VerificationReqMethodDemonstrationCount.ToString();
				m_extendedWorksheet.Cells[119, 2] = string.Format("Inspection ({0} / {1})", VerificationReqMethodInspectionCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodInspectionCount, TotalVerificationReqCount));
				m_extendedWorksheet.Cells[119, 3] = VerificationReqMethodInspectionCount.ToString();
				m_extendedWorksheet.Cells[120, 2] = string.Format("Test ({0} / {1})", VerificationReqMethodTestCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodTestCount, TotalVerificationReqCount));
				m_extendedWorksheet.Cells[120, 3] = VerificationReqMethodTestCount.ToString();
				if (VerificationReqMethodOtherCount > 0)
				{
					m_extendedWorksheet.Cells[121, 2] = string.Format("Other ({0} / {1})", VerificationReqMethodOtherCount.ToString(), Helpers.GetPercOfTotalStr(VerificationReqMethodOtherCount, TotalVerificationReqCount));
					m_extendedWorksheet.Cells[121, 3] = VerificationReqMethodOtherCount.ToString();
				}

				dataRange = (VerificationReqMethodOtherCount == 0)
					? Helpers.GetRange(m_extendedWorksheet, 116, 2, 120, 3)
					: Helpers.GetRange(m_extendedWorksheet, 116, 2, 121, 3);
				chartRange = Helpers.GetRange(m_extendedWorksheet, 116, 2, 128, 7);

				string chartName = string.Concat(DASHBOARD_ABBREV, "VerReqsByMethod");
				Microsoft.Office.Tools.Excel.Chart chart = m_extendedWorksheet.Controls.AddChart(chartRange, chartName);
				chart.ChartType = Excel.XlChartType.xl3DColumnClustered;
				chart.SetSourceData(dataRange, Type.Missing);
				legend = chart.Legend as Excel.Legend;
				legend.Delete();
				axis = chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary) as Excel.Axis;
				if (axis != null)
					axis.TickLabels.Font.Size = 8;
				// This title uses size 10 directly instead of CHART_TITLE_FONT_SIZE.
				Helpers.SetChartTitle(chart, string.Format(ConnectorExcelStrings.DashboardProgramMgt_VerificationRequirements_Count, TotalVerificationReqCount), 10);
			}
			finally
			{
				if (axis != null) Helpers.ReleaseComObject(axis);
				if (legend != null) Helpers.ReleaseComObject(legend);
				if (dataRange != null) Helpers.ReleaseComObject(dataRange);
				if (chartRange != null) Helpers.ReleaseComObject(chartRange);
			}
		}
		
		#endregion

		#endregion
	}
}
