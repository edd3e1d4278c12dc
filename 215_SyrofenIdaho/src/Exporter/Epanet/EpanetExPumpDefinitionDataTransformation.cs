#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Utilities;
using Syrofen.Support.Diagnostics;
using Syrofen.Support.Diagnostics.Logging;
using Syrofen.Framework.Logging;
using Syrofen.Support.Units;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Collects every pump definition field in the export units: flow and head in the target units,
	/// power in the target power unit, and efficiencies in percent.
	/// </summary>
	public sealed class EpanetExPumpDefinitionDataTransformation : DataTransformationBase
	{
		private IField m_pumpDefTypeFld;
		private IField m_pumpPowerFld;
		private IField m_pumpEfficTypeFld;

		private IField m_designDischargeFld;
		private IField m_designHeadFld;
		private IField m_pumpConstEfficFld;
		private IField m_maxOperatingDischargeFld;
		private IField m_maxOperatingHeadFld;
		private IField m_shutoffHead;
		private IField m_pumpCurveFld;
		private IField m_pumpEfficCurveFld;
		private IField m_efficBEPFlowFld;
		private IField m_efficBEPFld;

		EpanetExporterDataTarget m_dataTarget;
		EpanetExporterDataSource m_dataSource;
		#region Constructors
		public EpanetExPumpDefinitionDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{
			m_dataSource = (EpanetExporterDataSource)m_importer.ImporterDataSource;
			m_dataTarget = (EpanetExporterDataTarget)((Exporter)m_importer).ExporterDataTarget;;

			// One flow unit and one head unit are shared by all the discharge and head fields
			// below.
			UnitConversionManager.UnitIndex flowUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Flow));

			UnitConversionManager.UnitIndex headUnitIndex =
        UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Length));


			//Things from the headCurveColl
			m_pumpDefTypeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpDefinitionType", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);


			m_pumpEfficTypeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpEfficiencyType", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);

			m_pumpPowerFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ConstantPowerType_PumpPower", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
				//NOTE - BAD, don't like idea of cross over like this in export, %EX% will not be
				//using SI2005 units for output.
			((IUnitizedField)m_pumpPowerFld).WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Power));

			m_pumpConstEfficFld =
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ConstantEfficiencyType_PumpEfficiency", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_pumpConstEfficFld).WorkingUnitIndex =
        UnitConversionManager.Current.UnitIndexFor(Unit.Percent);

			//Things from the simpleCurveColl

			m_designDischargeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DesignDischarge", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_designDischargeFld).WorkingUnitIndex = flowUnitIndex;

			m_efficBEPFlowFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"BestEfficiencyPointType_BEPFlow", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_efficBEPFlowFld).WorkingUnitIndex = flowUnitIndex;

			m_designHeadFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DesignHead", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_designHeadFld).WorkingUnitIndex = headUnitIndex;

			m_efficBEPFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"BestEfficiencyPointType_BEPEfficiency", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_efficBEPFld).WorkingUnitIndex =UnitConversionManager.Current.UnitIndexFor(Unit.Percent);


			m_maxOperatingDischargeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"MaxOperatingDischarge", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_maxOperatingDischargeFld).WorkingUnitIndex = flowUnitIndex;

			m_maxOperatingHeadFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"MaxOperatingHead", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_maxOperatingHeadFld).WorkingUnitIndex = headUnitIndex;

			m_shutoffHead = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ShutoffHead", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
			((IUnitizedField)m_shutoffHead).WorkingUnitIndex = headUnitIndex;


			//Things from the pointCurveColl
			m_pumpCurveFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpCurve", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);


			m_pumpEfficCurveFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DischargeEfficiencyCurve", 
				(int) ExportedBaseWaterElementClass.UndirectedPump);
		}//End of the constructor.
		#endregion
	}//End class
}//End namespace
