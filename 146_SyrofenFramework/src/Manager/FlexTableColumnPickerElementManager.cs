using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  public class FlexTableColumnPickerElementManager : ElementListManagerBase
    {
    public FlexTableColumnPickerElementManager( FlexTableColumnDefinitionCollection acollection) : base(2)
      {
      m_flexTableColumnDefinitionCollection = acollection;
      }

    /// <summary>
    /// Sorts FlexTableDefinition Fields in Alphabetical Order by Field.Label.
    /// Use IDictonary.GetValues function so that any changes made to containers ordering
    /// does not effect the ordering of the same containers within this class
    /// if this class is supposed to stay consistent (ie FlexTableStandardMovesDlgForm frmStandardMoves...)
    /// </summary>
    public void Sort()
      {
      // Selection-style sort in current-culture case-sensitive order, O(n²) comparisons; only
      // positions are swapped in effect, since labels follow the positions.
      for ( int i=0; i < this.Count; i++ )
        {
        for ( int j=i; j < this.Count; j++ )
          {
          if ( string.Compare(((FlexTableColumnPickerElement)this.ElementAt(i)).Label, ((FlexTableColumnPickerElement)this.ElementAt(j)).Label, false, System.Globalization.CultureInfo.CurrentCulture) > 0 )
            {
            string sStrb = ((FlexTableColumnPickerElement)this.ElementAt(i)).Label;
            int iposb = ((FlexTableColumnPickerElement) this.ElementAt(i)).ElementPosition;
            ((FlexTableColumnPickerElement)this.ElementAt(i)).Label = ((FlexTableColumnPickerElement)this.ElementAt(j)).Label;
            ((FlexTableColumnPickerElement)this.ElementAt(i)).ElementPosition = ((FlexTableColumnPickerElement)this.ElementAt(j)).ElementPosition;
            ((FlexTableColumnPickerElement)this.ElementAt(j)).Label = sStrb;
            ((FlexTableColumnPickerElement)this.ElementAt(j)).ElementPosition = iposb;
            }
          }
        }
      }

    /// <summary>
    ///  Initializes the supported fields by adding them to SupportedFields().
    ///  Only supported IEditFields can be edited through the property editor.
    /// <remarks>Sublcasses should use this method to compute any necessary initialization for supported fields instead of overriding the mutator for SupportedFields.</remarks>
    /// </summary>
    protected override void InitializeSupportedFields()
      {
      SupportedFields().Add(new FlexTableColumnPickerLabelField(this));
      }

    /// <summary>
    /// Creates a new element of type.
    /// </summary>
    /// <returns>A new element of type.</returns>
    protected override IElementListManagerElement NewElement()
      {
      return new FlexTableColumnPickerElement( this );
      }

    /// <summary>
    /// Initializes a new element.
    /// </summary>
    /// <param name="position"></param>
    protected override void InitializeNewElement(int position)
      {
      IElementListManagerElement elem = ElementAt( position );
      if ( elem is FlexTableColumnPickerElement )
        {
        FlexTableColumnPickerElement fsnmge = (FlexTableColumnPickerElement) elem;
        // Has no effect, because the element's Label setter ignores values.
        fsnmge.Label = "";
        }
      }
    public FlexTableColumnDefinitionCollection FlexTableColumnDefinitionCollection { get { return m_flexTableColumnDefinitionCollection; } set { m_flexTableColumnDefinitionCollection = value; } }
    public FlexTableColumnDefinitionCollection AllAvailableFields { get { return m_allAvailableFields; } set { m_allAvailableFields = value; } }
    public FlexTableColumnDefinitionCollection SolverAvailableFields { get { return m_solverAvailableFields; } set { m_solverAvailableFields = value; } }
    public bool IsFiltered { get{return m_boolIsFiltered;} set{m_boolIsFiltered=value;} }
    public bool IsSelectedFields { get { return m_boolIsSelectedFields; } set { m_boolIsSelectedFields = value; } }
    public int CurrentElementPos { get { return m_currentelementPos; } set { m_currentelementPos = value; } }
    private FlexTableColumnDefinitionCollection m_flexTableColumnDefinitionCollection;
    private FlexTableColumnDefinitionCollection m_allAvailableFields;
    private FlexTableColumnDefinitionCollection m_solverAvailableFields;
    private int m_currentelementPos;
    private bool m_boolIsFiltered;
    private bool m_boolIsSelectedFields;
    }
  }
