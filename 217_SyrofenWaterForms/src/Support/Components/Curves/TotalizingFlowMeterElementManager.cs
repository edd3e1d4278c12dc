/*
 * Keeps an ordered list of totalizing flow meter elements and saves and loads them through an XML
 * storage stream. Each element is written as a child node of attributes, with its element ids
 * flattened into numbered attributes, and read back in the same order. New elements get a unique
 * numbered label and a stop time index. When the active scenario has results, that index is taken
 * from the last result time step, read while the active sub-engine's time-step translation flags
 * are switched off. Three grid fields (Label, StartTimeIndex, StopTimeIndex) are built on first
 * request and bound to the element properties by name.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterElementManager : SelectableObjectListManagerBase, IStorageElement
	{
		#region Private Variables
		/// <summary>
		/// Built on the first SupportedFields call and reused after that.
		/// </summary>
		private FieldCollection m_fields;
		/// <summary>
		/// Called on demand to reach the current domain data set, and passed to each new element;
		/// it may be null, in which case defaults skip the result lookup.
		/// </summary>
		private GetDomainDataSetDelegate m_delegateDomainDataSet;
		/// <summary>
		/// Value returned by Id; the constructor and ResetID set it to different fixed values.
		/// </summary>
		private int m_intID;
		#endregion

		public TotalizingFlowMeterElementManager( GetDomainDataSetDelegate domainDataSetDelegate)
		{
			m_delegateDomainDataSet = domainDataSetDelegate;
			m_intID = 100001;
		}

		public void ResetID()
		{
			m_intID = 48;
		}

		#region Overrides for FieldCollection

		/// <summary>
		/// Creates the field collection on the first call, so later calls return the same instance.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			if( m_fields == null)
			{
				InitializeFields();
			}
			return m_fields;
		}
		#endregion

		#region IStorageElement implementation
		/// <summary>
		///Write the totalizing flow meters to storage.
		/// </summary>
		/// <param name="astream">IStorageWriteStream  The write stream used to
		/// update the physical storage with the data.</param>
		public void Write( IStorageWriteStream astream)
		{
			// The cast throws InvalidCastException unless the stream is an XML stream. Attributes
			// go through astream and child elements through stream, which are the same object.
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream) astream;
			// Read takes the number of elements to load from this Count attribute.
			astream.WriteAttribute( "Count", base.Count);
			for( int iIndex = 0; iIndex < base.Count; iIndex++)
			{
				// One child node per element, named by position ("TFM.0", "TFM.1", ...). Read does
				// not look at these names; it walks the child nodes in order.
				stream.WriteStartElement( "TFM." + iIndex.ToString());
				TotalizingFlowMeterElement tfm = (TotalizingFlowMeterElement) base.Elements()[ iIndex];
				astream.WriteAttribute( "Label", tfm.Label);
				astream.WriteAttribute( "StartTimeIndex", tfm.StartTimeIndex);
				astream.WriteAttribute( "StopTimeIndex", tfm.StopTimeIndex);
				astream.WriteAttribute( "Results.TotalPositiveVolume", tfm.TotalPositiveVolume);
				astream.WriteAttribute( "Results.TotalNegativeVolume", tfm.TotalNegativeVolume);
				// The ids are written as "ElementId.0" to "ElementId.<n-1>" after their count, so
				// Read can loop over them without knowing the node's contents.
				astream.WriteAttribute( "ElementIds.Count", tfm.ElementIds.Count);
				for( int iElementIndex = 0; iElementIndex < tfm.ElementIds.Count; iElementIndex++)
				{
					astream.WriteAttribute( "ElementId." + iElementIndex.ToString(), tfm.ElementIds[ iElementIndex]);
				}
				stream.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Read the data from physical storage and store in the data model
		/// </summary>
		/// <param name="astream">IStorageReadStream  The read stream used to
		/// read the data.</param>
		/// <param name="aiVersion">The version number that we read.</param>
		public void Read( IStorageReadStream astream, int aiVersion)
		{
			// Reading mirrors Write: Count first, then one child node per element in the order
			// written.
			IStorageXmlReadStream stream = (IStorageXmlReadStream) astream;
			int iCount =  stream.ReadIntAttribute( "Count", 0);
			for( int iIndex = 0; iIndex < iCount; iIndex++)
			{
				// The element is added before its node is read, so it stays in the list with
				// default values even if NextContentNode finds no further node.
				TotalizingFlowMeterElement tfm = (TotalizingFlowMeterElement) Add( new object[0]);
				if( stream.NextContentNode()) 
				{
					tfm.Label = stream.ReadStringAttribute( "Label", String.Empty);
					tfm.StartTimeIndex = stream.ReadIntAttribute( "StartTimeIndex", 0);
					tfm.StopTimeIndex = stream.ReadIntAttribute( "StopTimeIndex", 0);
					// For data of version 100001 the two volume attributes are not read, and the
					// element keeps the volumes it was created with.
					if( aiVersion != 100001)
					{
						tfm.TotalPositiveVolume = stream.ReadDoubleAttribute( "Results.TotalPositiveVolume", 0);
						tfm.TotalNegativeVolume = stream.ReadDoubleAttribute( "Results.TotalNegativeVolume", 0);
					}
					int iElementIdCount = stream.ReadIntAttribute( "ElementIds.Count", 0);
					for( int iElementIndex = 0; iElementIndex < iElementIdCount; iElementIndex++)
					{
						string strTempString = "ElementId." + iElementIndex.ToString();
						int iElementId  = astream.ReadIntAttribute( strTempString);
						// Ids of zero or below are dropped, so the loaded list can be shorter than
						// ElementIds.Count; stored ids 5, 0, 7 load as 5, 7.
						if( iElementId > 0)
						{
							tfm.ElementIds.Add( iElementId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Do any additional work required after the entire data model has loaded from disk. 
		/// i.e. validation and other post read calculations. 
		/// </summary>
		public void PostRead()
		{
		}

		#endregion

		#region Public Properties and Methods
		#region Public New Element
		/// <summary>
		/// NewElement only constructs the element, so it is not added to this manager's list here;
		/// the caller receives it with its label and stop index already set.
		/// </summary>
		public TotalizingFlowMeterElement NewTotalizingFlowMeterElement()
		{
			TotalizingFlowMeterElement tfm = NewElement(new object[0]) as TotalizingFlowMeterElement;
			SetDefaultValues( tfm);
		
			return tfm;
		}
		#endregion

		#region Overrides For Element Manager
		public override Type ElementType
		{
			get
			{
				return typeof( TotalizingFlowMeterElement);
			}
		}
		public string Name
		{
			get
			{
				return "TotalizingFlowMeterElementManager";
			}
		}

		/// <summary>
		/// Returns m_intID, so its value depends on whether ResetID has been called.
		/// </summary>
		public int Id
		{
			get
			{
				return m_intID;
			}
		}

		public int Version
		{
			get
			{
				return 2;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new TotalizingFlowMeterElement( DomainDataSetDelegate);
		}

		/// <summary>
		/// Gives the element the next free label. It sets StopTimeIndex to the last result time
		/// step when the active scenario has results, and to 0 otherwise.
		/// </summary>
		protected void SetDefaultValues( TotalizingFlowMeterElement tfm)
		{
			tfm.Label = FindNextLabel();

			int timeIndex = 0;

			if ( DomainDataSetDelegate != null )
			{
				IDomainDataSet dataSet = DomainDataSetDelegate();

				if ( dataSet != null )
				{
					// Scenario and engine are looked up afresh on each call, so the active
					// scenario at the time the element is created decides the default.
					IScenario scenario = dataSet.ScenarioManager.Element( dataSet.ScenarioManager.ActiveScenarioID) as IScenario;
					INumericalEngine numericalEngine = dataSet.NumericalEngine( dataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

					if ( numericalEngine.ResultDataConnection.HasResults( dataSet.ScenarioManager.ActiveScenarioID ) )
					{
						bool bUseHydrologicTimeSteps = false;
						bool bUseReportingHydraulicTimeSteps = false;
						double[] resultTimeSteps = null;

						INumericalEngine activeNumericalEngine = null;
						// On a composite engine both translation flags of the active sub-engine's
						// connection are saved and switched off, so the time-step list is read
						// with them disabled.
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
						// The finally block restores the saved flags even if reading the time
						// steps throws; without it the connection would stay in the changed mode.
						try
						{
							resultTimeSteps = numericalEngine.ResultDataConnection.TimeStepsInSeconds( dataSet.ScenarioManager.ActiveScenarioID );
						}
						finally
						{
							if( activeNumericalEngine != null && activeNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
							{
								((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps = bUseHydrologicTimeSteps;
								((ITranslatingTimeStepsResultDataConnection)activeNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = bUseReportingHydraulicTimeSteps;
							}
						}

						// With 25 result time steps this gives a stop index of 24, the last valid
						// index.
						timeIndex = resultTimeSteps.Length - 1;
					}
				}
			}
			tfm.StopTimeIndex = timeIndex;
		}

		/// <summary>
		/// Base-class hook for an element already in the list, addressed by its position.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{
			SetDefaultValues((TotalizingFlowMeterElement) base.Elements()[ aiPosition]);
		}
		#endregion

		#region Private Methods
		private string FindNextLabel()
		{
			// The label prefix comes from localized text, so labels read like "<text> - 1".
			return NewElementLabel( TextManager.Current["NewTotalizingFlowMeter"], this);
		}
		 
		private string NewElementLabel( string typeName, IObjectListManager manager)
		{
			return CalcNextUntitledName( manager, typeName + " - ");
		}
		
		/// <summary>
		/// Linear, case-sensitive scan over the given list; every element must be a
		/// TotalizingFlowMeterElement or the cast throws.
		/// </summary>
		private bool DoesNameExist( IObjectListManager aManager, string aName, IList elements)
		{
			bool bFound = false;
			for( int i = 0; i < elements.Count;i++)
			{
				TotalizingFlowMeterElement element = (TotalizingFlowMeterElement) elements[ i ];
				if( element.Label == aName)
				{
					bFound = true;
					break;
				}
			}
			return bFound;
		}

		/// <summary>
		/// Tries suffix 1, then 2, 3, ... until no element has that label. With "X - 1" and "X - 2"
		/// in use it returns "X - 3". Numbers use invariant culture so the digits do not change
		/// with locale.
		/// </summary>
		private string CalcNextUntitledName( IObjectListManager aManager, string aStartName)
		{
			int iNext = 1;
			string strNewLabel = aStartName + iNext.ToString( System.Globalization.CultureInfo.InvariantCulture);

			IList elements = aManager.Elements();

			while( DoesNameExist( aManager, strNewLabel, elements))
			{
				strNewLabel = aStartName + ( ++iNext).ToString( System.Globalization.CultureInfo.InvariantCulture);
			}
			return strNewLabel;
		}

		private void InitializeFields()
		{
			// The three fields are bound to element properties by the strings "Label",
			// "StartTimeIndex" and "StopTimeIndex", which must match the property names on the
			// element.
			m_fields = new FieldCollection( 3);
			m_fields.Add( new ObjectListAttributeModel( NewLabelAttributeDefinition(), this, "Label"));
			m_fields.Add( new ObjectListAttributeModel( NewStartTimeIndexAttributeDefinition(), this, "StartTimeIndex"));
			m_fields.Add( new ObjectListAttributeModel( NewStopTimeIndexAttributeDefinition(), this, "StopTimeIndex"));
		}

		private IAttributeDefinition NewLabelAttributeDefinition()
		{
			// Both time-index definitions below have a default of 0, while the label's default is
			// the localized new-meter text.
			return new DisconnectedAttributeDefinition( 
				"Label",
				typeof(System.String),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"TotalizingFlowMeterLabel",
				"domainStandardFieldsCategory",
				null,
				TextManager.Current["NewTotalizingFlowMeter"] );
		}

		private IAttributeDefinition NewStartTimeIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
				"StartTimeIndex",
				typeof(int),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"TotalizingFlowMeterStartTimeIndex",
				"domainStandardFieldsCategory",
				null,
				0 );
		}

		private IAttributeDefinition NewStopTimeIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
				"StopTimeIndex",
				typeof(int),
				string.Empty,
				Unit.None,
				ChoiceValidaterFactory.Current.None(),
				"TotalizingFlowMeterStopTimeIndex",
				"domainStandardFieldsCategory",
				null,
				0 );
		}

		#endregion

		#region Private Properties
		private GetDomainDataSetDelegate DomainDataSetDelegate
		{
			get
			{
				return m_delegateDomainDataSet;
			}
		}
		#endregion

		#endregion
	}
}
