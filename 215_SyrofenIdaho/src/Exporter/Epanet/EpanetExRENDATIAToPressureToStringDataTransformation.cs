/*
 * Turns a head value into pressure text for the EPANET file. The constructor replaces both units
 * chosen by the base. Values are read from the field as a length, treated as that length of water,
 * and converted to the target's pressure unit, with the inherited string conversion doing the
 * rest. It also reads the liquid specific gravity of the active scenario's EpaNetEngine options
 * once, at construction.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
    /// <summary>
    /// Summary description for EpanetExRENDATIAToPressureToStringDataTransformation.
    /// </summary>
    public sealed class EpanetExRENDATIAToPressureToStringDataTransformation : EpanetExUnitizedToStringDataTransformation
    {
        private double m_liquidSpecificGravity;
        private Unit m_fromRendatiaUnit;

        public EpanetExRENDATIAToPressureToStringDataTransformation(IField field, IDictionary fieldAttributes, 
            DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
        {
            // SI targets pair metres with metres of water and others feet with feet of water, so a
            // read of 10 m is converted as 10 m of water.
            if (((m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget).AreUnitsSI)
            {
                m_fromRendatiaUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters);
                m_fromUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.MetersOfH2O);
            }
            else
            {
                m_fromRendatiaUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet);
                m_fromUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.FeetOfH2O);
            }

            IUnitizedField rendatiaSource = field as IUnitizedField;
            // The working unit is set on the passed field object, so its values are read in the
            // length unit picked above.
            rendatiaSource.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_fromRendatiaUnit);

            m_toUnit = ((m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget).GetTargetUnit(Dimension.Pressure);

            IUnitizedField liquidSpecificGravityFld = (IUnitizedField)m_importer.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity");

            // Specific gravity is a ratio, so it is read without any unit.
            liquidSpecificGravityFld.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IScenario activeScenario = (IScenario)m_importer.DomainDataSet.ScenarioManager.Element(m_importer.DomainDataSet.ScenarioManager.ActiveScenarioID);

            m_liquidSpecificGravity = liquidSpecificGravityFld.GetDoubleValue(activeScenario.CalculationOptionsID("EpaNetEngine"));
        }
    }
}
