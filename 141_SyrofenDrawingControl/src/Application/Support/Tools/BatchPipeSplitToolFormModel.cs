/*
 * Holds the settings of a batch pipe split dialog: which elements to work on, two option flags,
 * and a tolerance editor. GetScope turns the chosen SelectionGroup into element IDs, using the
 * cached current selection or the members of a chosen selection set. GetSelectionSetList lists
 * every selection set by label for the user to pick one, and the picked ID goes in SelectionSetID.
 * The editor model and ToleranceInFeet share one lazily created BatchPipeSplitToolSingleElement.
 */
using Syrofen.Drawing.Control.EditorModel.Support.Tools;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using TextManager=Syrofen.Support.Support.TextManager;
using IModelingElementManager=Syrofen.Domain.IModelingElementManager;
using ISelectionSet=Syrofen.Domain.ISelectionSet;

namespace Syrofen.Drawing.Control.Application.Support.Tools
{
  public class BatchPipeSplitToolFormModel : SyrofenFormModel
  {
    public BatchPipeSplitToolFormModel(IDomainProject project, IFeatureManager featureManager, IApplicationModel appModel)
      :base("BatchPipeSplitToolFormModel", appModel)
    {
      m_Project = project;
      m_FeatureManager = featureManager;
    }

    /// <summary>
    /// Reads the Label field of the selection set manager for every selection set and turns each
    /// label with its ID into an entry, sorted with StringKeyDictionaryEntryExComparer.
    /// </summary>
    public System.Collections.IList GetSelectionSetList()
    {
      IModelingElementManager m = DomainDataSet.SelectionSetManager;
      IField nameFieldValue = m.ModelingElementField("Label");
      IHmIDToObjectDictionary allLabels = (IHmIDToObjectDictionary)nameFieldValue.GetValues();
      IHmIDToObjectDictionaryEnumerator i = allLabels.GetEnumerator();
      // Capacity is preset to the number of labels, and the list stays empty when there are no
      // selection sets.
      System.Collections.IList entries = new System.Collections.ArrayList(allLabels.Count);
      while(i.MoveNext())
        entries.Add(new DictionaryEntryEx(i.Value, i.Key, DictionaryEntryExStringType.DisplayString));

      ((System.Collections.ArrayList)entries).Sort(new StringKeyDictionaryEntryExComparer());
      return entries;
    }

    /// <summary>
    /// Returns null for any group other than CurrentSelection or SelectionSet, including the
    /// default All, so callers must handle null.
    /// </summary>
    public HmIDCollection GetScope()
    {
      HmIDCollection scope;

      if (this.SelectionGroup == SelectionGroup.CurrentSelection)
      {
        // Copies the cached selection array into a new collection.
        scope = new HmIDCollection(this.CurrentSelection);
      }
      else if (this.SelectionGroup == SelectionGroup.SelectionSet)
      {
        // SelectionSetID must name an existing selection set, since the element is cast straight
        // to ISelectionSet.
        ISelectionSet selectionSet = (ISelectionSet)DomainDataSet.SelectionSetManager.Element(this.SelectionSetID);
        scope = this.GetElementIdsInSelectionSet(selectionSet);
      }
      else
      {
        scope = null;
      }
      return scope;
    }

    public BatchPipeSplitToolSingleElementEditorModel BatchPipeSplitToolSingleElementEditorModel
    {
      get
      {
        // Built once and wrapped around the same BatchPipeSplitToolSingleElement that
        // ToleranceInFeet reads.
        if (m_BatchPipeSplitToolSingleElementEditorModel == null)
        {
          m_BatchPipeSplitToolSingleElementEditorModel =
            new BatchPipeSplitToolSingleElementEditorModel(ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, BatchPipeSplitToolSingleElement);
        }
        return m_BatchPipeSplitToolSingleElementEditorModel;
      }
    }

    public override string HelpId
    {
      get { return "9057"; }
    }

    public SelectionGroup SelectionGroup
    {
      get { return m_GroupToWorkAgainst; }
      set { m_GroupToWorkAgainst = value; }
    }

    public int SelectionSetID
    {
      get { return m_SelectionSetID; }
      set { m_SelectionSetID = value; }
    }

    /// <summary>
    /// Filled from the feature manager on first read and then cached, so later changes to the
    /// drawing selection are not seen by this instance.
    /// </summary>
    public int[] CurrentSelection
    {
      get
      {
        if (m_CurrentSelection == null)
        {
          ElementIdentifier[] selectedIdentifiers;
          m_FeatureManager.GetSelectedElementIdentifiers(Project, out selectedIdentifiers);
          // Collected in an ArrayList and converted with ToArray(typeof(int)). With nothing
          // selected this gives a zero-length array, not null.
          var ids = new System.Collections.ArrayList(selectedIdentifiers.Length);
          for (int i = 0; i < selectedIdentifiers.Length; ++i)
          {
            ids.Add(selectedIdentifiers[i].ID);
          }
          m_CurrentSelection = (int[]) ids.ToArray(typeof (int));
        }
        return m_CurrentSelection;
      }
    }

    public bool HasSelection
    {
      // Reading this loads CurrentSelection if it has not been read yet.
      get { return CurrentSelection.Length > 0; }
    }

    public bool IncludeInactiveCandidateNodes
    {
      get { return m_IncludeInactiveCandidateNodes; }
      set { m_IncludeInactiveCandidateNodes = value; }
    }

    public bool SplitCrossingPipes
    {
      get { return m_SplitCrossingPipes; }
      set { m_SplitCrossingPipes = value; }
    }

    public double ToleranceInFeet
    {
      // Returns the shared element's Tolerance as is, with no unit conversion here.
      get { return BatchPipeSplitToolSingleElement.Tolerance; }
    }

    private HmIDCollection GetElementIdsInSelectionSet(ISelectionSet selectionSet)
    {
      // A set's members are stored in its SelectionSetElementIDs field, keyed by the set's Id.
      IField field = selectionSet.SelectionSetField("SelectionSetElementIDs");
      var ids = (HmIDCollection)field.GetValue(selectionSet.Id);
      return ids;
    }

    /// <summary>
    /// Defaults to All, so GetScope returns null until another group is chosen.
    /// </summary>
    private SelectionGroup m_GroupToWorkAgainst = SelectionGroup.All;
    private bool m_IncludeInactiveCandidateNodes = false;
    private bool m_SplitCrossingPipes = false;
    private int m_SelectionSetID;
    private int[] m_CurrentSelection = null;
    private BatchPipeSplitToolSingleElementEditorModel m_BatchPipeSplitToolSingleElementEditorModel;
    private Syrofen.Drawing.Control.EditorModel.Support.Tools.BatchPipeSplitToolSingleElement
    m_BatchPipeSplitToolSingleElement;

    private Syrofen.Drawing.Control.EditorModel.Support.Tools.BatchPipeSplitToolSingleElement
    BatchPipeSplitToolSingleElement
    {
      get
      {
        if(m_BatchPipeSplitToolSingleElement == null)
          m_BatchPipeSplitToolSingleElement = new EditorModel.Support.Tools.BatchPipeSplitToolSingleElement();

        return m_BatchPipeSplitToolSingleElement;
      }
    }

    private Syrofen.Framework.Application.IDomainProject Project
    {
      get { return m_Project; }
    }

    private Syrofen.Domain.IDomainDataSet DomainDataSet
    {
      get { return Project.DomainDataSet; }
    }

    private IFeatureManager m_FeatureManager;
    private IDomainProject m_Project;
  }
}
