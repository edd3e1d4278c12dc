/*
 * Gives read-only, per-element access to catchment element field values of the active scenario. It
 * caches one dictionary of values per field and falls back to each field's default. Initialize
 * must run before any accessor: for domain id 6 it opens one data reader per supported alternative
 * type, records which alternative type supplies each field name, and stores each field's default
 * value. A public accessor reads through a private property that, on first use, calls
 * GetFieldValues, which picks the owning reader and requests the values in the unit registered
 * through AddUnit, if there is one. Per-field Dispose methods drop one cache so the next read
 * fetches it again, while Dispose drops every cache and disposes the readers.
 */
using System;
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>Use this class to retrieve values from CatchmentElement.</summary>
	/// <remarks>CatchmentElementInput provides convenient access to properties 
	/// of an CatchmentElement.
	/// <para><b>Warning:</b></para>
	/// <para>Any changes to an item retrieved from a CatchmentElementInput instance 
	/// will <i>not</i> be written back to that object.</para></remarks>
	public class CatchmentElementInput : IDisposable
	{
		#region Private Members

		/// <summary>
		/// Each of these per-field caches maps an element id to that element's value for one field.
		/// Null means not loaded yet, and the matching private property fills it through
		/// GetFieldValues on first access.
		/// </summary>
		private IDictionary m_dictionaryCnAreaListCount ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_PercentRouted ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_Slope ;
		private IDictionary m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious ;
		private IDictionary m_dictionaryfLossType_fLoss ;
		private IDictionary m_dictionaryGenericHortonType_fc ;
		private IDictionary m_dictionaryGenericHortonType_fo ;
		private IDictionary m_dictionaryGenericHortonType_InitialAbstraction ;
		private IDictionary m_dictionaryGenericHortonType_K ;
		private IDictionary m_dictionaryGenericHortonType_MaxVolume ;
		private IDictionary m_dictionaryGenericUnitHydrographCurveCount ;
		private IDictionary m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep ;
		private IDictionary m_dictionaryGreenAndAmptType_CapillarySuction ;
		private IDictionary m_dictionaryGreenAndAmptType_Ks ;
		private IDictionary m_dictionaryGreenAndAmptType_MoistureDeficit ;
		private IDictionary m_dictionaryHMIActiveTopologyIsActive ;
		private IDictionary m_dictionaryHMIGeometry ;
		private IDictionary m_dictionaryHMIGeometryScaledArea ;
		private IDictionary m_dictionaryHydrologic_ApplyGroundWater ;
		private IDictionary m_dictionaryHydrologic_AquiferName ;
		private IDictionary m_dictionaryHydrologic_Area ;
		private IDictionary m_dictionaryHydrologic_FixedSurfWaterDepth ;
		private IDictionary m_dictionaryHydrologic_GroundwaterFlowCoefficient ;
		private IDictionary m_dictionaryHydrologic_GroundwaterFlowExponent ;
		private IDictionary m_dictionaryHydrologic_OutflowNode ;
		private IDictionary m_dictionaryHydrologic_ReceivingNode ;
		private IDictionary m_dictionaryHydrologic_SurfaceElevation ;
		private IDictionary m_dictionaryHydrologic_SurfGwInteractionCoeff ;
		private IDictionary m_dictionaryHydrologic_SurfWaterFlowCoefficient ;
		private IDictionary m_dictionaryHydrologic_SurfWaterFlowExponent ;
		private IDictionary m_dictionaryLossMethodType ;
		private IDictionary m_dictionaryRainfallRunoff_StormEventID ;
		private IDictionary m_dictionaryRainfallRunoff_UseLocalRainfall ;
		private IDictionary m_dictionaryRationalMethodType_RationalCCoefficient ;
		private IDictionary m_dictionaryRunoffMethodType ;
		private IDictionary m_dictionaryScsCnType_CN ;
		private IDictionary m_dictionaryHydrologic_TimeOfConcentration ;
		private IDictionary m_dictionarySubareaRouting ;
		private IDictionary m_dictionaryTcDataListCount ;
		private IDictionary m_dictionaryUnitHydrographMethodType ;
		private IDictionary m_dictionaryUnits ;
		private IDictionary m_dictionaryWaterQuality_CurbLength ;
		/// <summary>
		/// Initialize fills this with each field's default value keyed by field name, and every
		/// accessor falls back to it when an element has no usable value.
		/// </summary>
		private IDictionary m_dictionaryNameToIEditField ;
		/// <summary>
		/// Cleared by Initialize and set at the very end of Dispose; exposed through IsDisposed.
		/// </summary>
		private bool m_boolIsDisposed ;
		/// <summary>
		/// Maps a field name to the name of the alternative type that supplies it, which is how
		/// GetFieldValues chooses a reader; Initialize replaces this instance on every call.
		/// </summary>
		private IDictionary m_dictionaryAlternativeType = new Hashtable() ;
		/// <summary>
		/// Maps an alternative type name to its open data reader; it starts as an empty table so
		/// the first Initialize finds nothing to dispose.
		/// </summary>
		private IDictionary m_dictionaryDataReaders = new Hashtable() ;

		#endregion

		/// <summary>
		/// Leaves the object without defaults or readers, so Initialize must be called before any
		/// accessor, otherwise the lookups in GetFieldValues and NameToField fail.
		/// </summary>
		public CatchmentElementInput()
		{
		}

		/// <summary>
		/// Prepares the data readers and default field values for the active scenario.
		/// </summary>
		/// <param name="adomainDataSet"></param>
		public void Initialize( IDomainDataSet adomainDataSet )
		{
			// Resetting the flag here lets the same instance be initialized again after Dispose.
			m_boolIsDisposed = false ;

			// One domain id drives all three lookups below: the supported alternative types, the
			// record taken from each alternative, and the field types whose names and defaults are
			// cached.
			const int intDomainId = 6 ;

			// The scenario active at this moment decides which alternative of each type is read; a
			// later change of active scenario only takes effect after another Initialize.
			IScenario ascenario = ( IScenario )adomainDataSet.ScenarioManager.Element( adomainDataSet.ScenarioManager.ActiveScenarioID ) ;

			Support.Support.HmIDCollection adomainIDList = adomainDataSet.DomainDataSetType().DomainElementType( intDomainId ).SupportedAlternativeTypeIDs() ;

			// Presized to the number of supported catchment fields; the cast requires a
			// DynamicDomainDataSet and throws InvalidCastException otherwise, before any new
			// reader is opened.
			m_dictionaryNameToIEditField = new Hashtable( ((DynamicDomainDataSet)adomainDataSet).CatchmentElementManager.SupportedFields().Count ) ;

			// A fresh map on each call, so field ownership from an earlier Initialize does not
			// survive; 150 is only an initial capacity, not a limit.
			m_dictionaryAlternativeType = new Hashtable( 150 ) ;
			// Readers from an earlier Initialize are released so no locks on the db remain.
			if ( m_dictionaryDataReaders != null )
			{
				// The readers are copied into an ArrayList first so the loop walks a snapshot
				// instead of the live table; the null check covers a call after Dispose, which
				// leaves the table null.
				foreach ( IAlternativeRecordDataReader apreviousReader in new ArrayList( m_dictionaryDataReaders.Values ) )
				{
					apreviousReader.Dispose() ;
				}
			}
			// The table is replaced rather than cleared. Field caches already loaded are not
			// touched by Initialize, so values read before a re-Initialize stay in place until
			// Dispose or the matching per-field Dispose method clears them.
			m_dictionaryDataReaders = new Hashtable( adomainIDList.Count ) ;

			// Each pass handles one supported alternative type: it finds the alternative the
			// active scenario uses for that type, opens a reader on that alternative's record for
			// the domain, and indexes the type's fields.
			for ( int i = 0 ; i < adomainIDList.Count ; i++ )
			{
				IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType( adomainIDList[ i ] ) ;
				// Turns the alternative type id into the id of the alternative the scenario uses,
				// which then selects the element from that type's manager.
				int intAlternativeElementID = ascenario.AlternativeID( alternativeType.Id ) ;
				IAlternativeManager aaternativeManager = adomainDataSet.AlternativeManager( alternativeType.Id ) ;

				IAlternative alternative = ( IAlternative )aaternativeManager.Element( intAlternativeElementID ) ;

				IAlternativeRecord alternativeRecord = alternative.AlternativeRecord( intDomainId ) ;

				IAlternativeRecordDataReader aalternativeRecordDataView = alternativeRecord.GetDataReader() ;

				// Keyed by alternative type name, the same string stored against each of the
				// type's fields below, which is how GetFieldValues reaches the reader for a field.
				DataReaders[ alternativeType.Name ] = aalternativeRecordDataView ;

				// we need to cache the fields in this view for faster lookup later
				FieldTypeCollection fieldTypes = alternativeType.FieldTypes( intDomainId ) ;

				for ( int j = 0 ; j < fieldTypes.Count ; j++ )
				{
					// If two alternative types list the same field name, the one later in
					// adomainIDList wins, because the Hashtable indexer overwrites the earlier
					// entry.
					FieldToAlternativeType[ fieldTypes[j].Name ] = alternativeType.Name ;


					// Non-text fields keep their declared default. Accessors unbox the default
					// with an exact-type cast, so a double accessor needs a boxed double and an
					// int accessor a boxed int, or the cast throws InvalidCastException.
					if ( fieldTypes[ j ].FieldDataType() != Syrofen.Support.Support.FieldDataType.Text )
					{
						NameToField[ fieldTypes[ j ].Name ] = fieldTypes[ j ].DefaultValue() ;
					}
					else
					{
						// string constants cannot be statically defined
						NameToField[ fieldTypes[ j ].Name ] = 0 ;
					}
				}
			}
		}

		/// <summary>
		/// True from the end of Dispose until the next Initialize; a new instance reports false
		/// because the field starts false.
		/// </summary>
		public bool IsDisposed
		{
			get { return m_boolIsDisposed ; }
		}

		/// <summary>
		/// Registers the unit in which GetFieldValues requests this field's values; a second call
		/// for the same name replaces the unit. It only affects a field whose cache is not loaded
		/// yet, so call it before the first read or call that field's Dispose method afterwards.
		/// </summary>
		public void AddUnit( string astringFieldName, Unit aunit )
		{
			if ( m_dictionaryUnits == null )
			{
				m_dictionaryUnits = new Hashtable() ;
			}
			// Keyed by field name, the same string the private properties pass to GetFieldValues,
			// so the names must match exactly for the unit to be used.
			FieldUnits[ astringFieldName ] = aunit ;
		}

		#region IDispose Members

		/// <summary>
		///Allows resources to be released.
		/// </summary>
		public void Dispose()
		{
			// clear out the caches and allow garbage collection to do the actual work
			m_dictionaryRainfallRunoff_StormEventID = null ;
			// Nulling each per-field cache means any later read calls GetFieldValues again, and
			// that call needs the readers disposed below, so a new Initialize must come first.
			m_dictionaryRainfallRunoff_UseLocalRainfall = null ;
			m_dictionaryTcDataListCount = null ;
			m_dictionaryHydrologic_TimeOfConcentration = null ;
			m_dictionaryGenericUnitHydrographCurveCount = null ;
			m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep = null ;
			m_dictionaryUnitHydrographMethodType = null ;
			m_dictionaryRunoffMethodType = null ;
			m_dictionaryHydrologic_OutflowNode = null ;
			m_dictionaryHydrologic_Area = null ;
			m_dictionaryHydrologic_ApplyGroundWater = null ;
			m_dictionaryHydrologic_FixedSurfWaterDepth = null ;
			m_dictionaryHydrologic_SurfGwInteractionCoeff = null ;
			m_dictionaryHydrologic_SurfWaterFlowExponent = null ;
			m_dictionaryHydrologic_SurfWaterFlowCoefficient = null ;
			m_dictionaryHydrologic_GroundwaterFlowExponent = null ;
			m_dictionaryHydrologic_GroundwaterFlowCoefficient = null ;
			m_dictionaryHydrologic_SurfaceElevation = null ;
			m_dictionaryHydrologic_ReceivingNode = null ;
			m_dictionaryHydrologic_AquiferName = null ;
			m_dictionaryGenericHortonType_MaxVolume = null ;
			m_dictionaryGenericHortonType_InitialAbstraction = null ;
			m_dictionaryGenericHortonType_K = null ;
			m_dictionaryGenericHortonType_fo = null ;
			m_dictionaryGenericHortonType_fc = null ;
			m_dictionaryCnAreaListCount = null ;
			m_dictionaryScsCnType_CN = null ;
			m_dictionaryGreenAndAmptType_Ks = null ;
			m_dictionaryGreenAndAmptType_CapillarySuction = null ;
			m_dictionaryGreenAndAmptType_MoistureDeficit = null ;
			m_dictionaryfLossType_fLoss = null ;
			m_dictionaryLossMethodType = null ;
			m_dictionaryRationalMethodType_RationalCCoefficient = null ;
			m_dictionarySubareaRouting = null ;
			m_dictionaryEpaSwmmRunoffMethodType_PercentRouted = null ;
			m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious = null ;
			m_dictionaryEpaSwmmRunoffMethodType_Slope = null ;
			m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth = null ;
			m_dictionaryHMIActiveTopologyIsActive = null ;
			m_dictionaryHMIGeometry = null ;
			m_dictionaryHMIGeometryScaledArea = null ;
			m_dictionaryWaterQuality_CurbLength = null ;

			// let's get rid of these alternative types so they don't hang around after
			// this object has been disposed of.
			m_dictionaryAlternativeType = null ;

			// FieldUnits recreates an empty table on its next access, so units registered through
			// AddUnit are lost and must be added again after a re-Initialize.
			m_dictionaryUnits = null;

			// With the defaults gone, an accessor can no longer fall back to a default until
			// Initialize runs again.
			m_dictionaryNameToIEditField = null;

			// Make sure we're set to null after we dispose of the IAlternativeRecordDataReaders.
			// We dispose of them in order to make absolutely sure no other locks on the db remain.

			if( m_dictionaryDataReaders != null )
			{
				// The readers are copied into a list before disposal so the loop does not iterate
				// the table itself; DataReaders returns the same table checked just above.
				IList alternativeDataReaders = new ArrayList( DataReaders.Values ) ;
				for ( int i = 0 ; i < alternativeDataReaders.Count ; i++ )
				{
					( ( IAlternativeRecordDataReader )alternativeDataReaders[ i ] ).Dispose() ;
					
				}
			}

			// Leaving the table null is what the null check in Initialize expects; any accessor
			// whose cache has to be loaded fails until Initialize runs again.
			m_dictionaryDataReaders = null ;

			// Set only after every reader is disposed, so a reader whose Dispose throws leaves
			// IsDisposed false.
			m_boolIsDisposed = true ;
		}
		#endregion

		#region Public Field Accessors

		/// <summary>
		/// Returns the element's value when the cache has a non-null entry for the id, and the
		/// field's default otherwise. With loaded values {5: 3}, id 5 returns 3, while id 7, or id
		/// 5 mapped to null, returns the default stored by Initialize. The first call loads the
		/// whole field; later calls reuse the cache.
		/// </summary>
		public int CnAreaListCount( int aintId )
		{
			if ( CnAreaListCountDictionary.Contains( aintId ) && CnAreaListCountDictionary[ aintId ] != null )
			{
				return ( int )CnAreaListCountDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "CnAreaListCount" ] ;
		}

		/// <summary>
		/// Drops only this cache. The next CnAreaListCount call reloads it through GetFieldValues
		/// and picks up any unit added with AddUnit in the meantime.
		/// </summary>
		public void CnAreaListCountDispose()
		{
			m_dictionaryCnAreaListCount = null ;
		}

		/// <summary>
		/// Same lookup as CnAreaListCount, but it unboxes to double, so both the stored value and
		/// the default must be boxed doubles.
		/// </summary>
		public double EpaSwmmRunoffMethodType_CharacteristicWidth( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_CharacteristicWidthDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_CharacteristicWidthDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_CharacteristicWidthDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_CharacteristicWidth" ] ;
		}

		public void EpaSwmmRunoffMethodType_CharacteristicWidthDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth = null ;
		}

		/// <summary>
		/// An id missing from the loaded values and an id whose value is null both yield the
		/// default, so a caller cannot tell a missing element from one that holds the default.
		/// </summary>
		public double EpaSwmmRunoffMethodType_DepressionStorageImpervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_DepressionStorageImperviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_DepressionStorageImperviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_DepressionStorageImperviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_DepressionStorageImpervious" ] ;
		}

		public void EpaSwmmRunoffMethodType_DepressionStorageImperviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious = null ;
		}

		/// <summary>
		/// Keeps its own cache apart from the impervious value, so reading both fields for the
		/// first time makes two GetFieldValues calls, one per field.
		/// </summary>
		public double EpaSwmmRunoffMethodType_DepressionStoragePervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_DepressionStoragePerviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_DepressionStoragePerviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_DepressionStoragePerviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_DepressionStoragePervious" ] ;
		}

		public void EpaSwmmRunoffMethodType_DepressionStoragePerviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious = null ;
		}

		/// <summary>
		/// The property is evaluated up to three times per call, but only the first access on an
		/// empty cache calls GetFieldValues; later accesses return the stored dictionary.
		/// </summary>
		public double EpaSwmmRunoffMethodType_ManningsNImpervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_ManningsNImperviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_ManningsNImperviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_ManningsNImperviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_ManningsNImpervious" ] ;
		}

		/// <summary>
		/// After this call the next read fetches the field again from its reader, which still
		/// reflects the alternative chosen at the last Initialize.
		/// </summary>
		public void EpaSwmmRunoffMethodType_ManningsNImperviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious = null ;
		}

		/// <summary>
		/// With loaded values {10: 0.015}, id 10 returns 0.015 and id 11 returns the field default.
		/// </summary>
		public double EpaSwmmRunoffMethodType_ManningsNPervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_ManningsNPerviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_ManningsNPerviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_ManningsNPerviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_ManningsNPervious" ] ;
		}

		public void EpaSwmmRunoffMethodType_ManningsNPerviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious = null ;
		}

		/// <summary>
		/// Returns the value as stored, with no range check here; any limit or conversion comes
		/// from the reader and from the unit requested through AddUnit.
		/// </summary>
		public double EpaSwmmRunoffMethodType_PercentImpervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_PercentImperviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_PercentImperviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_PercentImperviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_PercentImpervious" ] ;
		}

		public void EpaSwmmRunoffMethodType_PercentImperviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious = null ;
		}

		/// <summary>
		/// Values arrive in the unit registered for this field with AddUnit, or in the reader's own
		/// unit when none is registered.
		/// </summary>
		public double EpaSwmmRunoffMethodType_PercentRouted( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_PercentRoutedDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_PercentRoutedDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_PercentRoutedDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_PercentRouted" ] ;
		}

		public void EpaSwmmRunoffMethodType_PercentRoutedDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_PercentRouted = null ;
		}

		/// <summary>
		/// The id is looked up as a boxed int key in the dictionary returned by the reader.
		/// </summary>
		public double EpaSwmmRunoffMethodType_Slope( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_SlopeDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_SlopeDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_SlopeDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_Slope" ] ;
		}

		public void EpaSwmmRunoffMethodType_SlopeDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_Slope = null ;
		}

		/// <summary>
		/// The default comes from NameToField under the exact name used here; a name that
		/// Initialize never stored returns null, and unboxing null to double throws
		/// NullReferenceException.
		/// </summary>
		public double EpaSwmmRunoffMethodType_ZeroPercentImpervious( int aintId )
		{
			if ( EpaSwmmRunoffMethodType_ZeroPercentImperviousDictionary.Contains( aintId ) && EpaSwmmRunoffMethodType_ZeroPercentImperviousDictionary[ aintId ] != null )
			{
				return ( double )EpaSwmmRunoffMethodType_ZeroPercentImperviousDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "EpaSwmmRunoffMethodType_ZeroPercentImpervious" ] ;
		}

		public void EpaSwmmRunoffMethodType_ZeroPercentImperviousDispose()
		{
			m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious = null ;
		}

		/// <summary>
		/// Falls back to the default stored under fLossType_fLoss, the same string its private
		/// property passes to GetFieldValues, so both strings must match a field type name.
		/// </summary>
		public double fLossType_fLoss( int aintId )
		{
			if ( fLossType_fLossDictionary.Contains( aintId ) && fLossType_fLossDictionary[ aintId ] != null )
			{
				return ( double )fLossType_fLossDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "fLossType_fLoss" ] ;
		}

		public void fLossType_fLossDispose()
		{
			m_dictionaryfLossType_fLoss = null ;
		}

		/// <summary>
		/// Loads its own cache apart from GenericHortonType_fo and the other Horton values, and
		/// each of those caches can be dropped separately.
		/// </summary>
		public double GenericHortonType_fc( int aintId )
		{
			if ( GenericHortonType_fcDictionary.Contains( aintId ) && GenericHortonType_fcDictionary[ aintId ] != null )
			{
				return ( double )GenericHortonType_fcDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericHortonType_fc" ] ;
		}

		public void GenericHortonType_fcDispose()
		{
			m_dictionaryGenericHortonType_fc = null ;
		}

		/// <summary>
		/// A value present in the loaded data always takes precedence over the default, even when
		/// it equals zero.
		/// </summary>
		public double GenericHortonType_fo( int aintId )
		{
			if ( GenericHortonType_foDictionary.Contains( aintId ) && GenericHortonType_foDictionary[ aintId ] != null )
			{
				return ( double )GenericHortonType_foDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericHortonType_fo" ] ;
		}

		public void GenericHortonType_foDispose()
		{
			m_dictionaryGenericHortonType_fo = null ;
		}

		/// <summary>
		/// Like the other double accessors, a stored value of a different boxed numeric type throws
		/// InvalidCastException rather than converting.
		/// </summary>
		public double GenericHortonType_InitialAbstraction( int aintId )
		{
			if ( GenericHortonType_InitialAbstractionDictionary.Contains( aintId ) && GenericHortonType_InitialAbstractionDictionary[ aintId ] != null )
			{
				return ( double )GenericHortonType_InitialAbstractionDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericHortonType_InitialAbstraction" ] ;
		}

		public void GenericHortonType_InitialAbstractionDispose()
		{
			m_dictionaryGenericHortonType_InitialAbstraction = null ;
		}

		/// <summary>
		/// Reading many ids costs one GetFieldValues call for the first read and only hash lookups
		/// after that.
		/// </summary>
		public double GenericHortonType_K( int aintId )
		{
			if ( GenericHortonType_KDictionary.Contains( aintId ) && GenericHortonType_KDictionary[ aintId ] != null )
			{
				return ( double )GenericHortonType_KDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericHortonType_K" ] ;
		}

		public void GenericHortonType_KDispose()
		{
			m_dictionaryGenericHortonType_K = null ;
		}

		/// <summary>
		/// Calling GenericHortonType_MaxVolumeDispose between reads makes the next call reload the
		/// values, for example after AddUnit has changed this field's unit.
		/// </summary>
		public double GenericHortonType_MaxVolume( int aintId )
		{
			if ( GenericHortonType_MaxVolumeDictionary.Contains( aintId ) && GenericHortonType_MaxVolumeDictionary[ aintId ] != null )
			{
				return ( double )GenericHortonType_MaxVolumeDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericHortonType_MaxVolume" ] ;
		}

		public void GenericHortonType_MaxVolumeDispose()
		{
			m_dictionaryGenericHortonType_MaxVolume = null ;
		}

		/// <summary>
		/// Unboxes to int, so the stored value and the default must be boxed ints.
		/// </summary>
		public int GenericUnitHydrographCurveCount( int aintId )
		{
			if ( GenericUnitHydrographCurveCountDictionary.Contains( aintId ) && GenericUnitHydrographCurveCountDictionary[ aintId ] != null )
			{
				return ( int )GenericUnitHydrographCurveCountDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "GenericUnitHydrographCurveCount" ] ;
		}

		public void GenericUnitHydrographCurveCountDispose()
		{
			m_dictionaryGenericUnitHydrographCurveCount = null ;
		}

		/// <summary>
		/// With loaded values {2: 5.0}, id 2 returns 5.0 in the unit requested for this field, and
		/// any other id returns the default.
		/// </summary>
		public double GenericUnitHydrographType_ConvolutionTimeStep( int aintId )
		{
			if ( GenericUnitHydrographType_ConvolutionTimeStepDictionary.Contains( aintId ) && GenericUnitHydrographType_ConvolutionTimeStepDictionary[ aintId ] != null )
			{
				return ( double )GenericUnitHydrographType_ConvolutionTimeStepDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GenericUnitHydrographType_ConvolutionTimeStep" ] ;
		}

		/// <summary>
		/// Clears only this cache; the readers stay open until Dispose.
		/// </summary>
		public void GenericUnitHydrographType_ConvolutionTimeStepDispose()
		{
			m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep = null ;
		}

		/// <summary>
		/// The three GreenAndAmpt accessors each load their own field independently through
		/// GetFieldValues.
		/// </summary>
		public double GreenAndAmptType_CapillarySuction( int aintId )
		{
			if ( GreenAndAmptType_CapillarySuctionDictionary.Contains( aintId ) && GreenAndAmptType_CapillarySuctionDictionary[ aintId ] != null )
			{
				return ( double )GreenAndAmptType_CapillarySuctionDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GreenAndAmptType_CapillarySuction" ] ;
		}

		public void GreenAndAmptType_CapillarySuctionDispose()
		{
			m_dictionaryGreenAndAmptType_CapillarySuction = null ;
		}

		/// <summary>
		/// A null entry for the id counts as missing, so the default is returned instead of
		/// throwing on the unboxing cast.
		/// </summary>
		public double GreenAndAmptType_Ks( int aintId )
		{
			if ( GreenAndAmptType_KsDictionary.Contains( aintId ) && GreenAndAmptType_KsDictionary[ aintId ] != null )
			{
				return ( double )GreenAndAmptType_KsDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GreenAndAmptType_Ks" ] ;
		}

		public void GreenAndAmptType_KsDispose()
		{
			m_dictionaryGreenAndAmptType_Ks = null ;
		}

		/// <summary>
		/// Uses the same key and fallback rule as the other accessors; only the field name and the
		/// result type differ.
		/// </summary>
		public double GreenAndAmptType_MoistureDeficit( int aintId )
		{
			if ( GreenAndAmptType_MoistureDeficitDictionary.Contains( aintId ) && GreenAndAmptType_MoistureDeficitDictionary[ aintId ] != null )
			{
				return ( double )GreenAndAmptType_MoistureDeficitDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "GreenAndAmptType_MoistureDeficit" ] ;
		}

		public void GreenAndAmptType_MoistureDeficitDispose()
		{
			m_dictionaryGreenAndAmptType_MoistureDeficit = null ;
		}

		/// <summary>
		/// Unboxes to bool, so an element missing from the loaded values reports the stored default
		/// rather than false.
		/// </summary>
		public bool HMIActiveTopologyIsActive( int aintId )
		{
			if ( HMIActiveTopologyIsActiveDictionary.Contains( aintId ) && HMIActiveTopologyIsActiveDictionary[ aintId ] != null )
			{
				return ( bool )HMIActiveTopologyIsActiveDictionary[ aintId ] ;
			}
			return ( bool )NameToField[ "HMIActiveTopologyIsActive" ] ;
		}

		public void HMIActiveTopologyIsActiveDispose()
		{
			m_dictionaryHMIActiveTopologyIsActive = null ;
		}

		/// <summary>
		/// Returns the stored value as is; no scaling is applied in this class.
		/// </summary>
		public double HMIGeometryScaledArea( int aintId )
		{
			if ( HMIGeometryScaledAreaDictionary.Contains( aintId ) && HMIGeometryScaledAreaDictionary[ aintId ] != null )
			{
				return ( double )HMIGeometryScaledAreaDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "HMIGeometryScaledArea" ] ;
		}

		public void HMIGeometryScaledAreaDispose()
		{
			m_dictionaryHMIGeometryScaledArea = null ;
		}

		/// <summary>
		/// A present, non-null entry is unboxed to bool; otherwise the boolean default from
		/// Initialize is returned.
		/// </summary>
		public bool Hydrologic_ApplyGroundWater( int aintId )
		{
			if ( Hydrologic_ApplyGroundWaterDictionary.Contains( aintId ) && Hydrologic_ApplyGroundWaterDictionary[ aintId ] != null )
			{
				return ( bool )Hydrologic_ApplyGroundWaterDictionary[ aintId ] ;
			}
			return ( bool )NameToField[ "Hydrologic_ApplyGroundWater" ] ;
		}

		public void Hydrologic_ApplyGroundWaterDispose()
		{
			m_dictionaryHydrologic_ApplyGroundWater = null ;
		}

		/// <summary>
		/// Unboxes to int; both the stored value and the default must be boxed ints or the cast
		/// throws.
		/// </summary>
		public int Hydrologic_AquiferName( int aintId )
		{
			if ( Hydrologic_AquiferNameDictionary.Contains( aintId ) && Hydrologic_AquiferNameDictionary[ aintId ] != null )
			{
				return ( int )Hydrologic_AquiferNameDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "Hydrologic_AquiferName" ] ;
		}

		public void Hydrologic_AquiferNameDispose()
		{
			m_dictionaryHydrologic_AquiferName = null ;
		}

		/// <summary>
		/// If AddUnit is called for Hydrologic_Area before the first read, the values come back in
		/// that unit; if called afterwards, the cache keeps the earlier unit until
		/// Hydrologic_AreaDispose.
		/// </summary>
		public double Hydrologic_Area( int aintId )
		{
			if ( Hydrologic_AreaDictionary.Contains( aintId ) && Hydrologic_AreaDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_AreaDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_Area" ] ;
		}

		public void Hydrologic_AreaDispose()
		{
			m_dictionaryHydrologic_Area = null ;
		}

		/// <summary>
		/// With loaded values {8: 0.5}, id 8 returns 0.5 and id 9 returns the field default.
		/// </summary>
		public double Hydrologic_FixedSurfWaterDepth( int aintId )
		{
			if ( Hydrologic_FixedSurfWaterDepthDictionary.Contains( aintId ) && Hydrologic_FixedSurfWaterDepthDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_FixedSurfWaterDepthDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_FixedSurfWaterDepth" ] ;
		}

		public void Hydrologic_FixedSurfWaterDepthDispose()
		{
			m_dictionaryHydrologic_FixedSurfWaterDepth = null ;
		}

		/// <summary>
		/// Shares no cache with the groundwater exponent; each field is fetched and dropped on its
		/// own.
		/// </summary>
		public double Hydrologic_GroundwaterFlowCoefficient( int aintId )
		{
			if ( Hydrologic_GroundwaterFlowCoefficientDictionary.Contains( aintId ) && Hydrologic_GroundwaterFlowCoefficientDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_GroundwaterFlowCoefficientDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_GroundwaterFlowCoefficient" ] ;
		}

		public void Hydrologic_GroundwaterFlowCoefficientDispose()
		{
			m_dictionaryHydrologic_GroundwaterFlowCoefficient = null ;
		}

		/// <summary>
		/// Values come from the reader of the alternative type that Initialize recorded as owning
		/// this field.
		/// </summary>
		public double Hydrologic_GroundwaterFlowExponent( int aintId )
		{
			if ( Hydrologic_GroundwaterFlowExponentDictionary.Contains( aintId ) && Hydrologic_GroundwaterFlowExponentDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_GroundwaterFlowExponentDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_GroundwaterFlowExponent" ] ;
		}

		public void Hydrologic_GroundwaterFlowExponentDispose()
		{
			m_dictionaryHydrologic_GroundwaterFlowExponent = null ;
		}

		/// <summary>
		/// Unboxes to int; an element with no entry gets the default stored by Initialize.
		/// </summary>
		public int Hydrologic_OutflowNode( int aintId )
		{
			if ( Hydrologic_OutflowNodeDictionary.Contains( aintId ) && Hydrologic_OutflowNodeDictionary[ aintId ] != null )
			{
				return ( int )Hydrologic_OutflowNodeDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "Hydrologic_OutflowNode" ] ;
		}

		public void Hydrologic_OutflowNodeDispose()
		{
			m_dictionaryHydrologic_OutflowNode = null ;
		}

		/// <summary>
		/// Reads its own field cache, independent of Hydrologic_OutflowNode.
		/// </summary>
		public int Hydrologic_ReceivingNode( int aintId )
		{
			if ( Hydrologic_ReceivingNodeDictionary.Contains( aintId ) && Hydrologic_ReceivingNodeDictionary[ aintId ] != null )
			{
				return ( int )Hydrologic_ReceivingNodeDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "Hydrologic_ReceivingNode" ] ;
		}

		public void Hydrologic_ReceivingNodeDispose()
		{
			m_dictionaryHydrologic_ReceivingNode = null ;
		}

		/// <summary>
		/// The stored value is returned in the unit registered for this field, if any; nothing here
		/// converts it.
		/// </summary>
		public double Hydrologic_SurfaceElevation( int aintId )
		{
			if ( Hydrologic_SurfaceElevationDictionary.Contains( aintId ) && Hydrologic_SurfaceElevationDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_SurfaceElevationDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_SurfaceElevation" ] ;
		}

		public void Hydrologic_SurfaceElevationDispose()
		{
			m_dictionaryHydrologic_SurfaceElevation = null ;
		}

		/// <summary>
		/// Follows the same lookup as the other double accessors: the cached value for the id when
		/// present and non-null, the field default otherwise.
		/// </summary>
		public double Hydrologic_SurfGwInteractionCoeff( int aintId )
		{
			if ( Hydrologic_SurfGwInteractionCoeffDictionary.Contains( aintId ) && Hydrologic_SurfGwInteractionCoeffDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_SurfGwInteractionCoeffDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_SurfGwInteractionCoeff" ] ;
		}

		public void Hydrologic_SurfGwInteractionCoeffDispose()
		{
			m_dictionaryHydrologic_SurfGwInteractionCoeff = null ;
		}

		/// <summary>
		/// Its first call triggers the load of this field only; other Hydrologic fields stay
		/// unloaded until they are read.
		/// </summary>
		public double Hydrologic_SurfWaterFlowCoefficient( int aintId )
		{
			if ( Hydrologic_SurfWaterFlowCoefficientDictionary.Contains( aintId ) && Hydrologic_SurfWaterFlowCoefficientDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_SurfWaterFlowCoefficientDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_SurfWaterFlowCoefficient" ] ;
		}

		public void Hydrologic_SurfWaterFlowCoefficientDispose()
		{
			m_dictionaryHydrologic_SurfWaterFlowCoefficient = null ;
		}

		/// <summary>
		/// Values for the exponent and for the coefficient come from separate caches, so each
		/// Dispose method affects only its own field.
		/// </summary>
		public double Hydrologic_SurfWaterFlowExponent( int aintId )
		{
			if ( Hydrologic_SurfWaterFlowExponentDictionary.Contains( aintId ) && Hydrologic_SurfWaterFlowExponentDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_SurfWaterFlowExponentDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_SurfWaterFlowExponent" ] ;
		}

		public void Hydrologic_SurfWaterFlowExponentDispose()
		{
			m_dictionaryHydrologic_SurfWaterFlowExponent = null ;
		}

		/// <summary>
		/// Unboxes the stored object to LossMethodTypeEnum; the default from Initialize goes
		/// through the same cast.
		/// </summary>
		public LossMethodTypeEnum LossMethodType( int aintId )
		{
			if ( LossMethodTypeDictionary.Contains( aintId ) && LossMethodTypeDictionary[ aintId ] != null )
			{
				return ( LossMethodTypeEnum )LossMethodTypeDictionary[ aintId ] ;
			}
			return ( LossMethodTypeEnum )NameToField[ "LossMethodType" ] ;
		}

		public void LossMethodTypeDispose()
		{
			m_dictionaryLossMethodType = null ;
		}

		/// <summary>
		/// Unboxes to int; the field's default is used for ids with no value.
		/// </summary>
		public int RainfallRunoff_StormEventID( int aintId )
		{
			if ( RainfallRunoff_StormEventIDDictionary.Contains( aintId ) && RainfallRunoff_StormEventIDDictionary[ aintId ] != null )
			{
				return ( int )RainfallRunoff_StormEventIDDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "RainfallRunoff_StormEventID" ] ;
		}

		public void RainfallRunoff_StormEventIDDispose()
		{
			m_dictionaryRainfallRunoff_StormEventID = null ;
		}

		/// <summary>
		/// Unboxes to bool; a missing or null entry returns the stored default.
		/// </summary>
		public bool RainfallRunoff_UseLocalRainfall( int aintId )
		{
			if ( RainfallRunoff_UseLocalRainfallDictionary.Contains( aintId ) && RainfallRunoff_UseLocalRainfallDictionary[ aintId ] != null )
			{
				return ( bool )RainfallRunoff_UseLocalRainfallDictionary[ aintId ] ;
			}
			return ( bool )NameToField[ "RainfallRunoff_UseLocalRainfall" ] ;
		}

		public void RainfallRunoff_UseLocalRainfallDispose()
		{
			m_dictionaryRainfallRunoff_UseLocalRainfall = null ;
		}

		/// <summary>
		/// With loaded values {4: 0.9}, id 4 returns 0.9 and id 6 falls back to the default.
		/// </summary>
		public double RationalMethodType_RationalCCoefficient( int aintId )
		{
			if ( RationalMethodType_RationalCCoefficientDictionary.Contains( aintId ) && RationalMethodType_RationalCCoefficientDictionary[ aintId ] != null )
			{
				return ( double )RationalMethodType_RationalCCoefficientDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "RationalMethodType_RationalCCoefficient" ] ;
		}

		public void RationalMethodType_RationalCCoefficientDispose()
		{
			m_dictionaryRationalMethodType_RationalCCoefficient = null ;
		}

		/// <summary>
		/// Unboxes the stored object to RunoffMethodTypeEnum, and the default goes through the same
		/// cast.
		/// </summary>
		public RunoffMethodTypeEnum RunoffMethodType( int aintId )
		{
			if ( RunoffMethodTypeDictionary.Contains( aintId ) && RunoffMethodTypeDictionary[ aintId ] != null )
			{
				return ( RunoffMethodTypeEnum )RunoffMethodTypeDictionary[ aintId ] ;
			}
			return ( RunoffMethodTypeEnum )NameToField[ "RunoffMethodType" ] ;
		}

		public void RunoffMethodTypeDispose()
		{
			m_dictionaryRunoffMethodType = null ;
		}

		/// <summary>
		/// Returns the element's value when present and non-null, else the default; no range is
		/// enforced here.
		/// </summary>
		public double ScsCnType_CN( int aintId )
		{
			if ( ScsCnType_CNDictionary.Contains( aintId ) && ScsCnType_CNDictionary[ aintId ] != null )
			{
				return ( double )ScsCnType_CNDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "ScsCnType_CN" ] ;
		}

		public void ScsCnType_CNDispose()
		{
			m_dictionaryScsCnType_CN = null ;
		}

		/// <summary>
		/// The cache fills on the first call; after Hydrologic_TimeOfConcentrationDispose, the next
		/// call reads the field again.
		/// </summary>
		public double Hydrologic_TimeOfConcentration( int aintId )
		{
			if ( Hydrologic_TimeOfConcentrationDictionary.Contains( aintId ) && Hydrologic_TimeOfConcentrationDictionary[ aintId ] != null )
			{
				return ( double )Hydrologic_TimeOfConcentrationDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "Hydrologic_TimeOfConcentration" ] ;
		}

		public void Hydrologic_TimeOfConcentrationDispose()
		{
			m_dictionaryHydrologic_TimeOfConcentration = null ;
		}

		/// <summary>
		/// The enum type is resolved from the global namespace; the stored value and the default
		/// are both unboxed to it.
		/// </summary>
		public global::SubareaRoutingEnum SubareaRouting( int aintId )
		{
			if ( SubareaRoutingDictionary.Contains( aintId ) && SubareaRoutingDictionary[ aintId ] != null )
			{
				return ( global::SubareaRoutingEnum )SubareaRoutingDictionary[ aintId ] ;
			}
			return ( global::SubareaRoutingEnum )NameToField[ "SubareaRouting" ] ;
		}

		public void SubareaRoutingDispose()
		{
			m_dictionarySubareaRouting = null ;
		}

		/// <summary>
		/// Unboxes to int, like the other count accessors.
		/// </summary>
		public int TcDataListCount( int aintId )
		{
			if ( TcDataListCountDictionary.Contains( aintId ) && TcDataListCountDictionary[ aintId ] != null )
			{
				return ( int )TcDataListCountDictionary[ aintId ] ;
			}
			return ( int )NameToField[ "TcDataListCount" ] ;
		}

		public void TcDataListCountDispose()
		{
			m_dictionaryTcDataListCount = null ;
		}

		/// <summary>
		/// The enum type is resolved from the global namespace; a missing or null entry returns the
		/// default.
		/// </summary>
		public global::UnitHydrographMethodTypeEnum UnitHydrographMethodType( int aintId )
		{
			if ( UnitHydrographMethodTypeDictionary.Contains( aintId ) && UnitHydrographMethodTypeDictionary[ aintId ] != null )
			{
				return ( global::UnitHydrographMethodTypeEnum )UnitHydrographMethodTypeDictionary[ aintId ] ;
			}
			return ( global::UnitHydrographMethodTypeEnum )NameToField[ "UnitHydrographMethodType" ] ;
		}

		public void UnitHydrographMethodTypeDispose()
		{
			m_dictionaryUnitHydrographMethodType = null ;
		}

		/// <summary>
		/// Same lookup as the other double accessors; its cache loads on the first call and stays
		/// until WaterQuality_CurbLengthDispose or Dispose.
		/// </summary>
		public double WaterQuality_CurbLength( int aintId )
		{
			if ( WaterQuality_CurbLengthDictionary.Contains( aintId ) && WaterQuality_CurbLengthDictionary[ aintId ] != null )
			{
				return ( double )WaterQuality_CurbLengthDictionary[ aintId ] ;
			}
			return ( double )NameToField[ "WaterQuality_CurbLength" ] ;
		}

		/// <summary>
		/// Drops only this cache; the readers and the other fields stay as they are.
		/// </summary>
		public void WaterQuality_CurbLengthDispose()
		{
			m_dictionaryWaterQuality_CurbLength = null ;
		}

		#endregion

		#region Private Member Functions


		/// <summary>
		/// Finds the name of the alternative type that owns the field, takes that type's reader,
		/// and asks it for every element's value of the field. The field name must be one
		/// Initialize recorded, since a missing name gives a null key, which the Hashtable lookup
		/// rejects with ArgumentNullException.
		/// </summary>
		private IDictionary GetFieldValues( string astringFieldName )
		{
			// FieldUnits creates its table when it is null, so this check works even after Dispose
			// has cleared the units.
			if( FieldUnits.Contains( astringFieldName ) )
			{
				// A registered unit is turned into a unit index through
				// UnitConversionManager.Current, and the reader returns the values in that unit.
				return ( ( IFieldCollectionDataReader )DataReaders[ ( string )FieldToAlternativeType[ astringFieldName ] ] ).GetValues( astringFieldName, UnitConversionManager.Current.UnitIndexFor( (Unit)FieldUnits[ astringFieldName ] ) );
			}
			else
			{
				// With no registered unit, the reader is asked without a unit index.
				return ( ( IFieldCollectionDataReader )DataReaders[ ( string )FieldToAlternativeType[ astringFieldName ] ] ).GetValues( astringFieldName );
			}
		}
		#endregion

		#region Private Properties

		/// <summary>
		/// Null after Dispose until the next Initialize.
		/// </summary>
		private IDictionary DataReaders
		{
			get { return m_dictionaryDataReaders ; }
		}

		/// <summary>
		/// Backed by m_dictionaryAlternativeType, which maps field names to alternative type names.
		/// </summary>
		private IDictionary FieldToAlternativeType
		{
			get { return m_dictionaryAlternativeType ; }
		}

		/// <summary>
		/// Holds each field's default value by field name; null before the first Initialize and
		/// after Dispose.
		/// </summary>
		private IDictionary NameToField
		{
			get { return m_dictionaryNameToIEditField ; }
		}

		/// <summary>
		/// Created on demand, so AddUnit and GetFieldValues never meet a null table.
		/// </summary>
		private IDictionary FieldUnits
		{
			get
			{
				if ( m_dictionaryUnits == null )
				{
					m_dictionaryUnits = new Hashtable() ;
				}
				return m_dictionaryUnits ;
			}
		}

		/// <summary>
		/// Null means not loaded: the first access loads every element's value for the field, and
		/// later accesses reuse the same dictionary until CnAreaListCountDispose or Dispose nulls
		/// it.
		/// </summary>
		private IDictionary CnAreaListCountDictionary
		{
			get
			{
				if ( m_dictionaryCnAreaListCount == null )
				{
					// The string passed here must match the name used as the default key in
					// CnAreaListCount and the name Initialize stored.
					m_dictionaryCnAreaListCount = GetFieldValues( "CnAreaListCount" ) ;
				}
				return m_dictionaryCnAreaListCount ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_CharacteristicWidthDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth = GetFieldValues( "EpaSwmmRunoffMethodType_CharacteristicWidth" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_CharacteristicWidth ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_DepressionStorageImperviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious = GetFieldValues( "EpaSwmmRunoffMethodType_DepressionStorageImpervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_DepressionStorageImpervious ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_DepressionStoragePerviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious = GetFieldValues( "EpaSwmmRunoffMethodType_DepressionStoragePervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_DepressionStoragePervious ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_ManningsNImperviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious = GetFieldValues( "EpaSwmmRunoffMethodType_ManningsNImpervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_ManningsNImpervious ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_ManningsNPerviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious = GetFieldValues( "EpaSwmmRunoffMethodType_ManningsNPervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_ManningsNPervious ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_PercentImperviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious = GetFieldValues( "EpaSwmmRunoffMethodType_PercentImpervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_PercentImpervious ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_PercentRoutedDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_PercentRouted == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_PercentRouted = GetFieldValues( "EpaSwmmRunoffMethodType_PercentRouted" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_PercentRouted ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_SlopeDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_Slope == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_Slope = GetFieldValues( "EpaSwmmRunoffMethodType_Slope" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_Slope ;
			}
		}

		private IDictionary EpaSwmmRunoffMethodType_ZeroPercentImperviousDictionary
		{
			get
			{
				if ( m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious == null )
				{
					m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious = GetFieldValues( "EpaSwmmRunoffMethodType_ZeroPercentImpervious" ) ;
				}
				return m_dictionaryEpaSwmmRunoffMethodType_ZeroPercentImpervious ;
			}
		}

		/// <summary>
		/// Lazily filled like the other per-field properties; a reset through
		/// fLossType_fLossDispose makes the next access call GetFieldValues again.
		/// </summary>
		private IDictionary fLossType_fLossDictionary
		{
			get
			{
				if ( m_dictionaryfLossType_fLoss == null )
				{
					m_dictionaryfLossType_fLoss = GetFieldValues( "fLossType_fLoss" ) ;
				}
				return m_dictionaryfLossType_fLoss ;
			}
		}

		private IDictionary GenericHortonType_fcDictionary
		{
			get
			{
				if ( m_dictionaryGenericHortonType_fc == null )
				{
					m_dictionaryGenericHortonType_fc = GetFieldValues( "GenericHortonType_fc" ) ;
				}
				return m_dictionaryGenericHortonType_fc ;
			}
		}

		private IDictionary GenericHortonType_foDictionary
		{
			get
			{
				if ( m_dictionaryGenericHortonType_fo == null )
				{
					m_dictionaryGenericHortonType_fo = GetFieldValues( "GenericHortonType_fo" ) ;
				}
				return m_dictionaryGenericHortonType_fo ;
			}
		}

		private IDictionary GenericHortonType_InitialAbstractionDictionary
		{
			get
			{
				if ( m_dictionaryGenericHortonType_InitialAbstraction == null )
				{
					m_dictionaryGenericHortonType_InitialAbstraction = GetFieldValues( "GenericHortonType_InitialAbstraction" ) ;
				}
				return m_dictionaryGenericHortonType_InitialAbstraction ;
			}
		}

		private IDictionary GenericHortonType_KDictionary
		{
			get
			{
				if ( m_dictionaryGenericHortonType_K == null )
				{
					m_dictionaryGenericHortonType_K = GetFieldValues( "GenericHortonType_K" ) ;
				}
				return m_dictionaryGenericHortonType_K ;
			}
		}

		private IDictionary GenericHortonType_MaxVolumeDictionary
		{
			get
			{
				if ( m_dictionaryGenericHortonType_MaxVolume == null )
				{
					m_dictionaryGenericHortonType_MaxVolume = GetFieldValues( "GenericHortonType_MaxVolume" ) ;
				}
				return m_dictionaryGenericHortonType_MaxVolume ;
			}
		}

		private IDictionary GenericUnitHydrographCurveCountDictionary
		{
			get
			{
				if ( m_dictionaryGenericUnitHydrographCurveCount == null )
				{
					m_dictionaryGenericUnitHydrographCurveCount = GetFieldValues( "GenericUnitHydrographCurveCount" ) ;
				}
				return m_dictionaryGenericUnitHydrographCurveCount ;
			}
		}

		private IDictionary GenericUnitHydrographType_ConvolutionTimeStepDictionary
		{
			get
			{
				if ( m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep == null )
				{
					m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep = GetFieldValues( "GenericUnitHydrographType_ConvolutionTimeStep" ) ;
				}
				return m_dictionaryGenericUnitHydrographType_ConvolutionTimeStep ;
			}
		}

		private IDictionary GreenAndAmptType_CapillarySuctionDictionary
		{
			get
			{
				if ( m_dictionaryGreenAndAmptType_CapillarySuction == null )
				{
					m_dictionaryGreenAndAmptType_CapillarySuction = GetFieldValues( "GreenAndAmptType_CapillarySuction" ) ;
				}
				return m_dictionaryGreenAndAmptType_CapillarySuction ;
			}
		}

		private IDictionary GreenAndAmptType_KsDictionary
		{
			get
			{
				if ( m_dictionaryGreenAndAmptType_Ks == null )
				{
					m_dictionaryGreenAndAmptType_Ks = GetFieldValues( "GreenAndAmptType_Ks" ) ;
				}
				return m_dictionaryGreenAndAmptType_Ks ;
			}
		}

		private IDictionary GreenAndAmptType_MoistureDeficitDictionary
		{
			get
			{
				if ( m_dictionaryGreenAndAmptType_MoistureDeficit == null )
				{
					m_dictionaryGreenAndAmptType_MoistureDeficit = GetFieldValues( "GreenAndAmptType_MoistureDeficit" ) ;
				}
				return m_dictionaryGreenAndAmptType_MoistureDeficit ;
			}
		}

		private IDictionary HMIActiveTopologyIsActiveDictionary
		{
			get
			{
				if ( m_dictionaryHMIActiveTopologyIsActive == null )
				{
					m_dictionaryHMIActiveTopologyIsActive = GetFieldValues( "HMIActiveTopologyIsActive" ) ;
				}
				return m_dictionaryHMIActiveTopologyIsActive ;
			}
		}

		private IDictionary HMIGeometryDictionary
		{
			get
			{
				if ( m_dictionaryHMIGeometry == null )
				{
					m_dictionaryHMIGeometry = GetFieldValues( "HMIGeometry" ) ;
				}
				return m_dictionaryHMIGeometry ;
			}
		}

		private IDictionary HMIGeometryScaledAreaDictionary
		{
			get
			{
				if ( m_dictionaryHMIGeometryScaledArea == null )
				{
					m_dictionaryHMIGeometryScaledArea = GetFieldValues( "HMIGeometryScaledArea" ) ;
				}
				return m_dictionaryHMIGeometryScaledArea ;
			}
		}

		private IDictionary Hydrologic_ApplyGroundWaterDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_ApplyGroundWater == null )
				{
					m_dictionaryHydrologic_ApplyGroundWater = GetFieldValues( "Hydrologic_ApplyGroundWater" ) ;
				}
				return m_dictionaryHydrologic_ApplyGroundWater ;
			}
		}

		private IDictionary Hydrologic_AquiferNameDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_AquiferName == null )
				{
					m_dictionaryHydrologic_AquiferName = GetFieldValues( "Hydrologic_AquiferName" ) ;
				}
				return m_dictionaryHydrologic_AquiferName ;
			}
		}

		/// <summary>
		/// Loads Hydrologic_Area in the unit registered at the moment of the load; changing the
		/// unit later needs Hydrologic_AreaDispose before it takes effect.
		/// </summary>
		private IDictionary Hydrologic_AreaDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_Area == null )
				{
					m_dictionaryHydrologic_Area = GetFieldValues( "Hydrologic_Area" ) ;
				}
				return m_dictionaryHydrologic_Area ;
			}
		}

		private IDictionary Hydrologic_FixedSurfWaterDepthDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_FixedSurfWaterDepth == null )
				{
					m_dictionaryHydrologic_FixedSurfWaterDepth = GetFieldValues( "Hydrologic_FixedSurfWaterDepth" ) ;
				}
				return m_dictionaryHydrologic_FixedSurfWaterDepth ;
			}
		}

		private IDictionary Hydrologic_GroundwaterFlowCoefficientDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_GroundwaterFlowCoefficient == null )
				{
					m_dictionaryHydrologic_GroundwaterFlowCoefficient = GetFieldValues( "Hydrologic_GroundwaterFlowCoefficient" ) ;
				}
				return m_dictionaryHydrologic_GroundwaterFlowCoefficient ;
			}
		}

		private IDictionary Hydrologic_GroundwaterFlowExponentDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_GroundwaterFlowExponent == null )
				{
					m_dictionaryHydrologic_GroundwaterFlowExponent = GetFieldValues( "Hydrologic_GroundwaterFlowExponent" ) ;
				}
				return m_dictionaryHydrologic_GroundwaterFlowExponent ;
			}
		}

		private IDictionary Hydrologic_OutflowNodeDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_OutflowNode == null )
				{
					m_dictionaryHydrologic_OutflowNode = GetFieldValues( "Hydrologic_OutflowNode" ) ;
				}
				return m_dictionaryHydrologic_OutflowNode ;
			}
		}

		private IDictionary Hydrologic_ReceivingNodeDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_ReceivingNode == null )
				{
					m_dictionaryHydrologic_ReceivingNode = GetFieldValues( "Hydrologic_ReceivingNode" ) ;
				}
				return m_dictionaryHydrologic_ReceivingNode ;
			}
		}

		private IDictionary Hydrologic_SurfaceElevationDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_SurfaceElevation == null )
				{
					m_dictionaryHydrologic_SurfaceElevation = GetFieldValues( "Hydrologic_SurfaceElevation" ) ;
				}
				return m_dictionaryHydrologic_SurfaceElevation ;
			}
		}

		private IDictionary Hydrologic_SurfGwInteractionCoeffDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_SurfGwInteractionCoeff == null )
				{
					m_dictionaryHydrologic_SurfGwInteractionCoeff = GetFieldValues( "Hydrologic_SurfGwInteractionCoeff" ) ;
				}
				return m_dictionaryHydrologic_SurfGwInteractionCoeff ;
			}
		}

		private IDictionary Hydrologic_SurfWaterFlowCoefficientDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_SurfWaterFlowCoefficient == null )
				{
					m_dictionaryHydrologic_SurfWaterFlowCoefficient = GetFieldValues( "Hydrologic_SurfWaterFlowCoefficient" ) ;
				}
				return m_dictionaryHydrologic_SurfWaterFlowCoefficient ;
			}
		}

		private IDictionary Hydrologic_SurfWaterFlowExponentDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_SurfWaterFlowExponent == null )
				{
					m_dictionaryHydrologic_SurfWaterFlowExponent = GetFieldValues( "Hydrologic_SurfWaterFlowExponent" ) ;
				}
				return m_dictionaryHydrologic_SurfWaterFlowExponent ;
			}
		}

		/// <summary>
		/// The loaded dictionary holds whatever objects the reader returns; LossMethodType unboxes
		/// them to the enum when read.
		/// </summary>
		private IDictionary LossMethodTypeDictionary
		{
			get
			{
				if ( m_dictionaryLossMethodType == null )
				{
					m_dictionaryLossMethodType = GetFieldValues( "LossMethodType" ) ;
				}
				return m_dictionaryLossMethodType ;
			}
		}

		private IDictionary RainfallRunoff_StormEventIDDictionary
		{
			get
			{
				if ( m_dictionaryRainfallRunoff_StormEventID == null )
				{
					m_dictionaryRainfallRunoff_StormEventID = GetFieldValues( "RainfallRunoff_StormEventID" ) ;
				}
				return m_dictionaryRainfallRunoff_StormEventID ;
			}
		}

		private IDictionary RainfallRunoff_UseLocalRainfallDictionary
		{
			get
			{
				if ( m_dictionaryRainfallRunoff_UseLocalRainfall == null )
				{
					m_dictionaryRainfallRunoff_UseLocalRainfall = GetFieldValues( "RainfallRunoff_UseLocalRainfall" ) ;
				}
				return m_dictionaryRainfallRunoff_UseLocalRainfall ;
			}
		}

		private IDictionary RationalMethodType_RationalCCoefficientDictionary
		{
			get
			{
				if ( m_dictionaryRationalMethodType_RationalCCoefficient == null )
				{
					m_dictionaryRationalMethodType_RationalCCoefficient = GetFieldValues( "RationalMethodType_RationalCCoefficient" ) ;
				}
				return m_dictionaryRationalMethodType_RationalCCoefficient ;
			}
		}

		private IDictionary RunoffMethodTypeDictionary
		{
			get
			{
				if ( m_dictionaryRunoffMethodType == null )
				{
					m_dictionaryRunoffMethodType = GetFieldValues( "RunoffMethodType" ) ;
				}
				return m_dictionaryRunoffMethodType ;
			}
		}

		private IDictionary ScsCnType_CNDictionary
		{
			get
			{
				if ( m_dictionaryScsCnType_CN == null )
				{
					m_dictionaryScsCnType_CN = GetFieldValues( "ScsCnType_CN" ) ;
				}
				return m_dictionaryScsCnType_CN ;
			}
		}

		private IDictionary Hydrologic_TimeOfConcentrationDictionary
		{
			get
			{
				if ( m_dictionaryHydrologic_TimeOfConcentration == null )
				{
					m_dictionaryHydrologic_TimeOfConcentration = GetFieldValues( "Hydrologic_TimeOfConcentration" ) ;
				}
				return m_dictionaryHydrologic_TimeOfConcentration ;
			}
		}

		/// <summary>
		/// Same lazy pattern; SubareaRouting unboxes its entries to the enum type resolved from the
		/// global namespace.
		/// </summary>
		private IDictionary SubareaRoutingDictionary
		{
			get
			{
				if ( m_dictionarySubareaRouting == null )
				{
					m_dictionarySubareaRouting = GetFieldValues( "SubareaRouting" ) ;
				}
				return m_dictionarySubareaRouting ;
			}
		}

		private IDictionary TcDataListCountDictionary
		{
			get
			{
				if ( m_dictionaryTcDataListCount == null )
				{
					m_dictionaryTcDataListCount = GetFieldValues( "TcDataListCount" ) ;
				}
				return m_dictionaryTcDataListCount ;
			}
		}

		private IDictionary UnitHydrographMethodTypeDictionary
		{
			get
			{
				if ( m_dictionaryUnitHydrographMethodType == null )
				{
					m_dictionaryUnitHydrographMethodType = GetFieldValues( "UnitHydrographMethodType" ) ;
				}
				return m_dictionaryUnitHydrographMethodType ;
			}
		}

		/// <summary>
		/// The last of the lazily loaded per-field caches; it stays loaded until
		/// WaterQuality_CurbLengthDispose or Dispose.
		/// </summary>
		private IDictionary WaterQuality_CurbLengthDictionary
		{
			get
			{
				if ( m_dictionaryWaterQuality_CurbLength == null )
				{
					// Needs an open reader from Initialize; after Dispose, the lookup in
					// GetFieldValues fails.
					m_dictionaryWaterQuality_CurbLength = GetFieldValues( "WaterQuality_CurbLength" ) ;
				}
				return m_dictionaryWaterQuality_CurbLength ;
			}
		}

		#endregion
	}
}
