/*
 * Transforms calibration adjustment group collections through the inherited GEMS collection
 * transformation, adding nothing of its own.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsCalibrationAdjustmentGroupCollectionsDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsCollectionDataTransformation
	{
		public GemsCalibrationAdjustmentGroupCollectionsDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer){}
	}
}
