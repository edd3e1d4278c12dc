/*
 * Adds three support element types at pre-update and gives each a fixed id after creation;
 * post-update does nothing.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikMissingSupportElementUpdater : SchemaUpdaterBase
	{
		public MelrevikMissingSupportElementUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
		    AddNewSupportElementType("ControlSet", 6 );
		    AddNewSupportElementType("ExtremeFlowSetup", 14 );
		    AddNewSupportElementType("PatternSetup", 15 );

		}

	    /// <summary>
	    /// Creates the type under the given label, then overwrites its id with gemsID through
	    /// IElementTypeUpdatable. The cast through object compiles for any interface pair and can
	    /// fail only at run time.
	    /// </summary>
	    private void AddNewSupportElementType(string label, int gemsID)
	    {
	        ISupportElementType newElementType = DataSetType.AddSupportElementType(label);
	        ((IElementTypeUpdatable)(object)newElementType).SetId(gemsID);
	    }
	}
}
