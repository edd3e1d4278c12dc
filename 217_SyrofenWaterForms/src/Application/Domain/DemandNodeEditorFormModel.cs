using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.Application.Domain;

namespace Syrofen.Water.Forms.Application.Domain
{
  #region Delegate Definitions
    /// <summary>
    /// Represents the method that delegate object can invoke
    /// </summary>
    public delegate GraphicalDomainElementEditorModelBase GetDemandNodeEditorModelDelegate();
  #endregion

  /// <summary>
  /// Form model for editing the demands of demand nodes.
  /// </summary>
  public class DemandNodeEditorFormModel : SyrofenFormModel
  {
    /// <summary>
    /// Produces the demand editor model handed out by NewDemandEditorModel; it is called on every
    /// request, so each call may yield a fresh model.
    /// </summary>
    GetDemandNodeEditorModelDelegate m_editorModelDelegate = null;
    /// <summary>
    /// Maps each project to an array of five table editor models, so switching projects keeps each
    /// project's editors alive until it is removed or the form is disposed.
    /// </summary>
    IDictionary m_dictionaryEditorModels = new Hashtable( 4 );
    string m_stringCollectionToUse;
    string m_stringTitleKey;
    
    /// <summary>
    /// Fixed at construction; it chooses between the demand and unit demand customer editors and
    /// gates Refresh.
    /// </summary>
    DemandNodeEditorType m_DemandNodeEditorType;

    #region Constructors
    public DemandNodeEditorFormModel(string name, IApplicationModel aapplicationModel, 
      GetDemandNodeEditorModelDelegate editorModelDelegate, string collectionToUse, string titleKey, DemandNodeEditorType editorType) 
      : base( name, aapplicationModel )
    {
      m_DemandNodeEditorType = editorType;
      m_editorModelDelegate = editorModelDelegate;
      m_stringCollectionToUse = collectionToUse;
      m_stringTitleKey = titleKey;
    }
    #endregion    
    
    /// <summary>
    /// Only unit demand editors are refreshed; for any other editor type or table model this call
    /// does nothing.
    /// </summary>
    public void Refresh(ITableEditorModel tableModel)
    {
      if ((EditorType == DemandNodeEditorType.UnitDemand) &&
        (tableModel is UnitDemandCollectionEditorModel))
      {
        (tableModel as UnitDemandCollectionEditorModel).Refresh();
      }
    }

    #region Disposal
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    public override void Dispose()
    {
      // Dispose of all the editor models in the editor model collection
      DisposeEditorModelCache( EditorModelCache );

      // Dispose of the form model.
      base.Dispose();
    }
    #endregion Disposal

    #region Accessors
    public GraphicalDomainElementEditorModelBase NewDemandEditorModel()
    {
      return GetDemandEditorModel();
    }

    #region GetTitle()
    /// <summary>
    /// The title of this form model is determined by
    /// a title key, a type of domain element, and the title
    /// of the domain element.
    /// </summary>
    /// <param name="elementTypeId">The type of domain element</param>
    /// <returns>The title of this form model</returns>
    public virtual string GetTitle( int elementTypeId )
    {
      // The column title here.
      IBindingFieldDefinition tempField = null;

      // Each node type reads its "Label" field from the editor model cached for the current
      // project, so that cache entry is built here on first use if it is missing.
      if ( DomainApplicationModel.ProjectManager.CurrentProject == null )
      {
        return TextManager.Current[TitleKey,TextManager.Current["DemandUnitDemandEditor.None"],
                                   TextManager.Current["DemandUnitDemandEditor.NoSelection"]];
      }

      switch( (DomainElementType) elementTypeId )
      {
        case DomainElementType.IdahoJunctionElementManager:
          tempField = JunctionEditorModel.BindingFieldDefinitionNamed( "Label" );
          break;

        case DomainElementType.IdahoTankElementManager:
          tempField = TankEditorModel.BindingFieldDefinitionNamed( "Label" );
          break;

        case DomainElementType.IdahoHydrantElementManager:
          tempField = HydrantEditorModel.BindingFieldDefinitionNamed("Label");
          break;

        case DomainElementType.SurgeTank:
          tempField = SurgeTankEditorModel.BindingFieldDefinitionNamed("Label");
          break;

        // Customer meters and unknown types fall through to the "none / no selection" title
        // instead of reading a label.
        case DomainElementType.CustomerMeter:
        default:          
          return TextManager.Current[TitleKey,TextManager.Current["DemandUnitDemandEditor.None"],
                                     TextManager.Current["DemandUnitDemandEditor.NoSelection"]];
      }

      // With no current project the "none / no selection" title is returned before any label
      // lookup, since GetEditorModel would return null.
      return TextManager.Current[TitleKey,TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( elementTypeId )],
                                 (string)tempField.Value];
    }
    #endregion GetTitle()
    #endregion Accessors

