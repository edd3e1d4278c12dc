/*
 * Base for a field definition. It holds the label, editor model, read-only and null-when-read-only
 * settings, default value, validation delegate and extra commands, and leaves the name, data type
 * and positional get and set to subclasses. Several settings are stored as object, so one field
 * can hold either a constant or a delegate evaluated per position; the typed properties read and
 * write those same fields. Properties without a position argument, such as ReadOnly and
 * ReturnNullValueWhenReadOnly, are evaluated at the editor model's current Position.
 */
using System;
using System.Diagnostics;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Description of FieldDefinitionBase.
	/// </summary>
	[DebuggerDisplay("Label = {m_stringLabel}")]
	public abstract class FieldDefinitionBase : IPositioningFieldDefinition, IFieldDefinitionEx
	{
		/// <summary>
		/// Starts as true; it is only stored and exposed here.
		/// </summary>
		private bool					m_boolAllowGlobalEditing = true;
		private IEditorModel 			m_ieditormodel;
		private string					m_stringLabel = null;
		private ValidateDelegate		m_validateDelegate = null;
		private Framework.Support.CommandItemCollection m_extraEditCommands = new Framework.Support.CommandItemCollection();

		// defaults range from blank/null, to false, to an Enum.MinValue
		protected object  m_objectDefaultValue = null;
		/// <summary>
		/// Holds a bool or a ReadOnlyDelegate. The ReadOnly and ReadOnlyDelegate setters both write
		/// it, so whichever was set last wins.
		/// </summary>
		protected object  m_objectReadOnly = false;
		/// <summary>
		/// Uses the same bool-or-delegate form and is shared by ReturnNullValueWhenReadOnly and
		/// ReturnNullValueWhenReadOnlyDelegate.
		/// </summary>
		protected object  m_objectNullValueReadOnly = false;

		protected FieldDefinitionBase( IEditorModel amodel )
		{
			m_ieditormodel = amodel;
		}

    #region Events

    public event EventHandler ValueSet;

    #endregion Events

    // other methods

		public virtual IChoiceFieldDefinition AsChoiceFieldDefinition()
		{
			return null;
		}

		// other properties

		public bool AllowGlobalEditing
		{
			get { return m_boolAllowGlobalEditing; }
			set { m_boolAllowGlobalEditing = value; }
		}

		public virtual string Category
		{
			get { return null; }
		}

		public virtual object DefaultValue
		{
			get 
			{
        if ( m_objectDefaultValue == null )
          return m_objectDefaultValue;

        // A delegate default is invoked on each read, so the value can differ between calls; any
        // other object is returned as it is.
        if ( m_objectDefaultValue is DefaultValueDelegate )
          return ((DefaultValueDelegate)m_objectDefaultValue)();

        return m_objectDefaultValue;
			}
		}

		public IEditorModel EditorModel
		{
			get { return m_ieditormodel; }
		}

		public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
		{
			get { return m_extraEditCommands; }
			set { m_extraEditCommands = value; }
		}

		public string Label
		{
			get 
			{ 
				// Null means the label is unset; assigning null brings back the subclass's
				// DefaultLabel.
				if( m_stringLabel != null )
					return m_stringLabel;
				else
					return DefaultLabel;
			}
			set { m_stringLabel = value; }
		}
		protected abstract string DefaultLabel{ get; }
			

		public virtual string Notes
		{
			get { return string.Empty; }
		}

		public virtual bool GetReadOnlyAt( int aposition )
		{
			// The no-position sentinel is always read-only, whatever the setting.
			if ( aposition == ElementEditorModelBase.NO_POSITION )
				return true;

      if ( m_objectReadOnly is ReadOnlyDelegate )
        return ((ReadOnlyDelegate)m_objectReadOnly)(this,aposition);
      
      return (bool)m_objectReadOnly;
		}

		public virtual bool ReadOnly
		{
			get { return GetReadOnlyAt(EditorModel.Position); }
			// Replaces any stored delegate with a fixed bool.
			set { m_objectReadOnly = value; }
		}

		public ReadOnlyDelegate 
		ReadOnlyDelegate
		{
			get 
			{ 
				// Returns null while a plain bool is stored.
				if ( m_objectReadOnly is ReadOnlyDelegate )
					return (ReadOnlyDelegate)m_objectReadOnly;

				return null;
			}

			// Setting null stores false, so the field is no longer read-only.
			set { m_objectReadOnly = (object)value ?? false; }
		}
		
		public ValidateDelegate
		ValidateDelegate
		{
			get { return m_validateDelegate; }
			set { m_validateDelegate = value; }
		}

		public virtual bool
		ReturnNullValueWhenReadOnly
		{
			get { return GetNullValueWhenReadOnlyAt( EditorModel.Position ); }
			set { m_objectNullValueReadOnly = value; }
		}
	
		public ReadOnlyDelegate 
		ReturnNullValueWhenReadOnlyDelegate
		{
			get 
			{ 
				if ( m_objectNullValueReadOnly is ReadOnlyDelegate )
					return (ReadOnlyDelegate)m_objectNullValueReadOnly;

				return null;
			}

			// As with ReadOnlyDelegate, assigning null stores false.
			set { m_objectNullValueReadOnly = (object)value ?? false; }
		}
		
		public virtual bool
		GetNullValueWhenReadOnlyAt( int aposition )
		{
			// A fixed bool applies at every position, the sentinel included; only with a delegate
			// stored does the sentinel return true.
			if ( m_objectNullValueReadOnly is bool )
				return (bool)m_objectNullValueReadOnly;

			if ( aposition == ElementEditorModelBase.NO_POSITION )
				return true;
			

      // Anything stored here that is neither a bool nor a ReadOnlyDelegate makes this cast throw.
      return ((ReadOnlyDelegate)m_objectNullValueReadOnly)(this,aposition);
		}

		internal void
		NotifyValueSet() 
		{ 
			// Lets code in the same assembly raise ValueSet through OnValueSet.
			OnValueSet(); 
		}
		
		public virtual string
		ValidateAt( int aiPosition, Object aobject )
		{
			// With no delegate, every value passes (null message).
			if ( ValidateDelegate != null )
				return ValidateDelegate( aiPosition, aobject );

			return null;
		}
		
		protected virtual Object
		DefaultNullValue()
		{
			// Used by the domain subclass when there is no element or a read fails. For example,
			// Enumerated gives 0, and DateTime gives DateTime.Now, which changes on every call.
			switch( FieldDataType )
			{
				case FieldDataType.Boolean:
					return false;
				case FieldDataType.DateTime:
					return DateTime.Now;
				case FieldDataType.Integer:
				case FieldDataType.Enumerated:
					return 0;
				case FieldDataType.Real:
					return 0.0;
				case FieldDataType.LongText:
				case FieldDataType.Text:
					return string.Empty;
				case FieldDataType.LongBinary:
					return null;
				default:
					return null;
			}
		}
		
		protected void
    OnValueSet() 
		{ 
			// Raised with this field as sender and empty arguments; with no subscribers, nothing
			// happens.
			if ( ValueSet != null )
				ValueSet( this, EventArgs.Empty);
		}

    public abstract string Name { get; }
    public abstract FieldDataType FieldDataType { get; }
    public abstract object GetValueAt( int aposition );
    public abstract void SetValueAt( int aposition, Object avalue );

	}
}
