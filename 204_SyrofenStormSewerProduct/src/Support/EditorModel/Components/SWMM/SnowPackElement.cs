/*
 * Holds one row of snow pack parameters as three string cells (Plowable, Impervious, Pervious),
 * each backed by its own field definition and read or written for whatever element id the delegate
 * returns at the moment of access. When that id is zero or negative, getters return the field's
 * DefaultValue as text and setters do nothing. Only Plowable allows a null definition: it then
 * reads as an empty string and ignores writes.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
	public class SnowPackElement
	{
		IFieldDefinition m_fieldDefPlowable;

		IFieldDefinition m_fieldDefImpervious;

		IFieldDefinition m_fieldDefPervious;

      /// <summary>
      /// Called on every read and write rather than cached, so the row follows whichever element
      /// the editor is currently showing.
      /// </summary>
      ElementIdDelegate m_elementId;

		public SnowPackElement( IFieldDefinition afieldDefPlowable, IFieldDefinition afieldDefImpervious, IFieldDefinition afieldDefPervious, ElementIdDelegate elementId )
		{
			m_fieldDefPlowable = afieldDefPlowable;
			m_fieldDefImpervious = afieldDefImpervious;
			m_fieldDefPervious = afieldDefPervious;
         m_elementId = elementId;
		}

	    public string Plowable
	    {
	        get
	        {
	            if (PlowableFieldDefinition == null)
	                return string.Empty;

	            // A positive id reads the stored value through the domain field, and the
	            // definition must then be an IDomainFieldDefinition or the cast throws.
	            return ElementId <= 0 ? PlowableFieldDefinition.DefaultValue.ToString() : ((IDomainFieldDefinition)PlowableFieldDefinition).GetValue( ElementId ).ToString();
	        }
	        set
	        {
	            if ( PlowableFieldDefinition != null && ElementId > 0)
	                ((IDomainFieldDefinition)PlowableFieldDefinition).SetValue( ElementId, value );
	        }
	    }

		public string Impervious
	    {
            // Unlike Plowable there is no null check, so this definition and the Pervious one must
            // be non-null.
            get { return ElementId <= 0 ? ImperviousFieldDefinition.DefaultValue.ToString() : ((IDomainFieldDefinition)ImperviousFieldDefinition).GetValue( ElementId ).ToString(); }
			set { if ( ElementId > 0 ) ((IDomainFieldDefinition)ImperviousFieldDefinition).SetValue( ElementId, value ); }
		}

		public string Pervious
		{
            get {  return ElementId <= 0 ? PerviousFieldDefinition.DefaultValue.ToString() : ((IDomainFieldDefinition)PerviousFieldDefinition).GetValue( ElementId ).ToString(); }
            set { if ( ElementId > 0 ) ((IDomainFieldDefinition)PerviousFieldDefinition).SetValue( ElementId, value ); }
		}

		IFieldDefinition PlowableFieldDefinition
		{
			get { return m_fieldDefPlowable; }
		}

		IFieldDefinition ImperviousFieldDefinition
		{
			get { return m_fieldDefImpervious; }
		}

		IFieldDefinition PerviousFieldDefinition
		{
			get { return m_fieldDefPervious; }
		}

      int ElementId
      {
         get { return m_elementId(); }
      }
	}
}
