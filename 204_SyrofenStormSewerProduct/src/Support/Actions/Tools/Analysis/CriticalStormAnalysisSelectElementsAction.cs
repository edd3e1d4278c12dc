/*
 * Collects the node and conduit IDs that a critical storm analysis should cover and returns them
 * as a pair, with nodes first and conduits second. Nodes come from three element managers, visited
 * in order: catch basins, manholes, then outfalls. Catch basins and manholes add all their element
 * IDs. Outfalls are filtered down to those whose boundary condition type is not the free outfall
 * type. Conduits are every element of the conduit manager, with no filter.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	/// <summary>
	/// The result's first array holds node IDs and its second holds conduit IDs.
	/// </summary>
	public class CriticalStormAnalysisSelectElementsAction 
        : ActionBase<GenericPair<int[], int[]>, IQueryGraphicalApplicationState>
	{
        public CriticalStormAnalysisSelectElementsAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("CriticalStormAnalysisSelectElementsAction", queryApplicationState)
		{

		}

        protected override GenericPair<int[], int[]> ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{		
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

			LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
			IGraphicalProject project = queryApplicationState.QueryCurrentProject<IGraphicalProject>();

			// These are element manager type IDs, not element IDs. Their order here sets the order
			// of node IDs in the result.
			HmIDCollection nodeIDsToSelect = new HmIDCollection();
			nodeIDsToSelect.Add((int)DomainElementType.CatchBasinElementManager);
			nodeIDsToSelect.Add((int)DomainElementType.ManholeElementManager);
			nodeIDsToSelect.Add((int)DomainElementType.OutfallElementManager);
			
			// Looked up once, outside the loop, and used as the field that the outfall filter
			// tests.
			IField nodeType = project.DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
            IHmIDToObjectDictionary nodeTypeData = (IHmIDToObjectDictionary)nodeType.GetValues();
			HmIDCollection nodeIDsToSelectFromElementManager = new HmIDCollection();

			for (int i = 0; i < nodeIDsToSelect.Count; i++)
			{
				// Looks up the element manager for the current type ID.
				IDomainElementManager idem = project.DomainDataSet.DomainElementManager(nodeIDsToSelect[i]);

				// Only outfalls are filtered; the other two managers contribute every element.
				if (nodeIDsToSelect[i] == (int)DomainElementType.OutfallElementManager)
				{
					FilterContextCollection filterCol = new FilterContextCollection();
					// An outfall whose boundary condition is the free outfall type is left out; an
					// outfall with any other boundary condition type is kept.
					filterCol.Add(nodeType, ComparisonOperator.NotEqualTo, (int)BoundaryConditionTypeEnum.FreeOutfallType);
					// The IDs are wrapped in a new collection and added inside the using block, so
					// they are taken before the delayed collection is disposed.
					using (IHmIDDelayedCollection dIDs = idem.SelectElementIDs(new SortContextCollection(), filterCol))
					{
						// A null selection adds nothing, and the loop goes on to the next manager.
						if (dIDs != null)
							nodeIDsToSelectFromElementManager.AddRange(new HmIDCollection((HmIDCollection)dIDs));
					}
				}
				else
				{
					nodeIDsToSelectFromElementManager.AddRange(idem.ElementIDs());
				}
			}

			// For example, 2 catch basins, 3 manholes and 1 outfall with a non-free boundary
			// condition give 6 IDs, in that order.
			int[] nodeIDs = nodeIDsToSelectFromElementManager.ToArray();

			IDomainElementManager conduitMgr = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

			// All conduits are included, with no filtering.
			int[] conduitIDs = conduitMgr.ElementIDs().ToArray();

			return new GenericPair<int[], int[]>(nodeIDs, conduitIDs);
		}
	}
}
