/*
 * Maps manholes onto the manhole element type through the gravity surface structure base, passing
 * the alternators and the pre-Nanjing dataset along. It adds the Physical_IsBolted field to the
 * physical alternator after the base alternators are initialized.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class ManholeMap : GravitySurfaceStructureMap
	{
		public ManholeMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
			: base((int)DomainElementType.ManholeElementManager, (int)DomainElementType.ManholeElementManager, dataSetType, alternators, progressIndicator, preNanjingDataSet)
		{
		}

		protected override void InitializeAlternators()
		{
			base.InitializeAlternators();
			PhysAlter.AddFieldMap("Physical_IsBolted");
		}
	}
}
