/*
 * Drives a form that edits a list of element ids to exclude, held in a table model bound to the
 * closed-elements collection. The constructor keeps the starting ids separately so Cancel can
 * restore them. Picking from the map is a two-step sequence. BeginSelection starts a multiple
 * select using a picker that is created on first use. EndSelection then, on success, replaces the
 * table's ids with every id from the returned selection sets, refreshes the table, and drops the
 * picker so the next selection builds a new one.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// Form model for the elements to exclude form.
  /// </summary>
  public class ElementsToExcludeFormModel : SyrofenFormModel
  {

    ElementsToExcludeTableModel m_tableModel;
    IMultipleSelectEx m_multipleSelect;
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="applicationModel">The application model.</param>
    public ElementsToExcludeFormModel(IApplicationModel applicationModel, HmIDCollection ids, IFeatureManager featureManager)
      : base("ElementsToExcludeFormModel", applicationModel)
    {
      FeatureManager = featureManager;
      // Keeps the starting ids in a new collection built from them; Cancel rebuilds the table's
      // collection from this one.
      OriginalExcludedIds = new HmIDCollection(ids);
       m_tableModel = new ElementsToExcludeTableModel(DomainApplicationModel, ids, "ClosedElementsCollection");
    }

    /// <summary>
    /// Prepares the model for cancelling changes by reverting to original values.
    /// </summary>
    public override void Cancel()
    {
      // Gives the table a new collection built from the starting ids before the base cancel runs.
      m_tableModel.HmIDCollection = new HmIDCollection(OriginalExcludedIds);
      base.Cancel();
    }

    /// <summary>
    /// Creates a multi-pick assist form model to use with this form.
    /// </summary>
    public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel()
    {
      // Allows the same seven element type ids as the picker built in NewMultipleSelect; change
      // both lists together to keep them consistent.
      HmIDCollection validElementTypeIds = null;
      validElementTypeIds = new HmIDCollection(new int[] { 60, 62, 64, 65, 66, 61, 71 });
      
      return new MultiPickAssistWithQueriesFormModel(FeatureManager, MultipleSelect, validElementTypeIds);
  }

    public void BeginSelection()
    {
      // Goes through the MultipleSelect getter, which builds a picker on first use after each
      // EndSelection.
      FeatureManager.DoMultipleSelect(MultipleSelect, false, string.Empty);
    }

    public void EndSelection(MultiSelectExSelectionEndedEventArgs e)
    {
      // A cancelled selection leaves the table's ids unchanged.
      if (!e.Cancelled)
      {
        // Clears and then refills, so the result replaces the earlier ids rather than adding to
        // them. Two returned sets holding 3 and 2 ids leave the table with exactly those 5.
        ElementsToExcludeTableModel.HmIDCollection.Clear();
        for (int i = 0; i < e.Ids.Count; i++)
        {
          SelectionSetItem setItem = e.Ids[i];
          ElementsToExcludeTableModel.HmIDCollection.AddRange(setItem.Ids);
        }

        ElementsToExcludeTableModel.FullRefresh();
      
      }

      // Runs whether or not the selection was cancelled, so the next MultipleSelect access creates
      // a new picker.
      m_multipleSelect = null;
    }

    #region Properties

    public object OwnerWindow
    {
      get
      {
        return DomainApplicationModel.UserInterface.OwnerWindow;
      }
    }

    public ElementsToExcludeTableModel ElementsToExcludeTableModel
    {
      get
      {
        return m_tableModel;
      }
    }

    public IMultipleSelectEx MultipleSelect
    {
      get
      {
        if (m_multipleSelect == null)
        {
          m_multipleSelect = NewMultipleSelect();
        }
        return m_multipleSelect;
      }
    }

    private IMultipleSelectEx NewMultipleSelect()
    {

      HmIDCollection validElementTypeIds= null;
      
      validElementTypeIds = new HmIDCollection(new int[] { 60, 62, 64, 65, 66, 61, 71 });
      // The picker is built from the current project's data set and the ids the table holds at
      // that moment.
      return new StandardMultiSelectEx(
        (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, ElementsToExcludeTableModel.HmIDCollection, validElementTypeIds
        );
    }

    #endregion
    private IFeatureManager FeatureManager { get; set; }
    private HmIDCollection OriginalExcludedIds { get; set; }
  }
}
