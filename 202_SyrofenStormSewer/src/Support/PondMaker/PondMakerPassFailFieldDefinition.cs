/*
 * Supplies a calculated column that checks a domain field against a target field for each element
 * of a list editor model. In the VelocityElevation display, GetValueAtBasic returns the element's
 * raw domain value. In every other display, it returns the domain value as a percentage of the
 * target value. GetValueAt shows that result either as Pass/Fail text, when it lies between the
 * minimum and maximum allowed percent inclusive, or as a formatted number. SetDisplayType chooses
 * the matching conversion handler and runs from the constructor.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.PondMaker
{
	/// <summary>
	/// Summary description for PondMakerPassFailFieldDefinition.
	/// </summary>
	public class PondMakerPassFailFieldDefinition : CalculatedFieldDefinition
	{
		#region constructor
		public PondMakerPassFailFieldDefinition(IUnitizedField domainField, IUnitizedField targetField, PondMakerToleranceDisplayTypeEnum displayType, double maxAllowedPercent, double minAllowedPercent, string name, IEditorModel editorModel, NumericPresentationManager numericPresentationManager) : base(editorModel, numericPresentationManager)
		{
			m_Name = name;
			m_DomainField = domainField;
			m_TargetField = targetField;
			m_NumericPresentationManager = numericPresentationManager;
			m_MaxAllowedPercent = maxAllowedPercent;
			m_MinAllowedPercent = minAllowedPercent;

			// At construction the handler is still null, so SetDisplayType always builds one here.
			SetDisplayType(displayType);
		}
		#endregion

		#region methods
		public override object GetValueAt(int aposition)
		{
			if (DisplayType == PondMakerToleranceDisplayTypeEnum.PassFail)
			{
				try
				{
					// In Pass/Fail mode this value is the percentage, because only
					// VelocityElevation skips the ratio.
					double computedValue = (double)GetValueAtBasic(aposition);

					// Both bounds are inclusive: with a minimum of 80 and a maximum of 110, a
					// value of 90 passes and 110 passes. NaN fails both comparisons and shows
					// Fail.
					if ((computedValue >= m_MinAllowedPercent) && (computedValue <= m_MaxAllowedPercent))
					{
						return TextManager.Current["Pass"];
					}
					else
					{
						return TextManager.Current["Fail"];
					}
				}
				catch
				{
					// A read or cast failure is shown as Fail, not thrown.
					return TextManager.Current["Fail"];
				}
			}
			else
			{
				try
				{
					double computedValue = (double)GetValueAtBasic(aposition);
					// NaN, for example 0/0 when both fields are zero, is shown as the short
					// not-available text.
					if (!double.IsNaN(computedValue))
						return NumericConversionHandler.ViewStringFromStorageDouble(computedValue);
					else
						return TextManager.Current["notAvailable_short"];
				}
				catch
				{
					return TextManager.Current["notAvailable_short"];
				}
			}
		}

		public void SetDisplayType(PondMakerToleranceDisplayTypeEnum displayType)
		{
			// If they ask to set what we already have, bail
			if (displayType == DisplayType && (NumericConversionHandler != null))
				return;

			m_DisplayType = displayType;


			// VelocityElevation uses the field's working unit and formatter, Percentage uses a
			// percent unit with the general formatter, and Pass/Fail uses no unit with the
			// pass/fail formatter.
			if (displayType == PondMakerToleranceDisplayTypeEnum.VelocityElevation)
			{
				m_NumericConversionHandler = new NumericConversionHandler(Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(m_DomainField.WorkingUnitIndex),
					NumericPresentationManager[((IDomainField)m_DomainField).FieldType.NumericFormatterName]);
			}
			else if (displayType == PondMakerToleranceDisplayTypeEnum.Percentage)
			{
				m_NumericConversionHandler = new NumericConversionHandler(Unit.PercentPercent, 
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_WithPrecision)]);
			}
			else
			{
				m_NumericConversionHandler = new NumericConversionHandler(Unit.None,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PassFail_DoublePrecision)]);
			}
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the name.
		/// </summary>
		public override string Name
		{
			get
			{
				return m_Name;
			}
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				// Pass/Fail returns words, so the column is text; the other display types are
				// numeric.
				if (DisplayType == PondMakerToleranceDisplayTypeEnum.PassFail)
					return FieldDataType.Text;
				else
					return FieldDataType.Real;
			}
		}
		#endregion

		#region protected methods
		protected override object GetValueAtBasic(int aposition)
		{
			int elementID = ElementIdAt(aposition);

			double p1Val = m_DomainField.GetDoubleValue(elementID);

			if (DisplayType == PondMakerToleranceDisplayTypeEnum.VelocityElevation)
			{
				return p1Val;
			}
			else
			{
				// The target is read for the same element, so both values refer to one row.
				double p2Val = m_TargetField.GetDoubleValue(elementID);
				
				// For example, a domain value of 45 against a target of 50 gives (45 / 50) * 100 =
				// 90. Double division by zero does not throw; it gives infinity or NaN.
				return (p1Val / p2Val) * 100;
			}
		}

		protected int ElementIdAt(int position)
		{
			// Converts a row position into an element id; the editor model must be a
			// ListManagerEditorModelBase for the cast to succeed.
			return ((ListManagerEditorModelBase)EditorModel).ElementIdAt(position);
		}
		#endregion

		#region protected properties
		protected override NumericConversionHandler NumericConversionHandler
		{
			get
			{
				return m_NumericConversionHandler;
			}
		}
		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_NumericPresentationManager;
			}
		}
		protected PondMakerToleranceDisplayTypeEnum DisplayType { get { return m_DisplayType; } }
		#endregion

		#region member variables
		private string m_Name;
		NumericConversionHandler m_NumericConversionHandler;
		private PondMakerToleranceDisplayTypeEnum m_DisplayType;
		double m_MaxAllowedPercent;
		double m_MinAllowedPercent;
		private NumericPresentationManager m_NumericPresentationManager;
		IUnitizedField m_DomainField;
		IUnitizedField m_TargetField;
		#endregion
	}
}
