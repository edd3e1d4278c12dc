/*
 * Base for read-only computed numeric fields. Subclasses supply a raw value per position and a
 * conversion handler, and this class turns that value into display text through the handler's
 * formatter. The formatter's unit and an editor model for the formatter are also made available.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	public abstract class CalculatedFieldDefinition : BindingFieldDefinitionBase, IUnitizedFieldDefinition
	{
		private Syrofen.Framework.Manager.NumericPresentationManager m_numericpresentationmanager;

		public CalculatedFieldDefinition(IEditorModel amodel, Syrofen.Framework.Manager.NumericPresentationManager anpm)
			: base(amodel)
		{
			m_numericpresentationmanager = anpm;
			// Computed values cannot be written back, so the field is read-only and SetValueAt
			// throws.
			ReadOnly = true;
		}

		public override Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get
			{
				return Syrofen.Support.Support.FieldDataType.View;
			}
		}

		/// <summary>
		/// Any failure, including a result that is not a boxed double, returns the localized short
		/// not-available text instead of throwing.
		/// </summary>
		public override object GetValueAt(int aposition)
		{
			try
			{
				return NumericConversionHandler.ViewStringFromStorageDouble((double)GetValueAtBasic (aposition));
			}
			catch
			{
				return TextManager.Current ["notAvailable_short"];
			}
		}

		public override void SetValueAt(int aposition, object avalue)
		{
			throw new System.NotSupportedException();
		}

		public Type Type
		{
			get
			{
				return typeof (double);
			}
		}

		public Unit DisplayUnit 
		{ 
			get 
			{ 
				return NumericFormatter.DisplayUnit;
			} 
		}

        public string DisplayUnitLabel
        {
            get
            {
                return DisplayUnit.Label;
            }
        }
		
		public NumericFormatterEditorModel NumericFormatterEditorModel ()
		{
			// Builds an editor for the current formatter by its name, using the presentation
			// manager passed to the constructor.
			return Syrofen.Framework.Library.FrameworkHelperLibrary.NewNumericFormatterEditorModel (NumericFormatter.Name, NumericPresentationManager);
		}

		protected override string DefaultLabel
		{
			get
			{
				// The field name doubles as the text key.
				return TextManager.Current [Name];
			}
		}

		protected abstract object GetValueAtBasic (int aposition);

		NumericFormatter NumericFormatter
		{
			get
			{
				return NumericConversionHandler.Formatter;
			}
		}

		protected abstract NumericConversionHandler NumericConversionHandler
		{
			get;
		}

		NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_numericpresentationmanager;
			}
		}

	}

}
