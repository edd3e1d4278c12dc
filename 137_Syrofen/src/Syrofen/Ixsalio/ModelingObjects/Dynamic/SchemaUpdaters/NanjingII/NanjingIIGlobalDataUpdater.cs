using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	//
	//	Prior to Nanjing II (PO 2.0) the RoundToNearest global had a value of 0.125.  Now it has a minimum value of 0. There have been
	//	similar update for previous versions of defaults for roundtonearest in HmiMyGlobals cpp.  SetRoundToNearest sets 0.125 and hmFLOAT_ROUNDTONEAREST is 0.125
	//
	public class NanjingIIGlobalDataUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Runs for files at or below schema 2.5.0.92.
		/// </summary>
		public NanjingIIGlobalDataUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
			: base( new SchemaVersion( 2, 5, 0, 92 ), dataSetType, progressIndicator )
		{
		}

		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
		}

		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
			IEditField roundToNearestField = ( IEditField )dataSet.FieldManager.DomainDataSetField( "HmRoundToNearest" );
			// Overwrites whatever value is stored with 0.0, including values users set, not only
			// the old 0.125 default.
			roundToNearestField.SetValue( dataSet.Id, 0.0 );
		}
	}
}
