/*
 * Holds TELREMEX drainage settings as plain properties and derives IsMetric from the stored unit
 * code. InitializePreferencesToWrite reads the storm event selected in the RainfallRunoff
 * alternative of the active scenario, finds that event in the storm event collection and stores
 * its label as RationalItem and its return event as Frequency. LibraryFileName falls back to a
 * fixed default name whenever no name has been set.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Zalveria.MicroStation.Telremex
{
	/// <summary>
	/// Holds TELREMEX drainage settings and the active storm event read from the model.
	/// </summary>
	public partial class DrainagePreferences 
	{
		#region private members

		private bool m_initialized = false;
		private string m_version = null;
		private string m_rationalItem = null;
		private string m_workingDirectory = null;
		private string m_libraryFileName = null;
		private int m_indexFrequency;
		private int m_velocityMethod = 0;
		private double m_minTc = 0;
		/// <summary>
		/// Unit code read by IsMetric; 0 means not metric.
		/// </summary>
		private int m_units = 0;
		private double m_frequency = 0;

		#endregion

		#region public interface

		public DrainagePreferences()
		{
		}

		public void InitializePreferencesToWrite(IDomainDataSet domainDataSet)
		{
			InitilizaRainfallRunOffToWrite( domainDataSet );
		}

		#endregion

		#region properties

		public string Version
		{
			get
			{
				return m_version;
			}
			set
			{
				m_version = value;
			}
		}

		public string RationalItem
		{
			get
			{
				return m_rationalItem;
			}
			set
			{
				m_rationalItem = value;
			}
		}

		public string WorkingDirectory
		{
			get
			{
				return m_workingDirectory;
			}
			set
			{
				m_workingDirectory = value;
			}
		}

		public string LibraryFileName
		{
			get
			{
				// A null value, including one assigned through the setter, makes the next get
				// return the default name and store it.
				if (m_libraryFileName == null )
					m_libraryFileName = "Drainage Project 1.0 TELREMEX 1997";
				return m_libraryFileName;
			}
			set
			{
				m_libraryFileName = value;
			}
		}

		public int GlobalStormIndexFrequency
		{
			get
			{
				return m_indexFrequency;
			}
			set
			{
				m_indexFrequency = value;
			}
		}

		public int VelocityMethod
		{
			get
			{
				return m_velocityMethod;
			}
			set
			{
				m_velocityMethod = value;
			}
		}

		public double MinimumTc
		{
			get
			{
				return m_minTc;
			}
			set
			{
				m_minTc = value;
			}
		}

		public bool IsMetric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Any nonzero code counts as metric, so 1 and 2 both give true.
				return (m_units != 0);
			}
		}

		public double Frequency
		{
			get
			{
				return m_frequency;
			}
			set
			{
				m_frequency = value;
			}
		}

		#endregion

		#region private helpers

		private void InitilizaRainfallRunOffToWrite( IDomainDataSet domainDataSet )
		{
			IDomainDataSet currentModel = domainDataSet;

			//Get designative storm
			IScenario activeScenario = currentModel.ScenarioManager.Element( currentModel.ScenarioManager.ActiveScenarioID ) as IScenario;
			// The system record field of the RainfallRunoff alternatives holds the id of the storm
			// event chosen for each alternative.
			IAlternativeManager paramAlternatives = currentModel.AlternativeManager("RainfallRunoff");
			IField fldSystemStormEventID = paramAlternatives.SystemRecordField( "SystemStormEventID" );

			object obj;
			double dbIntensity;
			IField fldReturnEvent;
			// The value is read for the RainfallRunoff alternative of the active scenario and must
			// be a string, or the cast throws.
			string activeStormEventID = (string)fldSystemStormEventID.GetValue( activeScenario.AlternativeID("RainfallRunoff") );

			ISupportElementManager stormEventElements = currentModel.SupportElementManager((int)SupportElementType.StormEventGroup );
			// Loads the storm event collection as a cross-element list, first with empty sort and
			// filter contexts.
			ICrossElementFieldListManager stormEvents = stormEventElements.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
		
			IField fldStormEventID = stormEvents.Field("StormEventsCollection_StormIdentifier");
			FilterContextCollection filterContexts = new FilterContextCollection();
			// Filters rows to storm identifiers equal to the active event id, so after Reload row
			// 0 is the first matching event.
			filterContexts.Add(fldStormEventID, ComparisonOperator.EqualTo, activeStormEventID);

			stormEvents.Reload(new SortContextCollection(), filterContexts);

			IField fldSelectStormEventID = stormEvents.Field("ElementID");
			IField fldStormEventName = stormEventElements.ModelingElementField("Label");
			string stormEventLabel = string.Empty;
			// Defaults used when no row matches: an empty label and a frequency of 1.
			dbIntensity = 1;		//default

			// Row 0 of the filtered list; DBNull here means no storm event matched the active id.
			obj = fldSelectStormEventID.GetValue(0);
			if(obj != System.DBNull.Value)
			{
				int availableElementID = (int)obj;
				// The row's element id is used as the key into the group's Label field.
				stormEventLabel = (string)fldStormEventName.GetValue(availableElementID);
				fldReturnEvent = stormEvents.Field("StormEventsCollection_ReturnEvent");
				IUnitizedField unitizedfld = fldReturnEvent as IUnitizedField;
				// Reading in unitless working units gives the return event as a raw number with no
				// unit conversion.
				unitizedfld.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
				dbIntensity = unitizedfld.GetDoubleValue(0);
			}

			// Both values are written even when no event matched, so RationalItem becomes empty
			// and Frequency becomes 1.
			m_rationalItem = stormEventLabel;
			m_frequency = dbIntensity;        
		}	
		#endregion

	}
}
