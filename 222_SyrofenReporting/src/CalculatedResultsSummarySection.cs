/*
 * Builds a four-column, 25-row results table for one scenario: the base class uses these labels,
 * counts and the filled rows, where each row holds an hour and fixed grade, pressure and demand
 * text.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
	internal class CalculatedResultsSummarySection : TabularReportSectionBase
	{
		public CalculatedResultsSummarySection(IDomainProject domainProject, int scenarioID, int elementID)
			: base(domainProject, scenarioID, SectionType.CalculatedResultsSummary)
		{
			ElementID = elementID;
		}

		protected override void InitializeColumnLabels()
		{
			ColumnLabels.Add("Time (hours)");
			// Environment.NewLine puts the unit on a second header line.
			ColumnLabels.Add("Hydraulic Grade" + Environment.NewLine + "(m)");
			ColumnLabels.Add("Pressure" + Environment.NewLine + "(kPa)");
			ColumnLabels.Add("Demand" + Environment.NewLine + "(L/s)");
		}

		protected override void InitializeSectionTableImpl()
		{
			int i = 0;
			int j = 0;
			// The bound must match RowCount, so rows 0 to 24 are written.
			for (int timeStep = 0; timeStep < 25; timeStep++)
			{
				// The "0.0" format turns hour 3 into "3.0".
				SectionTable[i][j] = timeStep.ToString("0.0");
				SectionTable[i][++j] = "233.9";
				SectionTable[i][++j] = "230.9";
				SectionTable[i][++j] = "1.7";
				i++;
				// Resetting j restarts the next row at column 0, and the three ++j steps fill
				// columns 1 to 3, matching ColumnCount.
				j = 0;
			}
		}

		public override string SectionTitle => TextManager.Current["hr_Section_CalculatedResultsSummary"];

		protected override int ColumnCount => 4;

		protected override int RowCount => 25;

		private int ElementID { get; set; }
	}
}
