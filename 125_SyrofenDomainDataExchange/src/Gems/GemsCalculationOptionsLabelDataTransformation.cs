using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// GEMS Database has a string pointer instead of innate label for scenario elements.
    /// </summary>
	public class GemsCalculationOptionsLabelDataTransformation : DataTransformationBase
	{
		#region Constructors

        public GemsCalculationOptionsLabelDataTransformation(
			IField field,
			IDictionary fieldAttributes,
			DataExchangeBase importer )
			:
			base(field, fieldAttributes, importer)
		{

        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the label of the scenario that references these calculation options.
        /// </summary>
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // we need the Label of the scenario for which these Calculation Options are defined.
            GemsImporterDataSourceBase gemsSrc = ( GemsImporterDataSourceBase ) m_importer.ImporterDataSource;

            // The ID is put straight into the SQL text. It is an int, so only digits go in.
            string sql = $"SELECT Label FROM HMIModelingElement INNER JOIN HMIScenario ON HMIModelingElement.ElementID = HMIScenario.ScenarioID WHERE CalculationOptionsID = { context.OldElementID };";
            using (DaoRecordset rst = gemsSrc.GetFromQuery(sql, RecordsetType.OpenSnapshot))
            {
                // A calculation options record with no scenario exports an empty label.
                object obj = rst.EOF ? string.Empty : rst.GetFieldValue(0);
                return obj;
            }
        }
        #endregion
    }
}
