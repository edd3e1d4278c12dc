/*
 * Imports EPANET's relative viscosity by parsing the text and scaling it by water's kinematic
 * viscosity in the file's unit system. The product then goes to the unitized base for conversion.
 * Text that does not parse raises a user warning and yields NaN without reaching the base.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Transforms the viscosity of the EPANET file from relative to absolute
	/// </summary>
	public class EpanetRelativeAbsoluteViscosityDataTransformation : EpanetUnitizedDataTransformation
	{
		/// <summary>
		/// Water's kinematic viscosity in square feet per second, used when the file is not in SI
		/// units.
		/// </summary>
		private static double m_KViscosityOfWaterInSquareFeetPerSecond  = 1.08374E-5;
		private static double m_KViscosityOfWaterInSquareMetersPerSecond  = 1.006827405696E-6;

		public EpanetRelativeAbsoluteViscosityDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
            string strValue = (string)sourceValue;
            double doubleValue;

            // Invariant culture with NumberStyles.Any, so "1.5" and "1e0" parse whatever the
            // machine's locale; a null string also fails here.
            if (!Double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
            {
                string sourceSection = (string)m_fieldAttributes["sourcesection"];
                string sourceField = (string)m_fieldAttributes["sourcefield"];
                string[] args = new string[] { sourceSection == null ? string.Empty : sourceSection, sourceField == null ? string.Empty : sourceField, strValue };
                m_importer.AddWarningUserNotification(context.ElementID, "hwde.error.ErrorParsingDouble", args, "epanetImporter.info.SourceKey");
                return Double.NaN;
            }

			// Example: a relative viscosity of 2 in an SI file becomes about 2.0137E-6 square
			// meters per second.
			if (((EpanetImporterDataSource)m_importer.ImporterDataSource).UnitsAreSI())
				sourceValue = m_KViscosityOfWaterInSquareMetersPerSecond * doubleValue;
			else
				sourceValue = m_KViscosityOfWaterInSquareFeetPerSecond * doubleValue;

			return base.TransformValueImpl(context, sourceValue);
		}
	}
}
