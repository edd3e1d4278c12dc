/*
 * Manages a list of symbology child elements, each of which records a parent element type and ID.
 * Children arrive either through the base AddElement, after which the parent values are set on the
 * stored element, or as ready-made objects passed to Add or Replace, which link them to this
 * manager and the shared definitions manager and give them an ID.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  public abstract class ElementSymbologyChildManager : ElementSymbologyManager
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ElementSymbologyChildManager"/> class.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    /// <param name="symbologyDefinitionsManager">Manager containing representations and other definitions (created separately from ElementListManagers).</param>
    public ElementSymbologyChildManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
      : base( capacity, symbologyDefinitionsManager )
    {}
    #endregion

    public virtual int AddElement( int aelementTypeID, int aparentElementType, int aparentElementID, bool aparentActive ) 
    {
      int atempIndex;

      // The base overload creates and stores the element; the cast below assumes the stored
      // element is an ElementSymbologyChild.
      atempIndex = AddElement( aelementTypeID, aparentActive );

      ElementSymbologyChild asymElement = (ElementSymbologyChild)ElementAt( atempIndex );

      asymElement.ParentElementType = aparentElementType;
      asymElement.ParentElementID = aparentElementID;

      return atempIndex;
    }
    
    public int Add( ElementSymbologyChild newItem )
    {
      // The item is stored first, then linked to both managers before AssignNewID runs.
      int newPosition = AddBasic( newItem );

      newItem.SetNewChildManager( this );
      newItem.SetNewDefinitionsManager( SymbologyDefinitionsManager );
      newItem.AssignNewID();

      return newPosition;
    }
    
    /// <summary>
    /// Only stores the item; no manager links or ID are set.
    /// </summary>
    public int AddBasic( ElementSymbologyChild newItem )
    {
      int newPosition = m_elementCollection.Add( newItem );

      return newPosition;
    }

    public void Replace(ElementSymbologyChild oldItem, ElementSymbologyChild newItem)
    {
      newItem.SetNewChildManager( this );
      newItem.SetNewDefinitionsManager( SymbologyDefinitionsManager );
      // The replacement keeps the old item's ID rather than getting a new one.
      newItem.AssignNewIDFrom( oldItem );
      
      int indexToReplace = IndexOf( oldItem );

      m_elementCollection[indexToReplace] = newItem;
    }

    protected override void InitializeNewElement( int position )
    {
    }

    protected override IElementListManagerElement NewElement()
    {
      return null;
    }

    protected override void InitializeSupportedFields()
    {
      // Base fields are registered first, so the parent-type, parent-ID and index fields come
      // after them.
      base.InitializeSupportedFields();

      SupportedFields().Add( new ElementSymbologyParentElementTypeField( this ) );
      SupportedFields().Add( new ElementSymbologyParentElementIDField( this ) );
      SupportedFields().Add( new ElementSymbologyIndexField( this ) );
    }
  }
}
