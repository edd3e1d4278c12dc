/*
 * Adds editor-bound behaviour to a field definition. Value, FormLabel and Enabled all resolve
 * through the editor model's current Position, so they act on whichever row the model is on.
 * Validation goes through ValidateAt, which runs the base delegate check and then raises Validated
 * with the resulting message. ValidateUnitized is a helper for subclasses: it checks string input
 * as a number before asking ValidateDelegate.
 */
using System;
using System.Globalization;

using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Description of BindingFieldDefinitionBase.
	/// </summary>
	public abstract class BindingFieldDefinitionBase : FieldDefinitionBase, IBindingFieldDefinition
	{
    #region Events

    public event ValidatedDelegate Validated;

    #endregion

    #region Private members.

    /// <summary>
    /// Starts as true, so FormLabel decorates the label until a caller turns this off.
    /// </summary>
    bool m_includeFormLabelTerminator = true;

    #endregion

    #region Constructors.

    protected BindingFieldDefinitionBase( IEditorModel amodel ) : base( amodel ) {}

    #endregion

    #region Public interface.

    public string FormLabel
		{
			get 
			{ 
				// With the terminator on, Label is passed as the argument of a text-manager entry;
				// otherwise the plain Label is returned.
				if( IncludeFormLabelTerminator == true )
					return TextManager.Current[ "hfa.BindingFieldDefinitionFormLabel", Label ]; 
				else
					return Label;
			}
		}

		public object Value
		{
			get { return GetValueAt( EditorModel.Position ); }
			set { SetValueAt( EditorModel.Position, value ); }
		}

		public bool Enabled
		{
			get { return !ReadOnly; }
		}

		public void BeginEdit()
		{
			EditorModel.BeginEdit();
		}

		public void EndEdit()
		{
			EditorModel.EndEdit();
		}

		public bool IncludeFormLabelTerminator
		{
			get { return m_includeFormLabelTerminator; }
			set { m_includeFormLabelTerminator = value; }
		}

		
		public
		override string ValidateAt( int aiPosition, Object aobject )
		{
			// Validated fires on every validation through this path, including when the message is
			// null because the value passed.
			return OnValidated( base.ValidateAt( aiPosition, aobject ) );
		}
		

		public virtual string
		Validate( Object aobject )
		{
			return ValidateAt( EditorModel.Position, aobject );
		}

		protected
		string OnValidated( string message )
		{
			if ( Validated != null )
				Validated( message );

			return message;
		}

		protected
		virtual string ValidateUnitized( Object aobject )
		{
			string str = aobject as string;
			
			if ( str != null )
			{
				// modification: for if the value is a station, since validation does not support this feature
				// located in StationFormatter.cs:ToDisplayString() <- start

				if ( this is IUnitizedFieldDefinition )
				{
					IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)this;
					// A string on a unitized field whose numeric formatter is the station
					// formatter skips the numeric parse and counts as valid (null).
					if ( unitizedFieldDefinition.NumericFormatterEditorModel().NumericFormatter.Name == StandardNumericFormatters.StationFormatter.ToString().ToLowerInvariant() )
						return null;
					}

				// modification: for if the value is a station, since validation does not support this feature
				// located in StationFormatter.cs:ToDisplayString() <- end

				
				double d;
        // NumberStyles.Any with the current culture accepts input such as "1,234.5" under en-US. A
        // failed parse returns the localized error message without raising Validated.
        if ( !Double.TryParse( str, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out d ) )
          return TextManager.Current["hfa.BindingFieldDefinitionValildateUnitizedStringNotCorrectlyFormattedNumber",str];

				// Only a string that parsed reaches the delegate; non-string input returns null
				// with no check at all.
				if ( ValidateDelegate != null )
					return OnValidated( ValidateDelegate( EditorModel.Position, aobject ) );
				}

			return null;
		}

    #endregion
	}
}
