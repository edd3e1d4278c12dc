using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.StormSewer.EditorModel
{
	public partial class LoadBuilderSewerCompleteEditorModel
	{
		/// <summary>
		/// Joins each property connection of a property connection run to the element found nearest
		/// to it, through its topology reference (the link or node that the closest-link query
		/// compares it with).
		/// </summary>
		private Boolean ExportPropertyConnection(LoadBuildResult aresults)
		{
			NearestLinkWithNearestElementResults results = (NearestLinkWithNearestElementResults)aresults;
			foreach (int typeID in Context.PropertyConnectionNodeDomainElementTypeIDs)
			{
				IEditField fieldReference = (IEditField)Context.ActiveDomainDataSet.DomainElementManager(typeID).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
				foreach (NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult result in results.PropertyConnectionProcessedResults)
				{
					if (Context.ActiveDomainDataSet.DomainElementTypeID(result.PropertyConnectionID) == typeID)
						fieldReference.SetValue(result.PropertyConnectionID, result.NearestElementID);
				}
			}
			return true;
		}
	}
}
