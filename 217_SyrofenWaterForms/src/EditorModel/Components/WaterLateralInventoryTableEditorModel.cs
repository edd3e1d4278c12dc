/*
 * Summarizes lateral pipes as one row giving a total count and total length, and can turn that row
 * into a one-section report. Counts comes from the pipe calculator and Count from Diameters. The
 * column order set in InitializeColumnDefinitions, count at 0 and length at 1, is the order
 * NewReportGenerator reads by index.
 */
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class WaterLateralInventoryTableEditorModel : PipeInventoryTableEditorModel
	{
		public WaterLateralInventoryTableEditorModel(PipeInventoryCalculator pipeCalculator, IDomainDataSet domainDataSet, NumericPresentationManager anpm) : base(pipeCalculator, domainDataSet, anpm) 
			{
				// Counts is taken from the calculator after the base constructor has finished.
				Counts = pipeCalculator.Counts;
			}

		/// <summary>
		/// Every index gets the same translated label, because the table presents all laterals as
		/// one row.
		/// </summary>
		public override string GetRowLabelAt(int aindex)
		{
			return TextManager.Current["allLaterals"];
		}

		public override IReportGenerator NewReportGenerator(int elementId)
		{
			// With no rows, the report carries only the table's name and label and has no
			// sections.
			if (Count == 0)
				return new XtraReportGenerator(Name, Label, 0, 0);

			IReportGenerator reportGenerator = new XtraReportGenerator(string.Empty, string.Empty, 0, 0);
			IReportSection reportSection = new XtraReportSection(Name, Label, reportGenerator);

			ColumnDefinition columnDef = (ColumnDefinition)ColumnDefinitions[0];
			string columnLabel = columnDef.Label;
			// Row 0 of the count column must hold an int, or this cast throws.
			int count = (int)columnDef.GetValueAt(0);
			WaterPipeInventoryNonUnitizedReportFieldDefinition fd = new WaterPipeInventoryNonUnitizedReportFieldDefinition(this, new NullField(string.Empty, string.Empty), string.Empty, count, columnLabel, count);
			reportSection.FieldDefinitions.Add(fd);

			columnDef = (ColumnDefinition)ColumnDefinitions[1];
			columnLabel = columnDef.Label;
			string lengthValueAsString = (string)columnDef.GetValueAt(0);
			NumericFormatter lengthFormatter = ((IUnitizedFieldDefinition)(columnDef.FieldDefinition)).NumericFormatterEditorModel().NumericFormatter;
			// The length comes back as formatted text and is parsed with the current culture. For
			// example, "1.234,5" in a culture that uses a comma decimal separator becomes 1234.5;
			// text from another culture would not parse.
			WaterPipeInventoryReportFieldDefinition fd2 = new WaterPipeInventoryReportFieldDefinition(this, new NullUnitizedField(string.Empty, string.Empty, UnitConversionManager.Current.UnitIndexFor(lengthFormatter.DisplayUnit)), string.Empty, lengthValueAsString, lengthFormatter, columnLabel, double.Parse(lengthValueAsString, CultureInfo.CurrentCulture));
			reportSection.FieldDefinitions.Add(fd2);

			reportGenerator.ReportSections.Add(reportSection);
			return reportGenerator;
		}

		public override string Label
		{
			get { return TextManager.Current["WaterLateralInventoryTableModel"]; }
		}

		public override int Count
		{
			get { return Diameters.Count; }
		}

		public ArrayList Counts { get; private set; }

		protected override void InitializeColumnDefinitions()
		{
			m_listColumnDefinitions = new ArrayList();
			ColumnDefinition countColumn = null;
			ColumnDefinition lengthColumn = null;

			// The length formatter is looked up once by name and passed to the length column.
			NumericFormatter lengthFormatter = this.NumericPresentationManager[GetLengthFormatterName()];

			countColumn = new ColumnDefinition(new WaterLateralInventoryCountFieldDefinition(0, this), 18);
			countColumn.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Center;
			this.ColumnDefinitions.Add(countColumn);
			// Each column's definition is also added to FieldDefinitions, so both lists stay in
			// the same order.
			this.FieldDefinitions.Add(countColumn.FieldDefinition);

			lengthColumn = new ColumnDefinition(new WaterLateralInventoryLengthFieldDefinition(0, this, lengthFormatter), 18);
			lengthColumn.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Center;
			this.ColumnDefinitions.Add(lengthColumn);
			this.FieldDefinitions.Add(lengthColumn.FieldDefinition);
		}
	}
}