    /// <summary>
    /// The editors are disposed before the entry is removed, so nothing in the cache ever points at
    /// a disposed array.
    /// </summary>
    public void RemoveProjectFromCache( IProject project )
    {
      if ( EditorModelCache.Contains( project ) )
      {
        // Remove the editors from the cache
        ITableEditorModel[] editorModels = (ITableEditorModel[]) EditorModelCache[project];
        DisposeEditorModels( editorModels );
        EditorModelCache.Remove( project );
      }
    }
    public void RemoveCurrentProject()
    {
      if ( EditorModelCache.Contains(DomainApplicationModel.ProjectManager.CurrentProject ) )
      {
        // Remove the editors from the cache
        RemoveProjectFromCache(DomainApplicationModel.ProjectManager.CurrentProject);      
      }
    }

    #region Properties
    public string CollectionFieldName
    {
      get { return m_stringCollectionToUse; }
    }

    public DomainElementEventChannel SupportElementEventChannel
    {
      get { return DomainApplicationModel.SupportElementEventChannel; }
    }

    public DomainSelectionEventChannel DomainSelectionEventChannel
    {
      get { return DomainApplicationModel.DomainSelectionEventChannel; }
    }

    public DomainElementEventChannel DomainElementEventChannel
    {
      get { return DomainApplicationModel.DomainElementEventChannel; }
    }

    public IProjectEventChannel ProjectEventChannel
    {
      get { return DomainApplicationModel.ProjectManager; }
    } 

    public IScenarioEventChannel ScenarioEventChannel
    {
      get { return DomainApplicationModel.ScenarioEventChannel; }
			
    }

    public DemandNodeEditorType EditorType
    {
      get { return m_DemandNodeEditorType; }
    }

    public virtual GraphicalDomainElementEditorModelBase TankEditorModel
    {
      get { return (GraphicalDomainElementEditorModelBase)GetEditorModel( (int)DomainElementType.IdahoTankElementManager ); }
    }

    public virtual GraphicalDomainElementEditorModelBase JunctionEditorModel
    {
      get { return (GraphicalDomainElementEditorModelBase)GetEditorModel( (int)DomainElementType.IdahoJunctionElementManager ); }
    }

    public virtual GraphicalDomainElementEditorModelBase HydrantEditorModel
    {
      get { return (GraphicalDomainElementEditorModelBase)GetEditorModel( (int)DomainElementType.IdahoHydrantElementManager ); }
    }

    public virtual GraphicalDomainElementEditorModelBase SurgeTankEditorModel
    {
      get { return (GraphicalDomainElementEditorModelBase)GetEditorModel( (int)DomainElementType.SurgeTank ); }
    }

    public virtual GraphicalDomainElementEditorModelBase CustomerEditorModel
    {
      get { return (GraphicalDomainElementEditorModelBase)GetEditorModel( (int)DomainElementType.CustomerMeter ); }
    }

    public UndoManager UndoManager
    {
      // Throws if there is no current project, unlike GetEditorModel, which returns null in that
      // case.
      get { return this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager; }
    }

    public virtual bool SupportsJunctions 
    {
      get { return true; }
    }

    public virtual bool SupportsHydrants
    {
      get { return true; }
    }

    public virtual bool SupportsTanks
    {
      get { return true; }
    }

    public virtual bool SupportsSurgeTanks
    {
      get { return true; }
    }

    public virtual bool SupportsCustomerNode
    {
      get { return true; }
    }
    #endregion Properties

