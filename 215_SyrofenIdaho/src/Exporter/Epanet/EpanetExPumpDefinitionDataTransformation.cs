/*
 * Turns the pump definition ID a pump refers to into the pump's PUMPS parameters: either a POWER
 * keyword with the definition's power, or a HEAD keyword with a curve label. The constructor
 * fetches the definition's fields and sets their working units to the target's flow, length and
 * power units, with efficiencies in percent, so every number read is already in file units. The
 * first time a curve label is met, its points are added as Curves rows through the data target.
 * m_exportedCurveLabels keeps the labels this instance has already written, so a definition shared
 * by several pumps writes its curve once.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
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
			m_dataTarget = (EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;;

			// Computed once and given to every flow field below; headUnitIndex likewise goes to
			// every head field. The pump curve's point fields take these units at transform time.
			UnitConversionManager.UnitIndex flowUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Flow));

			UnitConversionManager.UnitIndex headUnitIndex =
        UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Length));


			//Things from the headCurveColl
			m_pumpDefTypeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpDefinitionType", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);


			m_pumpEfficTypeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpEfficiencyType", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);

			// Power is read in the target's power unit for the POWER value.
			m_pumpPowerFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ConstantPowerType_PumpPower", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
				//NOTE - BAD, don't like idea of cross over like this in export, %EX% will not be
				//using SI2005 units for output.
			((IUnitizedField)m_pumpPowerFld).WorkingUnitIndex =
				UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Dimension.Power));

			// Efficiencies here and at the best efficiency point are read as percent.
			m_pumpConstEfficFld =
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ConstantEfficiencyType_PumpEfficiency", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_pumpConstEfficFld).WorkingUnitIndex =
        UnitConversionManager.Current.UnitIndexFor(Unit.PercentPercent);

			//Things from the simpleCurveColl

			m_designDischargeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DesignDischarge", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_designDischargeFld).WorkingUnitIndex = flowUnitIndex;

			m_efficBEPFlowFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"BestEfficiencyPointType_BEPFlow", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_efficBEPFlowFld).WorkingUnitIndex = flowUnitIndex;

			m_designHeadFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DesignHead", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_designHeadFld).WorkingUnitIndex = headUnitIndex;

			m_efficBEPFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"BestEfficiencyPointType_BEPEfficiency", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_efficBEPFld).WorkingUnitIndex =UnitConversionManager.Current.UnitIndexFor(Unit.PercentPercent);


			m_maxOperatingDischargeFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"MaxOperatingDischarge", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_maxOperatingDischargeFld).WorkingUnitIndex = flowUnitIndex;

			m_maxOperatingHeadFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"MaxOperatingHead", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_maxOperatingHeadFld).WorkingUnitIndex = headUnitIndex;

			// Shutoff head supplies the zero-flow point of the three-point curve.
			m_shutoffHead = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"ShutoffHead", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
			((IUnitizedField)m_shutoffHead).WorkingUnitIndex = headUnitIndex;


			//Things from the pointCurveColl
			m_pumpCurveFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"PumpCurve", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);


			m_pumpEfficCurveFld = 
				m_importer.DomainDataSet.FieldManager.SupportElementField(
				"DischargeEfficiencyCurve", 
				(int) SupportElementType.IdahoPumpDefinitionElementManager);
		}//End of the constructor.
		#endregion

		/// <summary>
		/// Curve labels already added as Curves rows, each mapped to its definition ID; only the
		/// keys are looked up.
		/// </summary>
		private IDictionary m_exportedCurveLabels = new Hashtable();

		/// <summary>
		/// The pump's PUMPS properties for its pump definition: POWER and the power for a constant
		/// power pump, else HEAD and the label of the head curve, which the definition's points
		/// make (written once to CURVES): the design point alone; shutoff, design and maximum
		/// operating points; or the definition's own curve.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// Null, DBNull or 0 mean the pump has no definition, and nothing is written.
			// Short-circuit evaluation means the int cast runs only after the null checks.
			if(sourceValue == null || sourceValue == System.DBNull.Value || (int)sourceValue == 0)
				return null;
			int definitionID = (int)sourceValue;
			// Type 0 writes POWER, type 1 writes the design point alone, and type 5 writes the
			// definition's own curve. Any other value writes three points. For example, type 0
			// with power 75 returns {"POWER", "75"}.
			int type = System.Convert.ToInt32(m_pumpDefTypeFld.GetValue(definitionID));
			if(type == 0)
				return new string[] { "POWER", Format(((IUnitizedField)m_pumpPowerFld).GetDoubleValue(definitionID)) };

			// The curve is named after the definition, so all pumps on one definition share one
			// curve label.
			string curveLabel = m_dataSource.GetElementLabel(definitionID);
			if(!m_exportedCurveLabels.Contains(curveLabel))
			{
				m_exportedCurveLabels[curveLabel] = definitionID;
				// Read for every curve type, though type 5 uses neither value.
				double designFlow = ((IUnitizedField)m_designDischargeFld).GetDoubleValue(definitionID);
				double designHead = ((IUnitizedField)m_designHeadFld).GetDoubleValue(definitionID);
				if(type == 1)
				{
					AddCurvePoint(definitionID, curveLabel, designFlow, designHead);
				}
				else if(type == 5)
				{
					ICollectionFieldListManager points = (ICollectionFieldListManager)m_pumpCurveFld.GetValue(definitionID);
					IUnitizedField flows = (IUnitizedField)points.Field("PumpCurve_Discharge");
					IUnitizedField heads = (IUnitizedField)points.Field("PumpCurve_Head");
					// The collection's own fields are switched to the design fields' units, so
					// point flows and heads match the other curve types.
					flows.WorkingUnitIndex = ((IUnitizedField)m_designDischargeFld).WorkingUnitIndex;
					heads.WorkingUnitIndex = ((IUnitizedField)m_designHeadFld).WorkingUnitIndex;
					for(int point = 0; point < points.Count; point++)
						AddCurvePoint(definitionID, curveLabel, System.Convert.ToDouble(flows.GetValue(point)), System.Convert.ToDouble(heads.GetValue(point)));
				}
				else
				{
					// Adds three rows in this order: shutoff head at zero flow, the design point,
					// then the maximum operating point. For shutoff 60, design (100, 45) and
					// maximum (150, 30), the curve is (0, 60), (100, 45), (150, 30).
					AddCurvePoint(definitionID, curveLabel, 0, ((IUnitizedField)m_shutoffHead).GetDoubleValue(definitionID));
					AddCurvePoint(definitionID, curveLabel, designFlow, designHead);
					AddCurvePoint(definitionID, curveLabel, ((IUnitizedField)m_maxOperatingDischargeFld).GetDoubleValue(definitionID),
						((IUnitizedField)m_maxOperatingHeadFld).GetDoubleValue(definitionID));
				}
			}
			// Returned on every call, including when the curve was written earlier, so each pump
			// names its curve.
			return new string[] { "HEAD", curveLabel };
		}

		/// <summary>
		/// Adds one Curves row for the definition and fills CurveID, X (flow), Y (head) and
		/// CurveType PUMP. One dictionary serves the whole method: Add is called with only
		/// sourcesection set, and each later set call names its column by rewriting sourcefield.
		/// </summary>
		private void AddCurvePoint(int definitionID, string curveLabel, double flow, double head)
		{
			IDictionary curveAttributes = new Hashtable();
			curveAttributes["sourcesection"] = "Curves";
			m_dataTarget.Add(null, curveAttributes, definitionID);
			curveAttributes["sourcefield"] = "CurveID";
			m_dataTarget.SetSupportElementFieldValue(definitionID, curveLabel, curveAttributes);
			curveAttributes["sourcefield"] = "X";
			m_dataTarget.SetSupportElementFieldValue(definitionID, flow, curveAttributes);
			curveAttributes["sourcefield"] = "Y";
			m_dataTarget.SetSupportElementFieldValue(definitionID, head, curveAttributes);
			curveAttributes["sourcefield"] = "CurveType";
			m_dataTarget.SetSupportElementFieldValue(definitionID, "PUMP", curveAttributes);
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator whatever the machine's locale, so
		/// 1.5 is never written as "1,5".
		/// </summary>
		private static string Format(double value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}//End class
}//End namespace
