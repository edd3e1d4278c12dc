/*
 * Edits a link element type's symbology, adding symbol size multiplier, line width multiplier and
 * flow-arrow fields to the element-type base. HandleValueSet turns away non-positive multipliers
 * by restoring the stored value, and otherwise records the new value and raises a change flag.
 * When items change, the overridden handler publishes display styles and pushes multipliers to the
 * feature annotation manager only while their flags are raised, then clears the flags and marks
 * the model dirty. A ShowFlowArrows edit is applied last through UpdateShowFlowArrows.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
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
  public class ElementSymbologyLinkElementTypeEditorModel : ElementSymbologyElementTypeEditorModel
  {

    private IList m_fieldDefinitionsForFlowArrowZoomThresholds = new ArrayList();
    private bool m_showFlowArrowsChanged;
    /// <summary>
    /// Raised only when an accepted symbol size multiplier differs from the stored one; it gates
    /// the multiplier pushes in the ItemsChanged handler, which clears it.
    /// </summary>
    private bool m_symbolMultiplierChanged;
    private bool m_lineWidthMultiplierChanged;
    /// <summary>
    /// Holds the latest accepted positive symbol size multiplier, starting at 1 and reseeded from
    /// the field's value in InitializeFieldDefinitions; non-positive edits are reset to it. The
    /// line width field below plays the same role for line width.
    /// </summary>
    private double m_symbolSizeMultiplierValueLKG = 1;
    private double m_lineWidthMultiplierValueLKG = 1;


    public ElementSymbologyLinkElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
      : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
    {
      // The body runs after the base constructor, so these assignments clear any flag that a value
      // set during base construction raised.
      m_showFlowArrowsChanged = false;
      m_symbolMultiplierChanged = false;
      m_lineWidthMultiplierChanged = false;
    }


    public override IPropertyGridEditorModel PropertyEditorModel
    {
      get
      {
        // Each access builds a new property-grid model over the same list manager, position and
        // managers; its change flags are its own.
        return new ElementSymbologyLinkElementTypePropertyEditorModel((IElementListManager)ListManager, Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection);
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
    }


    /// <summary>
    /// The base definitions come first, then the two multipliers and ShowFlowArrows are appended in
    /// that order. Each multiplier's current value is parsed as a current-culture string to seed
    /// its stored value: a field holding 2 seeds 2, and a non-numeric string makes double.Parse
    /// throw.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      base.InitializeFieldDefinitions();

      IFieldDefinition ifieldDefintion = NewSymbolSizeMultiplierFieldDefinition();
      FieldDefinitions.Add(ifieldDefintion);
      m_symbolSizeMultiplierValueLKG = double.Parse((String)((IBindingFieldDefinition)ifieldDefintion).Value, CultureInfo.CurrentCulture);

      ifieldDefintion = NewLineWidthMultiplierFieldDefinition();
      FieldDefinitions.Add(ifieldDefintion);
      m_lineWidthMultiplierValueLKG = double.Parse((String)((IBindingFieldDefinition)ifieldDefintion).Value, CultureInfo.CurrentCulture);

      FieldDefinitions.Add(NewShowFlowArrowsFieldDefinition());
    }


    protected IFieldDefinition NewStylesFieldDefinition()
    {
      IField ifield = FieldNamed("Styles");

      return new DomainFieldDefinition(
        this, ifield, ifield.Name, string.Empty);
    }


    protected IFieldDefinition NewShowFlowArrowsFieldDefinition()
    {
      IField ifield = FieldNamed("ShowFlowArrows");

      return new DomainFieldDefinition(
        this, ifield, ifield.Name, true);
    }


    /// <summary>
    /// Builds the multiplier field with the "coefficient" numeric presentation; the line width
    /// builder below does the same for its field.
    /// </summary>
    protected IFieldDefinition NewSymbolSizeMultiplierFieldDefinition()
    {
      IField ifield = FieldNamed("SymbolSizeMultiplier");

      return new UnitizedDomainFieldDefinition(
        this,
        ifield,
        ifield.Name, string.Empty,
        NumericPresentationManager["coefficient"]);
    }


    protected IFieldDefinition NewLineWidthMultiplierFieldDefinition()
    {
      IField ifield = FieldNamed("LineWidthMultiplier");

      return new UnitizedDomainFieldDefinition(
        this,
        ifield,
        ifield.Name, string.Empty,
        NumericPresentationManager["coefficient"]);
    }


    /// <summary>
    /// After the base handling, the edit is sorted by field name. A multiplier of zero or less is
    /// turned away: the binding value is reset to the stored one as a current-culture string, and
    /// no flag is raised. A different positive value replaces the stored one and raises its flag,
    /// while re-entering the stored value changes nothing. With 1 stored, entering -3 puts 1 back,
    /// and entering 1.5 stores 1.5 and raises the flag.
    /// </summary>
    protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
    {
      base.HandleValueSet(afielddefinitionbase);

      switch (afielddefinitionbase.Name)
      {
        case "ShowFlowArrows":
          m_showFlowArrowsChanged = true;
          break;
        case "SymbolSizeMultiplier":
           double symbolSizeMultiplierValue = double.Parse((String)((IBindingFieldDefinition)afielddefinitionbase).Value, CultureInfo.CurrentCulture);
           if (symbolSizeMultiplierValue <= 0.0)
           {
             ((IBindingFieldDefinition)afielddefinitionbase).Value = m_symbolSizeMultiplierValueLKG.ToString(CultureInfo.CurrentCulture);
             break;
           }            
           else if( symbolSizeMultiplierValue != m_symbolSizeMultiplierValueLKG )
           {
             m_symbolSizeMultiplierValueLKG = symbolSizeMultiplierValue;
             m_symbolMultiplierChanged = true;
           }
           break;
        case "LineWidthMultiplier":
           double lineWidthMultiplierValue = double.Parse((String)((IBindingFieldDefinition)afielddefinitionbase).Value, CultureInfo.CurrentCulture);
           if (lineWidthMultiplierValue <= 0.0)
           {
             ((IBindingFieldDefinition)afielddefinitionbase).Value = m_lineWidthMultiplierValueLKG.ToString(CultureInfo.CurrentCulture);
             break;
           }
           else if( lineWidthMultiplierValue != m_lineWidthMultiplierValueLKG )
           {
             m_lineWidthMultiplierValueLKG = lineWidthMultiplierValue;
             m_lineWidthMultiplierChanged = true;
           }
          break;
      }
    }


    /// <summary>
    /// The base handler runs first, then the link-specific handler publishes styles and
    /// multipliers. The flow-arrow update runs last, and its flag is cleared only after it, so an
    /// exception in UpdateShowFlowArrows leaves the flag raised.
    /// </summary>
    protected override void ElementSymbologyElementTypeEditorModel_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
    {
      base.ElementSymbologyElementTypeEditorModel_ItemsChanged(aobject, e);

      ElementSymbologyLinkElementTypeEditorModel_ItemsChanged(aobject, e);

      if (m_showFlowArrowsChanged)
      {
        UpdateShowFlowArrows();
        m_showFlowArrowsChanged = false;
      }
    }


    /// <summary>
    /// Reads the link symbology stored at Position from the list manager, which must be an
    /// ElementSymbologyLinkElementTypeManager for the cast to succeed. It passes that symbology's
    /// element type ID and ShowFlowArrows value, with the active symbology definition ID, to the
    /// feature annotation manager for the current project.
    /// </summary>
    protected void UpdateShowFlowArrows()
    {
      ElementSymbologyLinkElementTypeManager lmanager = (ElementSymbologyLinkElementTypeManager)ListManager;

      ElementSymbologyLinkElementType symbology = (ElementSymbologyLinkElementType)lmanager.ElementAt(Position);

      int elementTypeID = symbology.ElementTypeID;
      bool showFlowArrows = symbology.ShowFlowArrows;
      int symbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

      FeatureAnnotationManager.ShowFeaturesLandaVioions(CurrentProject, symbologyDefinitionID, elementTypeID, showFlowArrows);
    }


    protected IList FieldDefinitionsForFlowArrowZoomThresholds
    {
      get
      {
        return m_fieldDefinitionsForFlowArrowZoomThresholds;
      }
    }


    /// <summary>
    /// For each changed index, DisplayStyle is recorded under the current symbology's element type
    /// ID. When the list item at that index is an ElementSymbologyElementType, its two multipliers
    /// are recorded under that item's element type ID. The style map is published with the active
    /// symbology definition ID. Multipliers are pushed only when above zero and only while the
    /// matching flag is raised.
    /// </summary>
    void ElementSymbologyLinkElementTypeEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      int count = e.ItemIndices.Count;
      
      System.Collections.Hashtable elementTypeIDToDisplayStyleHashtable = new System.Collections.Hashtable( count );

      System.Collections.Hashtable elementTypeIDToSymbolMultiplierHashtable = new System.Collections.Hashtable( count );
      System.Collections.Hashtable elementTypeIDToLineWidthMultiplierHashtable = new System.Collections.Hashtable( count );
      
      int symbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
      for( int i = 0; i < count; ++i )
      {
        elementTypeIDToDisplayStyleHashtable.Add( CurrentElementSymbology.ElementTypeID, FieldNamed( "DisplayStyle" ).GetValue( (int)e.ItemIndices[i] ) );

        ElementSymbologyElementType item = ((IElementListManager)ListManager).ElementAt( (int)e.ItemIndices[i] ) as ElementSymbologyElementType;
        if( item != null )
        {
          elementTypeIDToSymbolMultiplierHashtable.Add( item.ElementTypeID, FieldNamed( "SymbolSizeMultiplier" ).GetValue( (int)e.ItemIndices[i] ) );
          elementTypeIDToLineWidthMultiplierHashtable.Add( item.ElementTypeID, FieldNamed( "LineWidthMultiplier" ).GetValue( (int)e.ItemIndices[i] ) );
        }
      }
      
      DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( aobject, ApplicationChangeType.DisplayStyle, new GenericPair<int,System.Collections.IDictionary>( symbologyDefinitionID, elementTypeIDToDisplayStyleHashtable ));

      System.Collections.IDictionaryEnumerator idictionaryenum = elementTypeIDToSymbolMultiplierHashtable.GetEnumerator();
      while( idictionaryenum.MoveNext() )
      {
        int elementTypeID = (int)idictionaryenum.Key;
        double multiplier = (double)idictionaryenum.Value;
        if( m_symbolMultiplierChanged && multiplier > 0.0 )
        {
          FeatureAnnotationManager.UpdateElementTypeMultiplier( CurrentProject, symbologyDefinitionID, elementTypeID, multiplier );
        }
      }

      idictionaryenum = elementTypeIDToLineWidthMultiplierHashtable.GetEnumerator();
      while( idictionaryenum.MoveNext() )
      {
        int elementTypeID = (int)idictionaryenum.Key;
        double multiplier = (double)idictionaryenum.Value;
        if( m_lineWidthMultiplierChanged && multiplier > 0.0 )
        {
          FeatureAnnotationManager.UpdateLinkElementTypeLineWidthMultiplier( CurrentProject, symbologyDefinitionID, elementTypeID, multiplier );
        }
      }

      // Both flags are cleared even when nothing was pushed, so a later item change with no new
      // accepted edit sends no multipliers.
      m_symbolMultiplierChanged = false;
      m_lineWidthMultiplierChanged = false;

      MakeDirty();

    }


  }
}
