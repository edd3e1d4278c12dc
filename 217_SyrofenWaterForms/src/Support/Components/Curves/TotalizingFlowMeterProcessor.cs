/*
 * Sorts a set of element ids by domain element type and fetches, for each type that has a flow
 * result field, every element's flow over time in CFS. ProcessIds first reads the scenario's
 * result time steps with the active sub-engine's translation flags switched off, and restores them
 * afterwards. It then groups the ids and fills one processed-element container per type. Where an
 * element's flow array is shorter or longer than the time axis and the connection translates time
 * steps, the flows are spread onto the full axis with NaN at untranslated steps. Progress is
 * reported as two tasks, one per pass.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	/// <summary>
	/// Contains an iterator and a routine that processes an ID collection. Classifies each ID by domain element type, then
	/// retrieves the flows over time of applicable fields for each element type.
	/// </summary>
	public class TotalizingFlowMeterProcessor
	{
		#region Local Variables

		private IDomainDataSet		m_domainDataSet;
		private HmIDCollection		m_elementIds;
		private IProgressIndicator	m_progressIndicator;
		private int					m_scenarioId;
        /// <summary>
        /// The full time axis in seconds. It is null until ProcessIds runs on a scenario with
        /// results.
        /// </summary>
        private double[]            m_doubleTimeInSeconds;
		#endregion

		public TotalizingFlowMeterProcessor( IDomainDataSet domainDataSet, HmIDCollection elementIds, IProgressIndicator progressIndicator, int scenarioId)
		{
			m_domainDataSet = domainDataSet;
			m_elementIds = elementIds;
			m_progressIndicator = progressIndicator;
			m_scenarioId = scenarioId;
		}

		#region Main Working Method
		/// <summary>
		/// Iterates through all ids in the element id collection, classifying each element by type. Then looks for and sets a flow field.
		/// Only demand nodes, loadable nodes, pipes, pumps and valves have flow fields. Other types get an entry without flows.
		/// </summary>
		/// <returns>A dictionary containing a container object for each domain element type.
		/// The container is defined locally here and retrieved based on element type id.</returns>
		public IHmIDToObjectDictionary ProcessIds()
		{
			// Cancelling is turned off for the whole run.
			ProgressIndicator.CanCancel = false;

			IScenario scenario = DomainDataSet.ScenarioManager.Element( ScenarioId) as IScenario;
			INumericalEngine numericalEngine = DomainDataSet.NumericalEngine( scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));

            // Cleared first so a run on a scenario without results leaves TimeInSeconds null
            // instead of holding an earlier run's axis.
            m_doubleTimeInSeconds = null;

			// Without results no tasks are added and an empty dictionary is returned.
			if ( numericalEngine.ResultDataConnection.HasResults( ScenarioId) )
			{
				ProgressIndicator.AddTask( TextManager.Current["TFMProcessingElementIds"]);
				ProgressIndicator.AddTask( TextManager.Current["TFMProcessingElementTypes"]);

				bool bUseHydrologicTimeSteps = false;
				bool bUseReportingHydraulicTimeSteps = false;
				INumericalEngine activeNumericalEngine = null;
				if( numericalEngine is ICompositeNumericalEngine)
				{
					activeNumericalEngine = ((ICompositeNumericalEngine)numericalEngine).GetActiveNumericalEngine( scenario.Id);
					if( activeNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
					{
						bUseHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
						bUseReportingHydraulicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;
						((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps = false;
						((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = false;
					}
				}

				// The finally block puts the saved flags back even if reading the time steps
				// throws.
				try
				{
					m_doubleTimeInSeconds = numericalEngine.ResultDataConnection.TimeStepsInSeconds( ScenarioId);
				}
				finally
				{
					if( activeNumericalEngine != null && activeNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
					{
						((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps = bUseHydrologicTimeSteps;
						((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = bUseReportingHydraulicTimeSteps;
					}
				}

				// Both tables are keyed by domain element type id; the enum size only sets their
				// starting capacity.
				IHmIDToObjectDictionary returnValues = new HmIDToObjectHashtable( Enum.GetValues( typeof(IdahoDomainElementTypes)).Length);
				IHmIDToObjectDictionary idList = new HmIDToObjectHashtable( Enum.GetValues( typeof(IdahoDomainElementTypes)).Length);

				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask( ElementIds.Count);
				for( int iIndex = 0; iIndex < ElementIds.Count; iIndex++)
				{
					int iDomainElementTypeId = DomainDataSet.DomainElementTypeID( ElementIds[ iIndex]);
					if( idList[ iDomainElementTypeId] == null)
					{
						idList[ iDomainElementTypeId] = new HmIDCollection();
					}
					// A container is made for every type found, so types without a flow field
					// still appear in the result with empty lists.
					if( returnValues[ iDomainElementTypeId] == null)
					{
						returnValues[ iDomainElementTypeId] = new TotalizingFlowMeterProcessedElement( iDomainElementTypeId);
					}
					((HmIDCollection) idList[ iDomainElementTypeId]).Add( ElementIds[ iIndex]);
					ProgressIndicator.IncrementStep();
				}
				ProgressIndicator.EndTask();

				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask( idList.Count);
				IHmIDToObjectDictionaryEnumerator dictEnum = idList.GetEnumerator();
				while(dictEnum.MoveNext() )
				{
					int iKey = dictEnum.Int32Key;
					IField field = null;
					// Nodes map to demand or load results, valves and channels or pipes to
					// discharge, and pumps to absolute flow. The listed reservoir, tank, surge,
					// source and unknown types, and any type not listed, leave field null.
					switch( (DomainElementType) iKey)
					{
						case DomainElementType.JunctionNode:
						case DomainElementType.DemandCenter:
						case DomainElementType.PressureReducingZone:
						case DomainElementType.PressureReducingZoneIE:
							field = DomainDataSet.FieldManager.ResultField( "IdahoDemandNodeResults_NodeDemand", numericalEngine.NumericalEngineTypeName, "IdahoDemandNodeResults" );
							break;
						case DomainElementType.LoadableNode:
							field = DomainDataSet.FieldManager.ResultField( "PressureSystemLoadableNodeResults_CalculatedLoad", numericalEngine.NumericalEngineTypeName, "PressureSystemLoadableNodeResults" );
							break;
						case DomainElementType.PRVElementManager:
						case DomainElementType.PSVElementManager:
						case DomainElementType.PBVElementManager:
						case DomainElementType.FCVElementManager:
						case DomainElementType.TCVElementManager:
						case DomainElementType.GPVElementManager:
							field = ValveDischargeField;
							break;
						case DomainElementType.PumpElementManager:
						case DomainElementType.VSP:
							field = PumpAbsoluteFlowField;
							break;
						case DomainElementType.IdahoPipeElementManager:
						case DomainElementType.ChannelElementManager:
							field = PipeDischargeField;
							break;
						case DomainElementType.IdahoReservoirElementManager:
							break;
						case DomainElementType.IdahoTankElementManager:
							break;
						case DomainElementType.ThresholdSurge:
							break;
						case DomainElementType.OneWayFlowControlValve:
							break;
						case DomainElementType.SourceTank:
							break;
						case DomainElementType.SourceJunction:
							break;
						case DomainElementType.UnknownValid:
							break;
					}
					if( field != null)
					{
						((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

						HmIDCollection processingIds = (HmIDCollection) dictEnum.Value;
						for( int iTemp = 0; iTemp < processingIds.Count; iTemp++)
						{
							// Values come back in CFS because the field's working unit was set
							// just above.
							double[] results = (double[])((IResultTimeVariantField)field).GetValuesOverTime( processingIds[ iTemp], ScenarioId);
							// A length that differs from the time axis marks values stored on
							// fewer steps. They are padded out to the full axis when the
							// connection translates time steps; otherwise they are kept as they
							// are.
							if( results.Length != TimeInSeconds.Length && Math.Abs( results.Length - TimeInSeconds.Length) > 0)
							{
								// must be hydrologic timesteps, reconstruct flows to include NaN flows for non-pressured hydraulic timesteps
								results = ProcessFlowValues( results, TimeInSeconds, processingIds[ iTemp], activeNumericalEngine != null ? activeNumericalEngine.ResultDataConnection : numericalEngine.ResultDataConnection);
							}
							((TotalizingFlowMeterProcessedElement) returnValues[ iKey]).FlowsInCFS.Add( results);
						}
						((TotalizingFlowMeterProcessedElement) returnValues[ iKey]).ElementIDs = processingIds;
					}
					ProgressIndicator.IncrementStep();
				}
				ProgressIndicator.EndTask();
				return returnValues;
			}
			else
			{
				return new HmIDToObjectHashtable( 0);
			}
		}
		#endregion

        public double[] TimeInSeconds
        {
            get { return m_doubleTimeInSeconds; }
        }

		/// <summary>
		/// These result-field properties are virtual and are looked up from the field manager on
		/// every access, using the scenario's active engine type name.
		/// </summary>
		protected virtual IField ValveDischargeField
		{
			get
			{
				return DomainDataSet.FieldManager.ResultField( "IdahoValveResults_ValveDischarge", NumericalEngineTypeName, "IdahoValveResults");
			}
		}
		protected virtual IField PipeDischargeField
		{
			get
			{
				return DomainDataSet.FieldManager.ResultField( "IdahoPipeResults_PipeDischarge",NumericalEngineTypeName, "IdahoPipeResults"); 
			}
		}
		protected virtual IField PumpAbsoluteFlowField
		{
			get
			{
				return DomainDataSet.FieldManager.ResultField( "IdahoPumpResults_PumpAbsoluteFlow", NumericalEngineTypeName, "IdahoPumpResults");
			}
		}

		protected virtual string NumericalEngineTypeName
		{
			get
			{
				IScenario scenario = DomainDataSet.ScenarioManager.Element( ScenarioId) as IScenario;
				INumericalEngine numericalEngine = DomainDataSet.NumericalEngine( scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
				return numericalEngine.NumericalEngineTypeName;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		/// <summary>
		/// Translating connections get an array of the full time length. Each index that has no
		/// translated step (-1) becomes NaN, and the others take the stored flows in order. With
		/// translated indices [0, -1, -1, 1, 2] and flows [a, b, c] the result is [a, NaN, NaN, b,
		/// c]. flowsInCFS must hold at least as many values as there are non -1 indices.
		/// </summary>
		private double[] ProcessFlowValues( double[] flowsInCFS, double[] timeInSeconds, int elementID, IResultDataConnection resultDataConnection)
		{
			double[] results;
			// translating result connections must be processed to include NaN flows in the array for non-pressured hydraulic timesteps
			if( resultDataConnection is ITranslatingTimeStepsResultDataConnection)
			{
				results = new double[ timeInSeconds.Length];
				ITranslatingTimeStepsResultDataConnection trdc = (ITranslatingTimeStepsResultDataConnection) resultDataConnection;
				bool bUseHydrologicTimeSteps = trdc.UseHydrologicTimeSteps;
				bool bUseReportingHydraulicTimeSteps = trdc.UseReportingHydraulicTimeSteps;
				// The index translation is queried with both flags off; the finally block restores
				// them even if a lookup throws.
				trdc.UseHydrologicTimeSteps = false;
				trdc.UseReportingHydraulicTimeSteps = false;
				try
				{
					int iHydCounter = 0;
					for( int iIndex = 0; iIndex < timeInSeconds.Length; iIndex++)
					{
						int iTranslatedIndex = trdc.GetTranslatedTimeStepIndex( ScenarioId, elementID, iIndex, false);
						if( iTranslatedIndex == -1)
						{
							results[ iIndex] = Double.NaN;
						}
						else
						{
							results[ iIndex] = flowsInCFS[ iHydCounter];
							iHydCounter++;
						}
					}
				}
				finally
				{
					trdc.UseHydrologicTimeSteps = bUseHydrologicTimeSteps;
					trdc.UseReportingHydraulicTimeSteps = bUseReportingHydraulicTimeSteps;
				}
			}
			else
			{
				// Other connections return the input unchanged, so its length can still differ
				// from the time axis.
				return flowsInCFS;
			}
			return results;
		}

		#region Properties

		private HmIDCollection ElementIds
		{
			get { return m_elementIds; }
		}
		private IProgressIndicator ProgressIndicator
		{
			get{ return m_progressIndicator; }
		}

		private int ScenarioId
		{
			get{ return m_scenarioId; }
		}
		#endregion
	}
}
