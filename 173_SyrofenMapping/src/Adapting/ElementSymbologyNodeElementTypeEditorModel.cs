/*
 * Edits a node element type's symbology, adding a symbol size multiplier to the element-type base.
 * HandleValueSet turns away non-positive multipliers by restoring the stored value, and records
 * accepted changes with a flag. Only instances implementing IPropertyGridEditorModel subscribe the
 * ItemsChanged handler. That handler publishes display styles and pushes multipliers while the
 * flag is raised, then clears the flag and marks the model dirty.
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
  public class ElementSymbologyNodeElementTypeEditorModel : ElementSymbologyElementTypeEditorModel
  {

    /// <summary>
    /// Raised by HandleValueSet for an accepted new multiplier and cleared at the end of the
    /// ItemsChanged handler.
    /// </summary>
    private bool m_symbolMultiplierChanged;
    /// <summary>
    /// Latest accepted positive multiplier; it starts at 1 and is reseeded from the field value in
    /// InitializeFieldDefinitions.
    /// </summary>
    private double m_symbolSizeMultiplierValueLKG = 1;

    public ElementSymbologyNodeElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
      : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
    {
    }


    public override IPropertyGridEditorModel PropertyEditorModel
    {
      get
      {
        return new ElementSymbologyNodeElementTypePropertyEditorModel((IElementListManager)ListManager, Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection);
      }
    }


    public override int ElementTypeID
    {
      get
      {
        return 0;
      }
    }


    /// <summary>
    /// The check is on the runtime type, so the handler is wired only for instances whose class
    /// implements IPropertyGridEditorModel, such as
    /// ElementSymbologyNodeElementTypePropertyEditorModel.
    /// </summary>
    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      if (this is IPropertyGridEditorModel)
      {
        ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyNodeElementTypeEditorModel_ItemsChanged);
      }
    }


    /// <summary>
    /// Appends the multiplier after the base definitions and seeds the stored value by parsing its
    /// current-culture string; a non-numeric string makes double.Parse throw.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      base.InitializeFieldDefinitions();

      IFieldDefinition ifieldDefintion = NewSymbolSizeMultiplierFieldDefinition();
      FieldDefinitions.Add(ifieldDefintion);
      m_symbolSizeMultiplierValueLKG = double.Parse((String)((IBindingFieldDefinition)ifieldDefintion).Value, CultureInfo.CurrentCulture);
    }


    protected IFieldDefinition NewSymbolSizeMultiplierFieldDefinition()
    {
      IField ifield = FieldNamed("SymbolSizeMultiplier");

      return new UnitizedDomainFieldDefinition(
        this,
        ifield,
        ifield.Name, string.Empty,
        NumericPresentationManager["coefficient"]);
    }


    /// <summary>
    /// A value of zero or less is written back as the stored value and raises no flag, while a
    /// different positive value replaces the stored one and raises the flag. With 2 stored,
    /// entering 0 restores 2, and entering 3 stores 3.
    /// </summary>
    protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
    {
      base.HandleValueSet(afielddefinitionbase);

      switch (afielddefinitionbase.Name)
      {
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
      }
      
    }


    /// <summary>
    /// Only indices whose list item is an ElementSymbologyElementType contribute, keyed by that
    /// item's element type ID, to both the DisplayStyle map and the multiplier map. The style map
    /// is published with the active symbology definition ID even when empty. Each multiplier above
    /// zero goes to the feature annotation manager only while the flag is raised.
    /// </summary>
    void ElementSymbologyNodeElementTypeEditorModel_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
    {
      int symbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

      int count = e.ItemIndices.Count;
      
      System.Collections.Hashtable elementTypeIDToDisplayStyleHashtable = new System.Collections.Hashtable( count );
      System.Collections.Hashtable elementTypeIDToMultiplierHashtable = new System.Collections.Hashtable( count );

      for( int i = 0; i < count; ++i )
      {
        ElementSymbologyElementType item = ((IElementListManager)ListManager).ElementAt( (int)e.ItemIndices[i] ) as ElementSymbologyElementType;
        if( item != null )
        {
          elementTypeIDToDisplayStyleHashtable.Add( item.ElementTypeID, FieldNamed( "DisplayStyle" ).GetValue( (int)e.ItemIndices[i] ) );
          elementTypeIDToMultiplierHashtable.Add( item.ElementTypeID, FieldNamed( "SymbolSizeMultiplier" ).GetValue( (int)e.ItemIndices[i] ) );
        }
      }

      DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( aobject, ApplicationChangeType.DisplayStyle, new GenericPair<int, System.Collections.IDictionary>( symbologyDefinitionID, elementTypeIDToDisplayStyleHashtable ));

      System.Collections.IDictionaryEnumerator idictionaryenum = elementTypeIDToMultiplierHashtable.GetEnumerator();
      while( idictionaryenum.MoveNext() )
      {
        int elementTypeID = (int)idictionaryenum.Key;
        double multiplier = (double)idictionaryenum.Value;
        if( m_symbolMultiplierChanged && multiplier > 0.0 )
        {
          FeatureAnnotationManager.UpdateElementTypeMultiplier( CurrentProject, symbologyDefinitionID, elementTypeID, multiplier );
        }
      }

      m_symbolMultiplierChanged = false;
      MakeDirty();
    }


  }
}
