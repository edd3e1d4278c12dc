/*
 * Specializes the pipe inventory table for laterals: diameter formatting comes from the pipe
 * element manager's physical diameter field, volume uses the standard volume formatter, and the
 * table can be turned into a one-section report. The report reads every row of the second-to-last
 * column and parses each displayed string back into a number.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class LateralInventoryTableEditorModel : PipeInventoryTableEditorModel
	{
		public LateralInventoryTableEditorModel(PipeInventoryCalculator pipeCalculator, IDomainDataSet domainDataSet, NumericPresentationManager anpm) 
			: base(pipeCalculator, domainDataSet, anpm)
		{
		}

		public override IReportGenerator NewReportGenerator(int elementId) 
		{
			// The column index is counted from the end, so adding or removing columns at the end
			// changes which column is reported.
			ColumnDefinition columnDefinition = (ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - 2];
			
			// Create report generator
			IReportGenerator generator = new XtraReportGenerator(String.Empty, String.Empty, 0, 0);

			// Create report section from info
			IReportSection tableSection = new XtraReportSection("LateralInventory", TextManager.Current["LateralInventory"], generator);
			
			for (int i=0; i < Count; i++) 
			{
				String label = GetRowLabelAt(i);
				String value = (String) columnDefinition.GetValueAt(i);
				// The formatter's display unit decides the unit index given to the report field
				// below.
				NumericFormatter formatter = ((IUnitizedFieldDefinition)columnDefinition.FieldDefinition).NumericFormatterEditorModel().NumericFormatter;	
				NullUnitizedField field = new NullUnitizedField(String.Empty,
						String.Empty, UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit));
				WaterPipeInventoryReportFieldDefinition fieldDefinition = 
					new WaterPipeInventoryReportFieldDefinition(this, field, String.Empty, value, 
					formatter, label, double.Parse(value, CultureInfo.CurrentCulture));
				tableSection.FieldDefinitions.Add(fieldDefinition);
			}
			generator.ReportSections.Add(tableSection);

			return generator;
		}

		protected override string GetLengthFormatterName() 
		{
			return base.GetLengthFormatterName();
		}

		protected override string GetDiameterFormatterName() 
		{
			// The diameter formatter name comes from the "Physical_PipeDiameter" field's type, so
			// this manager must expose that field as an IDomainField or the cast fails.
			IField physicalPipeDiameterField = GetPipeManagerForDerivingFormatters().DomainElementField("Physical_PipeDiameter", "Physical");			
			return ((IDomainField)physicalPipeDiameterField).FieldType.NumericFormatterName;
		}

		protected override string GetVolumeFormatterName() 
		{
			return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit);
		}

		protected override IDomainElementManager GetPipeManagerForDerivingFormatters() 
		{
			return DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
		}
	}
}
