/*
 * Edits the four page margins of a report options element, exposing each as an inch-based length
 * field bound to the matching element property. ValidateMargins accepts the margins only when none
 * of them is negative.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
	public class ReportOptionsEditorModel : SingleElementEditorModelBase
	{
		/// <summary>
		/// The element is later cast to IReportOptions by every margin accessor, so an element of
		/// another type makes them throw InvalidCastException.
		/// </summary>
		public ReportOptionsEditorModel (object aoElement, NumericPresentationManager npm) : 
			base ("ReportOptionsEditorModel" , npm, aoElement)
		{			
		}

        /// <summary>
        /// Starts from 4 and subtracts one for each negative margin, so any result below 4 means
        /// failure. For example, a left margin of -0.5 gives 3 and returns false. A margin of zero
        /// is accepted. showMessage does not affect the result.
        /// </summary>
        public bool ValidateMargins(bool showMessage) 
		{
			int CheckSum = 4;

			if (((IReportOptions)Element).BottomMargin < 0)
			{
				CheckSum--;
			}
			if (((IReportOptions)Element).LeftMargin < 0)
			{
				CheckSum--;
			}
			if (((IReportOptions)Element).RightMargin < 0)
			{
				CheckSum--;
			}
			if (((IReportOptions)Element).TopMargin < 0)
			{
				CheckSum--;
			}
			
			if (CheckSum != 4)
				return false;

			return true;
		}

		public double BottomMargin 
		{
			get { return  ((IReportOptions)Element).BottomMargin;}
		}

		public double LeftMargin 
		{
			get { return  ((IReportOptions)Element).LeftMargin;}
		}

		public double RightMargin 
		{
			get { return  ((IReportOptions)Element).RightMargin;}
		}

		public double TopMargin 
		{
			get { return  ((IReportOptions)Element).TopMargin;}
		}
		
		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition attributeDefinition = null;
		    IField field = null;

			// Each margin is a double shown with the short length formatter in inches, with no
			// choice validation, and its label comes from a text key such as "LeftMarginLabel".
			attributeDefinition = new DisconnectedAttributeDefinition("LeftMargin", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short),
				Unit.Inches,
				ChoiceValidaterFactory.Current.None(), "LeftMarginLabel", string.Empty,
				string.Empty, 1.0 );
			// Binds the attribute definition to the element's property of the same name, so edits
			// write straight into the report options.
			field = new ObjectAttributeModel(attributeDefinition, Element, "LeftMargin");
			FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
						
			attributeDefinition = new DisconnectedAttributeDefinition("RightMargin", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short),
				Unit.Inches,
				ChoiceValidaterFactory.Current.None(), "RightMarginLabel", string.Empty,
				string.Empty, 1.0 );
			field = new ObjectAttributeModel(attributeDefinition, Element, "RightMargin");
			FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
			
			attributeDefinition = new DisconnectedAttributeDefinition("TopMargin", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short),
				Unit.Inches,
				ChoiceValidaterFactory.Current.None(), "TopMarginLabel", string.Empty,
				string.Empty, 1.0 );
			field = new ObjectAttributeModel(attributeDefinition, Element, "TopMargin");
			FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
			
			attributeDefinition = new DisconnectedAttributeDefinition("BottomMargin", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short),
				Unit.Inches,
				ChoiceValidaterFactory.Current.None(), "BottomMarginLabel", string.Empty,
				string.Empty, 1.0 );
			field = new ObjectAttributeModel(attributeDefinition, Element, "BottomMargin");
			FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
		}

		protected override string[] ElementProperties
		{
			get
			{
				// Lists the same four property names that InitializeFieldDefinitions binds.
				return new string[] {"LeftMargin", "RightMargin", "TopMargin", "BottomMargin"};
			}
		}
	}
}
