/*
 * Backs an assist form for picking elements to close. It extends the multi-pick-with-queries model
 * with a pipe break collection and a row id, and adds a way to feed in a batch of element ids at
 * once. AddElements groups the ids by element type, adds each group to the shared multiple-select
 * object, and then selects all groups on the map in a single call.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  public class ElementsToCloseAssistFormModel : MultiPickAssistWithQueriesFormModel
  {
    /// <summary>
    /// Both constructors pass the feature manager, the multiple-select object and the allowed type
    /// ids to the base, and keep the pipe break collection and its row id. The second constructor
    /// also passes a label.
    /// </summary>
    public ElementsToCloseAssistFormModel(IFeatureManager featureManager, IMultipleSelectEx multiplePick, HmIDCollection validElementTypeIds, ICollectionFieldListManager pipeBreakCollection, int pipeBreakCollectionRowID)
      : base(featureManager, multiplePick, validElementTypeIds)
    {
      PipeBreakCollectionRowID = pipeBreakCollectionRowID;
      PipeBreakCollection = pipeBreakCollection;
    }

    public ElementsToCloseAssistFormModel(IFeatureManager featureManager, IMultipleSelectEx multiplePick, HmIDCollection validElementTypeIds, string label, ICollectionFieldListManager pipeBreakCollection, int pipeBreakCollectionRowID)
      : base(featureManager, multiplePick, validElementTypeIds, label)
    {
      PipeBreakCollectionRowID = pipeBreakCollectionRowID;
      PipeBreakCollection = pipeBreakCollection;
    }

    /// <summary>
    /// Takes each id's element type from the current project's data set, so every id must exist
    /// there. Ids that share a type end up in one list. For example, ids 5, 9 and 12 with types A,
    /// B and A give two groups: A → {5, 12} and B → {9}.
    /// </summary>
    public void AddElements(HmIDCollection selectedElements)
    {
      // The current project must be a domain project; otherwise the cast gives null and reading
      // its data set throws.
      var projectContainingElements = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
      IDomainDataSet domainDataSet = projectContainingElements.DomainDataSet;

      IDictionary<int, HmIDCollection> validSelectedElementsByTypeLookup = new Dictionary<int, HmIDCollection>();
      for (int i = 0; i < selectedElements.Count; i++)
      {
        int typeId = domainDataSet.DomainElementTypeID(selectedElements[i]);
        HmIDCollection ids = null;
        if (!validSelectedElementsByTypeLookup.TryGetValue(typeId, out ids))
        {
          ids = new HmIDCollection();
          validSelectedElementsByTypeLookup.Add(typeId, ids);
        }
        validSelectedElementsByTypeLookup[typeId].Add(selectedElements[i]);
      }

      // highlight
      SelectionSetItemCollection selectionSetItemCollection = new SelectionSetItemCollection();
      // Each type group becomes one selection set item and is also added to the multiple-select
      // object, so both receive the same grouping.
      foreach (var valid in validSelectedElementsByTypeLookup)
      {
        selectionSetItemCollection.Add(new SelectionSetItem(valid.Key, valid.Value));
        MultipleSelectEx.AddElements(valid.Key, valid.Value);
      }

      // Selection runs once, after the loop rather than once per type, so the map receives every
      // group together.
      FeatureManager.SelectElements(projectContainingElements, selectionSetItemCollection, false);

    }

    /// <summary>
    /// Looks up the element's type and reports whether it is in ValidElementTypeIds; IndexOf
    /// returns -1 when the type is absent.
    /// </summary>
    private bool IsValidElementType(IDomainDataSet domainDataSet, int elementID)
    {
      int domainElementTypeId = domainDataSet.DomainElementTypeID(elementID);
      return ValidElementTypeIds.IndexOf(domainElementTypeId) > -1;
    }

    /// <summary>
    /// Set only by the constructors and never changed afterwards.
    /// </summary>
    private int PipeBreakCollectionRowID { get; set; }
    private ICollectionFieldListManager PipeBreakCollection { get; set; }



  }
}
