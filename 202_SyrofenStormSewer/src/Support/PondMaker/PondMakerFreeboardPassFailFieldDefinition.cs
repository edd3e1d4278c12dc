/*
 * Supplies a calculated column of freeboard values for the elements of a list editor model.
 * GetValueAtBasic maps a row position to an element id and reads that element's double from the
 * domain field. GetValueAt then shows the value either as Pass/Fail text, judged against the
 * required freeboard, or as a formatted number. SetDisplayType picks the conversion handler for
 * the numeric forms and sets the display type that FieldDataType and GetValueAt follow. It runs
 * from the constructor, so a handler exists before any value is read.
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
	/// Summary description for PondMakerFreeboardPassFailFieldDefinition.
	/// </summary>
	public class PondMakerFreeboardPassFailFieldDefinition : CalculatedFieldDefinition
	{
		/// <summary>
		/// Lets a value slightly below the requirement still pass: with 1.0 required, 0.99995 +
		/// 0.0001 = 1.00005 passes.
		/// </summary>
		const double FUZZY_NOISE_TOLERANCE_FEET = 0.0001;

		#region constructor
		public PondMakerFreeboardPassFailFieldDefinition(IUnitizedField domainField, PondMakerToleranceDisplayTypeEnum displayType, double requiredFreeboardFeet, string name, IEditorModel editorModel, NumericPresentationManager numericPresentationManager) : base(editorModel, numericPresentationManager)
		{
			m_Name = name;
			m_DomainField = domainField;
			m_NumericPresentationManager = numericPresentationManager;
			m_RequiredFreeboardFeet = requiredFreeboardFeet;

			// At construction the handler is still null, so the early return in SetDisplayType is
			// skipped and a handler is always built.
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
					// A NaN value also ends as Fail, because NaN plus the tolerance fails the
					// comparison in IsFreeboardValid.
					double computedValue = (double)GetValueAtBasic(aposition);

					if (IsFreeboardValid(computedValue))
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
					// Any failure while reading or unboxing the value is shown as Fail rather than
					// being allowed to propagate to the grid.
					return TextManager.Current["Fail"];
				}
			}
			else
			{
				try
				{
					double computedValue = (double)GetValueAtBasic(aposition);
					// NaN marks a value that could not be computed, so it is shown as the short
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

			// Both numeric display types use the field's working unit and its own formatter. Any
			// other type gets no unit and the pass/fail formatter.
			if (displayType == PondMakerToleranceDisplayTypeEnum.VelocityElevation || 
				displayType == PondMakerToleranceDisplayTypeEnum.Percentage)
			{
				m_NumericConversionHandler = new NumericConversionHandler(Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(m_DomainField.WorkingUnitIndex),
					NumericPresentationManager[((IDomainField)m_DomainField).FieldType.NumericFormatterName]);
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
				// Pass/Fail returns words, so the column is typed as text; every other display
				// type is numeric.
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
			// The position is a row index, not an element id. The cast requires the editor model
			// to be a ListManagerEditorModelBase.
			int elementID = ElementIdAt(aposition);

			double p1Val = m_DomainField.GetDoubleValue(elementID);

			return p1Val;
		}

		protected int ElementIdAt(int position)
		{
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

		#region private methods
		private bool IsFreeboardValid(double freeboardFeet)
		{
			// The required freeboard is inclusive: a value exactly equal to it passes even without
			// the tolerance.
			return ((freeboardFeet + FUZZY_NOISE_TOLERANCE_FEET) >= m_RequiredFreeboardFeet);
		}
		#endregion

		#region member variables
		private string m_Name;
		NumericConversionHandler m_NumericConversionHandler;
		private PondMakerToleranceDisplayTypeEnum m_DisplayType;
		double m_RequiredFreeboardFeet;
		private NumericPresentationManager m_NumericPresentationManager;
		IUnitizedField m_DomainField;
		#endregion
	}
}
