using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// This FieldDefinition represents a FieldDefinition for a unitized field.
	/// </summary>
	public class DynamicUnitizedDomainFieldDefinition : DomainFieldDefinition, IUnitizedFieldDefinition
	{
		private NumericConversionHandler m_numericConversionHandler;
		private FieldDataType m_FieldDataType;

		public DynamicUnitizedDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute,
													string aname, object adefaultValue, NumericFormatter aformatter)
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
			// The storage unit comes from the field's StorageUnitIndex, so the field passed in
			// must be an IUnitizedField or this cast throws.
			Unit unit = UnitConversionManager.Current.UnitAt(((IUnitizedField)anattribute).StorageUnitIndex);

			m_numericConversionHandler = new NumericConversionHandler(unit, aformatter);
			// The data type is copied once here. SetFieldDataType can replace it later, and the
			// FieldDataType property returns this copy, not the field's own type.
			m_FieldDataType = anattribute.FieldDataType;
		}

		/// <summary>
		/// Allows view to display exact format instead of formatted value - n.b. for input only!
		/// </summary>
		public NumericFormatterEditorModel NumericFormatterEditorModel()
		{
			// The stored value is read raw and then shown in display units, so the editor sees the
			// exact number and not the rounded, formatted string.
			double dValue = Convert.ToDouble(GetValueBasic(((IDomainElementEditorModel)this.EditorModel).ElementId));
			return new NumericFormatterEditorModel(NumericFormatter.Name,
											        ((ElementEditorModelBase)EditorModel).NumericPresentationManager,
											        NumericConversionHandler.ViewDoubleFromStorageDouble(dValue));
		}

		/// <summary>Use this method to allow this class to use the passed in numeric formatter.</summary>
		public void SetNumericFormatter(NumericFormatter aformatter)
		{
			Unit unit = UnitConversionManager.Current.UnitAt(((IUnitizedField)Attribute).StorageUnitIndex);

			m_numericConversionHandler = new NumericConversionHandler(unit, aformatter);
		}

        /// <summary>Use this method to allow this class to use the passed in field data type.</summary>
        public void SetFieldDataType(FieldDataType fieldDataType)
        {
            m_FieldDataType = fieldDataType;
        }

		/// <summary>
		/// Gets the the value for the corresponding domain element type id
		/// in string format.
		/// 
		/// <para> Converts value from double to a formatted string.</para>
		/// </summary>
		/// <param name="aid">domain element type id</param>
		/// <returns>value in string format</returns>
		public override object GetValue(int aid)
		{
            // A boxed int cannot be unboxed straight to double, so it is converted first. Any
            // other non-double type still makes the cast below throw.
            object field = base.GetValue(aid);
            if (field is int)
                field = Convert.ToDouble(field);
            
            return NumericConversionHandler.ViewStringFromStorageDouble((double)field);
		}

		/// <summary>
		/// Sets the the value for the corresponding domain element type id
		/// in double format.
		/// 
		/// <para> Converts value from a formatted string to a double.</para>
		/// </summary>
		/// <param name="aid">domain id</param>
		/// <param name="value">value in string format</param>
		public override void SetValue(int aid, object value)
		{
			// Only a double or a parsable string reaches base.SetValue. Other types, and strings
			// that fail to convert, are dropped without notice and the old value stays.
			double dValue = double.NaN;
			try
			{
				if (value is double) dValue = (double)value;
				else if (value is string) dValue = NumericConversionHandler.StorageDoubleFromViewString((string)value);
				else return;
			}
			catch
			{
				return;
			}

			base.SetValue(aid, dValue);
		}

	    #region Properties



        public override FieldDataType FieldDataType
        {
            get { return m_FieldDataType; }
        }

        public Unit DisplayUnit
        {
            get
            {
                // With no formatter, Unit.None is returned, so DisplayUnitLabel gives the label of
                // Unit.None.
                if (NumericFormatter == null)
                    return Unit.None;
                return NumericFormatter.DisplayUnit;
            }
        }
        public string DisplayUnitLabel => DisplayUnit.Label;

	    public NumericConversionHandler NumericConversionHandler
	    {
	        get { return m_numericConversionHandler; }
	    }

	    protected NumericFormatter NumericFormatter
	    {
            get { return m_numericConversionHandler.Formatter; }
        }
	    #endregion
	}
}
