/*
 * Serves editor models and titles for a modeless collection editor form. Editor models are cached
 * per project: on the first request for the current project, GetEditorModel creates one table
 * editor model for each supported type id and stores them in an array ordered like
 * SupportedDomainElementTypeIds. Later requests for any supported id index into that array.
 * RemoveProjectFromCache and Dispose dispose the cached models, tracing each failure and carrying
 * on with the rest.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
  /// <summary>
  /// Supplies the model that GetDomainEditorModel returns; it is invoked anew on every call, with
  /// no caching.
  /// </summary>
  public delegate IDomainElementEditorModel GetDomainEditorModelDelegate();
  public class SyrofenModelessCollectionFormModel : SyrofenFormModel
  {
		private HmIDCollection m_supportedDomainElementTypeIds = null;
    private GetDomainEditorModelDelegate m_domainEditorModelDelegate;
    /// <summary>
    /// Maps each project to an array of editor models that runs parallel to the supported id
    /// collection. Hashtable returns null for a project it does not hold, which GetEditorModel uses
    /// as its not-yet-built test.
    /// </summary>
    private IDictionary m_EditorModelByProjectMap = new Hashtable(5);
    private string m_stringCollectionToUse;

    public SyrofenModelessCollectionFormModel(string astringName, IApplicationModel amodel, GetDomainEditorModelDelegate domainEditorModelDelegate, HmIDCollection domainElementTypeIds, string stringCollectionToUse)
      : base(astringName, amodel)
    {
      m_domainEditorModelDelegate = domainEditorModelDelegate;
      m_supportedDomainElementTypeIds = domainElementTypeIds;
      m_stringCollectionToUse = stringCollectionToUse;
    }

		public HmIDCollection SupportedDomainElementTypeIds
		{
			get
			{
				return m_supportedDomainElementTypeIds;
			}
		}

    public string CollectionFieldName
    {
      get
      {
        return m_stringCollectionToUse;
      }
    }
		
    public DomainElementEventChannel SupportElementEventChannel
    {
      get 
      {
        return DomainApplicationModel.SupportElementEventChannel;
      }
    }

    public DomainSelectionEventChannel DomainSelectionEventChannel
    {
      get
      {
        return DomainApplicationModel.DomainSelectionEventChannel;
      }
    }

    public IProjectEventChannel ProjectEventChannel
    {
      get
      {
        return DomainApplicationModel.ProjectManager;
      }
    }

    public IScenarioEventChannel ScenarioEventChannel
    {
      get
      {
        return DomainApplicationModel.ScenarioEventChannel;
      }
    }

    /// <summary>
    /// Needs a current project; with none, reading this property throws NullReferenceException.
    /// </summary>
    public UndoManager UndoManager
    {
      get
      {
        return DomainApplicationModel.ProjectManager.CurrentProject.UndoManager;
      }
    }

    private string TitleKey
    {
      get
      {
        return "ModelessCollectionEditorForm.Title";
      }
    }

    private IDictionary EditorModelCache
    {
      get
      {
        return m_EditorModelByProjectMap;
      }
    }

    public Syrofen.Drawing.Control.EditorModel.Domain.GraphicalDomainElementEditorModelBase EditorModel(int domainElementTypeId)
    {
      return (Syrofen.Drawing.Control.EditorModel.Domain.GraphicalDomainElementEditorModelBase)GetEditorModel(domainElementTypeId);
    }

    /// <summary>
    /// Unsupported ids get the blank title. For a supported id, the title text takes three
    /// arguments in order: the localized type name, the current Label field value and the localized
    /// collection name.
    /// </summary>
    public string GetTitle(int domainElementTypeId)
    {
      if (!SupportedDomainElementTypeIds.Contains(domainElementTypeId))
        return GetBlankTitle();
      
			IBindingFieldDefinition labelFieldDefinition = (IBindingFieldDefinition)EditorModel(domainElementTypeId).FieldDefinitionNamed("Label");
      return TextManager.Current[TitleKey, new string[]{
        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId), new string[0]],
        (string)labelFieldDefinition.Value,
        TextManager.Current[CollectionFieldName, new string[0]]}];
    }

    /// <summary>
    /// Same three-argument layout as GetTitle, with placeholder texts for the type and the
    /// selection.
    /// </summary>
    public string GetBlankTitle()
    {
      return TextManager.Current[TitleKey, new string[]{
        TextManager.Current["SubTitle.ElementTypeNone", new string[0]],
        TextManager.Current["SubTitle.NoSelection", new string[0]],
        TextManager.Current[CollectionFieldName, new string[0]]}];
    }
		
		/// <summary>
		/// Each model is disposed inside its own try, so a failing Dispose is traced and the
		/// remaining models are still disposed; the map is then cleared and dropped.
		/// </summary>
		public override void Dispose()
		{
			if (m_EditorModelByProjectMap != null)
			{
				foreach (IDomainElementEditorModel[] displayArray in m_EditorModelByProjectMap.Values)
				{
					foreach (IDomainElementEditorModel displayModel in displayArray)
					{
						try
						{
							displayModel.Dispose();
						}
						catch (Exception displayException)
						{
							TraceLibrary.WriteLine(
								TraceLibrary.CurrentTraceLevel,
								this,
								"Dispose()",
								displayException);
						}
					}
				}
				m_EditorModelByProjectMap.Clear();
			}
			m_EditorModelByProjectMap = null;
			base.Dispose();
		}

		/// <summary>
		/// Remove on a key that is not there has no effect, so this can be called for a project
		/// that was never cached. If the removed project is still current, the next GetEditorModel
		/// builds a new set.
		/// </summary>
		public void RemoveProjectFromCache(IProject project)
    {
      if (EditorModelCache.Contains(project))
			{
				IDomainElementEditorModel[] editorModels = (IDomainElementEditorModel[])EditorModelCache[project];
				foreach (IDomainElementEditorModel editorModel in editorModels)
				{
					try
					{
						editorModel.Dispose();
					}
					catch (Exception editorModelException)
					{
						TraceLibrary.WriteLine(
							TraceLibrary.CurrentTraceLevel,
							this,
							"RemoveProjectFromCache",
							editorModelException);
					}
				}
			}
      EditorModelCache.Remove(project);
    }

    /// <summary>
    /// The factory result must implement ISelectableTableEditorModel, because it is cast to that
    /// interface for initialization.
    /// </summary>
    public IDomainElementEditorModel NewDomainElementEditorModel(int domainElementTypeId)
    {
      IDomainElementEditorModel editorModel = (IDomainElementEditorModel)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel(domainElementTypeId);
      InitializeEditorModel((ISelectableTableEditorModel)editorModel);
      return editorModel;
    }

    /// <summary>
    /// Null filter and sort contexts become empty arrays before ApplySortFilter, so the sort and
    /// filter run with no conditions.
    /// </summary>
    private void InitializeEditorModel(ISelectableTableEditorModel editorModel)
    {
      if (editorModel.FilterContext == null)
      {
        editorModel.FilterContext = new TableEditorFilterContext[0];
      }
      if (editorModel.SortContext == null)
      {
        editorModel.SortContext = new TableEditorSortContext[0];
      }
      editorModel.ApplySortFilter();
    }

    public IDomainElementEditorModel GetDomainEditorModel()
    {
      return m_domainEditorModelDelegate.Invoke();
    }

    private IDomainElementEditorModel GetEditorModel(int domainElementTypeId)
    {
      // With no open project, nothing is built and null is returned.
      if (DomainApplicationModel.ProjectManager.CurrentProject == null)
        return null;

      // The whole array is built at once, even when the requested id is unsupported; that request
      // still returns null below.
      if (EditorModelCache[DomainApplicationModel.ProjectManager.CurrentProject] == null)
      {
        IDomainElementEditorModel[] editorModelArray = new IDomainElementEditorModel[SupportedDomainElementTypeIds.Count];
        HmIDCollection.IHmIDCollectionEnumerator idEnumerator = SupportedDomainElementTypeIds.GetEnumerator();
        int index = 0;

        while (idEnumerator.MoveNext())
        {
          editorModelArray[index++] = NewDomainElementEditorModel(idEnumerator.Current);
        }

        EditorModelCache[DomainApplicationModel.ProjectManager.CurrentProject] = editorModelArray;
      }

      if (!SupportedDomainElementTypeIds.Contains(domainElementTypeId))
        return null;

      // Slots were filled in enumeration order and are read back by IndexOf, so the two must give
      // the same positions. Example: ids {10, 20, 30} give models for 10, 20 and 30 in that order,
      // and a request for 20 returns slot 1.
      int index1 = SupportedDomainElementTypeIds.IndexOf(domainElementTypeId);

      return ((IDomainElementEditorModel[])EditorModelCache[DomainApplicationModel.ProjectManager.CurrentProject])[index1];
    }


  }
}
