/*
 * Presents the items of a nearest-link-with-nearest-element load build result as a list with two
 * integer columns, NodeID and NearestElementID. The constructor stores the domain data set and
 * then fills the list by copying each item from the result's ResultListManagerItems.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Manager;

namespace Syrofen.LoadBuilder.Adapting
{
  public class NearestLinkWithNearestElementResultsListManager : LoadBuilderResultListManagerBase
  {
    private IDomainDataSet m_domainDataSet = null;

    public NearestLinkWithNearestElementResultsListManager(LoadBuildResult loadBuildResult, IDomainDataSet domainDataSet)
      : base(loadBuildResult)
    {
      // Assigned before InitializeResultListManager runs, because that method copies nothing while
      // the data set is null.
      m_domainDataSet = domainDataSet;
      InitializeResultListManager();
    }

    public override FieldCollection SupportedFields()
    {
      FieldCollection fields = new FieldCollection();
      fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
        "NodeID", typeof(int), null, Unit.None, null, "PropertyConnectionNearestLinkNodeID", 
        null, null, ""), 
        this, "NodeID"));

      fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
        "NearestElementID", typeof(int), null, Unit.None, null, "PropertyConnectionNearestLinkNearestElementID", 
        null, null, ""), 
        this, "NearestElementID"));

      return fields;
    }

    public override System.Type ElementType
    {
      get { return typeof(NearestLinkWithNearestElementResultPair); }
    }

    protected override void InitializeResultListManager()
    {
      if (m_domainDataSet == null) { return; }

      System.Collections.IList newResultListManagerItems = this.Elements();

      // The cast requires LoadBuildResults to be a NearestLinkWithNearestElementResults; any other
      // result type throws InvalidCastException here.
      System.Collections.IList loadBuildResultItems = ((NearestLinkWithNearestElementResults)LoadBuildResults).ResultListManagerItems;
      for (int i = 0; i < loadBuildResultItems.Count; i++)
      {
        // Items are appended in the result's order, so an empty result adds nothing to the list.
        newResultListManagerItems.Add(loadBuildResultItems[i]);
      }
    }

  }
}
