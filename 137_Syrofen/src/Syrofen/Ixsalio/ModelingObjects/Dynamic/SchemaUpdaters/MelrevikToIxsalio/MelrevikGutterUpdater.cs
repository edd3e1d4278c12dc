/*
 * Renames the gutter link element type to GutterLink during pre-update; post-update has nothing to
 * do.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikGutterUpdater : SchemaUpdaterBase
	{
		public MelrevikGutterUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			// The cast to IElementTypeUpdatable on the next line throws InvalidCastException if
			// the returned element type does not implement it.
			IDomainElementType gutterType = DataSetType.DomainElementType((int)DomainElementType.GutterLinkElementManager);
			((IElementTypeUpdatable)gutterType).SetName("GutterLink");
		}

	}
}