    #region Protected 
    /// <summary>
    /// Constructs the tank editor model.  This method does not populate the 
    /// editor model with any data.
    /// 
    /// Clone this function in subclasses if extra initialization needs to done.
    /// </summary>
    /// <returns>An editor model for a tank.</returns>
    protected virtual ITableEditorModel NewTankEditorModel()
    {
      ITableEditorModel tankModel = ((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel( DomainElementType.IdahoTankElementManager );

      InitializeEditorModel( tankModel );

      return tankModel;
    }

    /// <summary>
    /// Constructs the junction editor model.  This method does not populate the 
    /// editor model with any data.
    /// 
    /// Clone this function in subclasses if extra initialization needs to done.
    /// </summary>
    /// <returns>An editor model for a junction.</returns>
    protected virtual ITableEditorModel NewJunctionEditorModel()
    {
      ITableEditorModel junctionModel = ((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel( DomainElementType.IdahoJunctionElementManager );

      InitializeEditorModel( junctionModel );

      return junctionModel;
    }

    /// <summary>
    /// Constructs the hydrant editor model.  This method does not populate the 
    /// editor model with any data.
    /// 
    /// Clone this function in subclasses if extra initialization needs to done.
    /// </summary>
    /// <returns>An editor model for a hydrant.</returns>
    protected virtual ITableEditorModel NewHydrantEditorModel()
    {
      ITableEditorModel junctionModel = ((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel( DomainElementType.IdahoHydrantElementManager );

      InitializeEditorModel( junctionModel );

      return junctionModel;
    }

    /// <summary>
    /// Constructs the surge tank editor model.  This method does not populate the 
    /// editor model with any data.
    /// 
    /// Clone this function in subclasses if extra initialization needs to done.
    /// </summary>
    /// <returns>An editor model for a surge tank.</returns>
    protected virtual ITableEditorModel NewSurgeTankEditorModel()
    {
      ITableEditorModel surgeTankModel = ((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel( DomainElementType.SurgeTank );

      InitializeEditorModel( surgeTankModel );

      return surgeTankModel;
    }

    /// <summary>
    /// Constructs the customer node editor model.  This method does not populate the 
    /// editor model with any data.
    /// 
    /// Clone this function in subclasses if extra initialization needs to done.
    /// </summary>
    /// <returns>An editor model for a customer node.</returns>
    protected virtual ITableEditorModel NewCustomerEditorModel()
    {
      // Not used; the choice below compares EditorType directly, so any type other than Demand
      // gets the unit demand editor.
      bool isUnitDemand = (EditorType == DemandNodeEditorType.UnitDemand);

      WaterEditorModelFactory waterEditorModelFactory =
        (WaterEditorModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory;

      ITableEditorModel customerDemandEditorModel =
        EditorType == DemandNodeEditorType.Demand ?
          waterEditorModelFactory.NewCustomerDemandTableEditorModel() : 
          waterEditorModelFactory.NewCustomerUnitDemandTableEditorModel();

      InitializeEditorModel( customerDemandEditorModel );

      return customerDemandEditorModel;
    }

    /// <summary>
    /// Gets an editor model for a particular domain element type.
    /// The editor type potentially has the fields for a CollectionManager
    /// that is joined to the current project by a one-to-many join field.
    /// </summary>
    /// <param name="elementTypeId">The type of element for which an editor
    /// model is desired.</param>
    /// <returns>
    /// An editor model for the requested domain element type.
    /// If no editor model exists for the requested domain element type,
    /// null is returned.
    /// </returns>
    protected virtual ITableEditorModel GetEditorModel( int elementTypeId )
    {
      // With no open project nothing is cached and every editor model property returns null.
      IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
      if ( project == null )
      {
        return null;
      }

      // All five editors are built together the first time a project is seen, even if only one is
      // asked for.
      if ( EditorModelCache[ project ] == null )
      {
        // The array order is the contract for the index lookup below: junction 0, tank 1, hydrant
        // 2, surge tank 3, customer 4. Reordering here without changing the switch returns the
        // wrong editor.
        ITableEditorModel[] structure = new ITableEditorModel[] 
        { 
          NewJunctionEditorModel(), 
          NewTankEditorModel(),
          NewHydrantEditorModel(),
          NewSurgeTankEditorModel(),
          NewCustomerEditorModel()
        };
        EditorModelCache[ project ] = structure;
      }

      switch( (DomainElementType) elementTypeId )
      {
        case DomainElementType.IdahoJunctionElementManager:
          return (( ITableEditorModel[] )EditorModelCache[ project ])[ 0 ];
        case DomainElementType.IdahoTankElementManager:
          return (( ITableEditorModel[] )EditorModelCache[ project ])[ 1 ];
        case DomainElementType.IdahoHydrantElementManager:
          return (( ITableEditorModel[] )EditorModelCache[ project ])[ 2 ];
        case DomainElementType.SurgeTank:
          return (( ITableEditorModel[] )EditorModelCache[ project ])[ 3 ];
        case DomainElementType.CustomerMeter:
          return (( ITableEditorModel[] )EditorModelCache[ project ])[ 4 ];
        default:
          return null;
      }
    }

    #region InitializeEditorModel()
    /// <summary>
    /// Do some generic initialization so that derived model classes don't have to.
    /// </summary>
    /// <param name="editorModel">The given editor model.</param>
    protected void InitializeEditorModel( ITableEditorModel tableEditorModel )
    {
      ISelectableTableEditorModel editorModel = (ISelectableTableEditorModel)tableEditorModel;
      // Empty arrays take the place of null contexts so ApplySortFilter always has something to
      // apply; contexts that are already set are kept.
      if( editorModel.FilterContext == null )
      {
        editorModel.FilterContext = new TableEditorFilterContext[0];
      }

      if( editorModel.SortContext == null )
      {
        editorModel.SortContext = new TableEditorSortContext[0];
      }

      // This runs once, when the model is created; later changes to sort or filter are not applied
      // here.
      editorModel.ApplySortFilter();
    }
    #endregion InitializeEditorModel()

    protected override string SettingsFilenamePrefix
    {
      // The form's Name goes into the settings file prefix, so two instances with the same name
      // share persisted settings.
      get { return "Syrofen.Water.Forms.Application.Domain." + Name; }
    }

    protected IDictionary EditorModelCache
    {
      get { return m_dictionaryEditorModels; }
    }

    protected string TitleKey
    {
      get { return m_stringTitleKey; }
    }
    #endregion Protected

    #region Private
    private GraphicalDomainElementEditorModelBase GetDemandEditorModel()
    {
      return m_editorModelDelegate();
    }

    #region DisposeEditorModelCache()
    /// <summary>
    /// Dispose the given editor model cache.
    /// </summary>
    /// <param name="editorModelCache">The editor model cache to dispose.</param>
    private void DisposeEditorModelCache( IDictionary editorModelCache )
    {
      if ( editorModelCache == null )
      {
        return;
      }

      // Take care of the editor models in the cache
      IDictionaryEnumerator editorModelEnumerator = editorModelCache.GetEnumerator();
      while ( editorModelEnumerator.MoveNext() )
      {
        DisposeEditorModels( (ITableEditorModel []) editorModelEnumerator.Value );
      }

      // Clear out the hash table.
      editorModelCache.Clear();
      // This clears only the local parameter; the field still holds the now-empty dictionary, so
      // the form can rebuild entries if used again.
      editorModelCache = null;
    }
    #endregion DisposeEditorModelCache()

    #region DisposeEditorModels()
    /// <summary>
    /// Dispose the given group of editor models.
    /// </summary>
    /// <param name="editorModels">The editor models to dispose.</param>
    private void DisposeEditorModels( ITableEditorModel [] editorModels )
    {
      // Each editor is disposed on its own and failures are only traced, so one failing Dispose
      // does not leave the rest of the array undisposed.
      foreach ( ITableEditorModel editorModel in editorModels )
      {
        try
        {
          editorModel.Dispose();
        }
        catch( Exception ex )
        {
          TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, this, "DisposeEditorModels()", ex );
        }
      }
    }
    #endregion DisposeEditorModels()
    #endregion Private
  }
}
