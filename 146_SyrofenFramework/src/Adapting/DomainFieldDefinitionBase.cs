/*
 * Maps position-based field access onto element ids for domain data. Each ...At override asks the
 * editor model, cast to IDomainElementEditorModel, for the element id at a position and forwards
 * to the id-based method. Subclasses supply the storage through GetValueBasic and SetValueBasic.
 * GetValue and SetValue wrap those calls: they turn the no-element id into a default value or a
 * no-op, and catch exceptions so a failed read or write is only traced. Statistics, value listings
 * and ShortLabel have neutral defaults for subclasses to override.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
  public abstract 
  class DomainFieldDefinitionBase : BindingFieldDefinitionBase, IDomainFieldDefinition
	{
    #region Public interface.

    #region Constructors.

    protected
    DomainFieldDefinitionBase( IEditorModel amodel ) : base( amodel ) {}

    #endregion

    #region IDomainFieldDefinition Members.

    public
    virtual
    double[] 
    GetStatistics( StatisticType[] statTypes, int elementTypeID, FilterContextCollection activeFilterContext )
    {
      // Returns an empty array whatever types are requested, in line with SupportsStatistics being
      // false.
      return new double[0];
    }


    public
    virtual
    System.Collections.IDictionary
    GetValues()
    {
      // Gives no values unless a subclass reads them from its attribute.
      return new System.Collections.Hashtable();
    }

    public
    virtual
    System.Collections.IDictionary
    GetValues( HmIDCollection ids )
    {
      // Keys are element ids and each value goes through GetValue, so a missing or failing element
      // gives DefaultNullValue instead of an exception. A duplicate id overwrites the same key.
      System.Collections.Hashtable values = new System.Collections.Hashtable( ids.Count );
      foreach( int id in ids )
        values[ id ] = GetValue( id );
      return values;
    }


    public
    virtual
    bool
    SupportsStatistics
    {
      get { return false; }
    }


    public
    virtual
    Unit
    StatisticsStorageUnit
    {
      get { return Unit.None; }
    }

		public 
		virtual
		string
		ShortLabel
		{
			get { return Label; }
		}

		public 
		override 
		bool 
		GetReadOnlyAt(int aposition)
		{
			// The cast throws InvalidCastException if the editor model is not an
			// IDomainElementEditorModel; the same holds for the other ...At overrides.
			return GetReadOnly( ((IDomainElementEditorModel)EditorModel).ElementIdAt( aposition ) );
		}

		public 
		override 
		bool 
		GetNullValueWhenReadOnlyAt(int aposition)
		{
			return GetNullValueWhenReadOnly( ((IDomainElementEditorModel)EditorModel).ElementIdAt( aposition ) );
		}

		public 
		override 
		object 
		GetValueAt( int aposition )
		{
      // Null comes back only when the null-when-read-only setting and read-only both hold for the
      // position; otherwise the stored value is read.
      if ( GetNullValueWhenReadOnlyAt( aposition ) == true && GetReadOnlyAt( aposition ) == true )
					return null;
					
			return GetValue( ((IDomainElementEditorModel)EditorModel).ElementIdAt( aposition ) );
		}

		public 
		override 
		void 
		SetValueAt( int aposition, object avalue )
		{
			SetValue( ((IDomainElementEditorModel)EditorModel).ElementIdAt( aposition ), avalue );
		}

		public 
		virtual 
		bool 
		GetReadOnly( int aid )
		{
			// With no element there is nothing to edit, so the field reads as read-only whatever
			// was configured.
			if ( aid == ElementEditorModelBase.NO_ID )
				return true;

      // m_objectReadOnly holds either a bool or a ReadOnlyDelegate; the delegate receives this
      // field and the element id.
      if ( m_objectReadOnly is ReadOnlyDelegate )
        return ((ReadOnlyDelegate)m_objectReadOnly)(this,aid);
      
      return (bool)m_objectReadOnly;
		}

		public 
		virtual 
		bool 
		GetNullValueWhenReadOnly( int aid )
		{
			// A fixed bool setting wins before any id test. Only the delegate form reaches the
			// sentinel check and then the delegate call.
			if ( m_objectNullValueReadOnly is bool )
				return (bool)m_objectNullValueReadOnly;

			if ( aid == ElementEditorModelBase.NO_POSITION )
				return true;
			
      return ((ReadOnlyDelegate)m_objectNullValueReadOnly)(this,aid);
		}

		public 
		virtual 
		object 
		GetValue( int aid )
		{
			if ( aid == ElementEditorModelBase.NO_ID )
				return DefaultNullValue();
			
			try
			{
				return GetValueBasic( aid );
			}
			catch( Exception e )
			{
				// The exception is swallowed after a debug trace, so callers see the type's
				// default, for example 0.0 for a Real field, and no error.
				TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "GetValue (" + Name + ")", e.Message );
				return DefaultNullValue();
			}
		}

		public 
		virtual 
		void 
		SetValue( int aid, object value )
		{
      // not quite an exception, but nothing to be alarmed about
			if ( aid == ElementEditorModelBase.NO_ID )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "SetValue", "Invalid attempt to SetValue on nonexistent element <id = -1>." );
				return;
			}

			try
			{
				// A string is first converted to the field's data type. ObjectFromString gives
				// null on a format error, so "abc" for an Integer field is passed to SetValueBasic
				// as null.
				if ( value is string )
					SetValueBasic( aid, ObjectFromString( aid, (string)value ) );
				else
					SetValueBasic( aid, value );
				}
      catch( Exception e )
      {
        // A write failure is traced at Release level and not rethrown, so the caller gets no sign
        // of it.
        TraceLibrary.WriteLine( HmTraceLevel.Release, this, "SetValue", e.Message );
      }
		}
		
		protected 
		virtual
		object
		ObjectFromString( int aintIdOrPosition, string astring )
		{
			try
			{
				// Only FormatException is caught here; any other conversion exception propagates
				// to SetValue, which traces it.
				return TypeLibrary.NewFromString( FieldDataType, astring );
      }
      catch( FormatException )
			{
        return null;
			}
		}

    public
    virtual
    string
    Validate( int aiId, Object aobject )
    {
      // Id-based validation accepts every value unless a subclass overrides it.
      return null;
    }

    /// <summary>
    /// Gets the 'id' of the attribute associated with this field.
    /// </summary>
    public abstract int AttributeId { get; }

    protected abstract object GetValueBasic( int aid );
    protected abstract void SetValueBasic( int aid, object avalue );

    public abstract bool SupportsSetValues { get; }
    public abstract void SetValues( SetValuesOperation operation, object newValue );

    #endregion
    #endregion
	}
}
