/*
 * Edits a polygon element type's symbology, with an optional Transparency field. The constructor
 * flag decides whether that field exists and is passed on to the property-grid subclass. A
 * Transparency edit marks the model dirty and refreshes color coding. Instances implementing
 * IPropertyGridEditorModel also publish display-style changes when items change.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Components;


namespace Syrofen.Mapping.Adapting
{
  public class ElementSymbologyPolygonElementTypeEditorModel : ElementSymbologyElementTypeEditorModel
  {

    private bool m_SupportsTransparency = false;


    public ElementSymbologyPolygonElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection, bool supportsTransparency )
      : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
    {
      // The flag is assigned in this body, after the base constructor has run, so the Transparency
      // definition is added here through LazyInitializeFieldDefinitions rather than in
      // InitializeFieldDefinitions. The assignment must stay before that call.
      m_SupportsTransparency = supportsTransparency;
      LazyInitializeFieldDefinitions();
    }

    public override IPropertyGridEditorModel PropertyEditorModel
    {
      get
      {
        // Builds a new property-grid model on each access and passes the transparency flag so it
        // gets the same field set.
        return new ElementSymbologyPolygonElementTypePropertyEditorModel((IElementListManager)ListManager, Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection, m_SupportsTransparency );
      }
    }


    public override int ElementTypeID
    {
      get
      {
        return 0;
      }
    }


    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      if (this is IPropertyGridEditorModel)
      {
        ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyPolygonElementTypeEditorModel_ItemsChanged);
      }
    }


    protected override void InitializeFieldDefinitions()
    {
      base.InitializeFieldDefinitions();
    }


    protected void LazyInitializeFieldDefinitions()
    {
      if( m_SupportsTransparency )
      {
        FieldDefinitions.Add( NewTransparencyFieldDefinition() );
      }
    }


    /// <summary>
    /// Transparency uses the "percent" numeric presentation, with 0.0 as the value given to the
    /// definition.
    /// </summary>
    protected IFieldDefinition NewTransparencyFieldDefinition()
    {
      IField ifield = FieldNamed("Transparency");

      return new UnitizedDomainFieldDefinition(
        this, ifield, ifield.Name, 0.0,
        NumericPresentationManager["percent"]);
    }


    protected IFieldDefinition NewSyleFieldDefinition()
    {
      IField ifield = FieldNamed("Style");

      return new DomainFieldDefinition(
        this, ifield, ifield.Name, string.Empty);
    }


    protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
    {
      base.HandleValueSet(afielddefinitionbase);

      switch (afielddefinitionbase.Name)
      {
        // Ends the edit before RefreshColorCoding and begins a new one afterwards, so the refresh
        // runs with no edit open and editing continues after it.
        case "Transparency":
          MakeDirty();

          EndEdit();
          RefreshColorCoding();
          BeginEdit();

          break;
      }
    }


    /// <summary>
    /// Maps the current symbology's element type ID to the DisplayStyle of each changed index,
    /// publishes the map with the active symbology definition ID, then marks the model dirty.
    /// </summary>
    void ElementSymbologyPolygonElementTypeEditorModel_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
    {
      int symbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

      int count = e.ItemIndices.Count;
      
      System.Collections.Hashtable elementTypeIDToDisplayStyleHashtable = new System.Collections.Hashtable( count );
      
      for( int i = 0; i < count; ++i )
      {
        elementTypeIDToDisplayStyleHashtable.Add( CurrentElementSymbology.ElementTypeID, FieldNamed( "DisplayStyle" ).GetValue( (int)e.ItemIndices[i] ) );
      }

      DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( aobject, ApplicationChangeType.DisplayStyle, new GenericPair<int,System.Collections.IDictionary>( symbologyDefinitionID, elementTypeIDToDisplayStyleHashtable ));

      MakeDirty();
    }


  }
}
