/*
 * Converts a SCADA signal's raw value into a target unit. It looks up the signal's data source ID,
 * reads the unit index that data source stores under the given field name, and lets
 * Unit.ConvertFrom convert from that unit into the requested one.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public sealed class UnitConverter
        {
        /// <summary>
        /// The private constructor blocks instances from outside; all members are static.
        /// </summary>
        private UnitConverter()
            {
            }

        public static Unit GetScadaSignalUnit(IDomainDataSet domainDataSet, int signalID, string scadaUnitFieldName)
            {
            // The unit is stored on the data source, so every signal of one data source shares it
            // for a given field name.
            int scadaDatasourceId = Convert.ToInt32(domainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal).SupportElementField("ScadaSignal_ScadaDatasourceID").GetValue(signalID));
            UnitConversionManager.UnitIndex scadaUnitIndex = (UnitConversionManager.UnitIndex)Convert.ToInt32(domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource).SupportElementField(scadaUnitFieldName).GetValue(scadaDatasourceId));
            return UnitConversionManager.Current.UnitAt(scadaUnitIndex);
            }

        public static double ConvertFromScadaUnitToTargetUnit(IDomainDataSet domainDataSet, int signalID, string scadaUnitFieldName, 
            double rawValue, UnitConversionManager.UnitIndex targetFieldUnitIndex)
            {
            Unit scadaUnit = GetScadaSignalUnit(domainDataSet, signalID, scadaUnitFieldName);
            Unit targetUnit = UnitConversionManager.Current.UnitAt(targetFieldUnitIndex);
            
            return targetUnit.ConvertFrom(rawValue, scadaUnit);
            }
        }
    }
