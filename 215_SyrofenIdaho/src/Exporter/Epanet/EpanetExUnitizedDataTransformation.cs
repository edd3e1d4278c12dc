/*
 * Converts a numeric field value from the field's working unit into the unit the EPANET file uses.
 * The constructor fixes both units once, and subclasses reassign them after it has run.
 */
using System;
using System.Collections;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetExUnitizedDataTransformation : DataTransformationBase
	{
		#region Private/Protected Fields
		protected Unit m_toUnit;
		protected Unit m_fromUnit;
		#endregion

		public EpanetExUnitizedDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			IUnitizedField unitizedFld = field as IUnitizedField;
			// The source unit comes from the working unit at construction, so later changes to the
			// field's working unit do not change it.
			m_fromUnit = UnitConversionManager.Current.UnitAt(unitizedFld.WorkingUnitIndex);

			// Named units in the attributes take precedence. The SI or US name is picked by the
			// target's unit system and resolved by reflection to a public static property of Unit;
			// otherwise the target unit for the same dimension is used.
			if(fieldAttributes != null && (fieldAttributes.Contains("sourcesiunit") || fieldAttributes.Contains("sourceusunit")))
			{
				string unitFieldName;

				if(((m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget).AreUnitsSI)
				{
					unitFieldName = (string)fieldAttributes["sourcesiunit"];
				}
				else
				{
					unitFieldName = (string)fieldAttributes["sourceusunit"];
				}

                PropertyInfo unitInfo = typeof(Unit).GetProperty(unitFieldName, BindingFlags.Public | BindingFlags.Static);
				m_toUnit = (Unit)unitInfo.GetValue(null, null);
			}
			else
			{
				m_toUnit = ((m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget).GetTargetUnit(m_fromUnit.Dimension);
			}
		}

		/// <summary>
		/// The value, read in the field's working unit, in the unit the file is written in.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			if(sourceValue == null || sourceValue == DBNull.Value)
			{
				return null;
			}
			// Invariant culture makes text such as "1.5" parse the same on every machine; with
			// feet as working unit and metres as target, 10 becomes 3.048.
			return m_toUnit.ConvertFrom(Convert.ToDouble(sourceValue, System.Globalization.CultureInfo.InvariantCulture), m_fromUnit);
		}

	}
}
