/*
 * Exposes one dimensionless unit hydrograph's curve and curve count, each read or written under
 * this element's Id through fields held by its manager.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class DimensionlessUnitHydrographElement : SupportElementBase
	{
		public DimensionlessUnitHydrographElement(int id,ISupportElementManager manager,ISupportElementManagerDataBroker supportElementDataBroker)
			:base(id,manager,supportElementDataBroker)
		{
		}
		
		public ICollectionFieldListManager DimensionlessUnitHydrographCurve
		{
			get 
			{
				return (ICollectionFieldListManager)DimensionlessUnitHydrographElementManager.DimensionlessUnitHydrographCurveField.GetValue(Id);
			}
			set
			{
				DimensionlessUnitHydrographElementManager.DimensionlessUnitHydrographCurveField.SetValue(Id, value);
			}
		}
		
		public int DimensionlessUnitHydrographCurveCount
		{
			get 
			{
				// The unboxing cast throws if the stored count is null or is not an int. The count
				// has no setter, so it can only be read here.
				return (int)DimensionlessUnitHydrographElementManager.DimensionlessUnitHydrographCurveCountField.GetValue(Id);
			}
		}

		/// <summary>
		/// This is a direct cast, so the element only works when it was created by a
		/// DimensionlessUnitHydrographElementManager, as its NewModelingElement does.
		/// </summary>
		private DimensionlessUnitHydrographElementManager DimensionlessUnitHydrographElementManager
		{
			get
			{
				return (DimensionlessUnitHydrographElementManager)Manager;
			}
		}
	}
}
