/*
 * For each service-area feature, sums the usage of the point billing meters inside it, split by
 * demand type, into a node result keyed by the area's node field. The Initialize methods store the
 * two layers, the field names and an optional validation delegate. Run reaches this class through
 * the base Run and RunImpl, after InitializeEngineImp has prepared the fields. The service-area
 * and meter layers act as cursors advanced by MoveNext. The meter cursor is narrowed by one
 * BeginFilter/EndFilter pair per area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

using Syrofen.Domain;
using Syrofen.LoadBuilder;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	public partial class BillingMeterAggregationEngine : 
		LoadBuildDemandEngineMethodBase
	{
		public void InitializeServiceArea( IDataLayer serviceAreaLayer, string nodeField)
		{
			m_serviceAreaLayer		= serviceAreaLayer;
			m_nodeField				= nodeField;
		}

		public void InitializeBillingMeter( IDataLayer billingMeterLayer, string meterIDField, string usageTypeField, string usageField, UnitConversionManager.UnitIndex unit )
		{
			m_billingMeterLayer		= billingMeterLayer;
			// The type field is kept only if it is set and exists on the meter layer. Otherwise it
			// stays null, GetUniqueTypes falls back to a single default name, and every meter is
			// counted under that one type.
			if ( usageTypeField != null && billingMeterLayer.FieldExists ( usageTypeField ) )
				m_usageTypeField	= usageTypeField;
			m_meterIDField			= meterIDField;
            // An empty name is stored as null, so Run adds 0.0 for each meter and
            // SetUpSpatialFilter leaves the field out of its list.
            m_usageField = string.IsNullOrEmpty(usageField) ? null : usageField;
		}

		public void InitializeBillingMeterLayerValidation( DataLayerDelegate billingMeterLayerValidation )
		{
			m_delegateBillingMeterLayerValidation = billingMeterLayerValidation;
		}

		public override void Dispose()
		{
			m_serviceAreaLayer	= ( IDataLayer ) Dispose ( m_serviceAreaLayer );
			m_billingMeterLayer = ( IDataLayer ) Dispose ( m_billingMeterLayer );
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool Run ( LoadBuildDemandResult pResult )
		{
			// The progress task gets one step per service area, matching the one
			// CalculationUpdateStep call per loop pass.
			int count = m_serviceAreaLayer.FeatureCount;
			CalculationStarted( count );
			// Each type's position in this array becomes the DemandTypeIndex of every pair built
			// below, and the slot index in each node's array.
			string[] demandTypes = GetUniqueTypes(m_billingMeterLayer, m_usageTypeField);
			string uniqueDemandTypeName = demandTypes[0];

			pResult.Begin();
			
			// This must run before any AddNodeResult, which indexes the result's demand type array
			// by each pair's DemandTypeIndex.
			pResult.InitializeDemandTypes ( demandTypes );
			if ( m_serviceAreaLayer.MoveNext() )
			{
				do
				{
					bool cancel = false;
					// On abort Run returns false, so the base Run does not mark the result
					// successful.
					CalculationUpdateStep(ref cancel);
					if ( cancel) 
						return false;


					int nodeID = m_serviceAreaLayer.GetInt32Value ( m_nodeField );

					// Contains limits the meter cursor to meters inside the current area polygon.
					// For this relation SetUpSpatialFilter builds no where-string.
					m_billingMeterLayer.BeginFilter ( SetUpSpatialFilter(this.m_serviceAreaLayer, SpatialFilterRelationType.Contains) , true );

					// There is one slot per demand type, created only when a meter of that type is
					// met. Empty slots stay null, and AddNodeResult skips them.
					LoadBuildDemandResultPair[] demandResults = new LoadBuildDemandResultPair[demandTypes.Length];

					// The node result holds this same array, so the sums added in the loop below
					// appear in it.
					LoadBuildNodeResult rLoadBuildNodeResult = new LoadBuildNodeResult(nodeID, demandResults, pResult);

					if ( m_billingMeterLayer.MoveNext() )
					{
						do 
						{
							// In a do-while, continue jumps to the MoveNext condition, so skipped
							// meters still advance the cursor.
							if( m_billingMeterLayer.ShapeType != DomainElementShapeType.Point )
								continue;

							if ( MeterIsValid(m_billingMeterLayer) == false )
								continue;
							
							object meterIDObj = m_meterIDField != null ? m_billingMeterLayer.GetInt32Value( m_meterIDField ) : null;
							if ( meterIDObj != null )
							{
								// If the same meter ID turns up under two areas, the later area's
								// node ID overwrites the earlier one.
								pResult.MeterIDToNodeIDMap[meterIDObj] = nodeID;
							}

							object objDemandType;
							if ( null != m_usageTypeField )
								objDemandType = m_billingMeterLayer.GetObjectValue( m_usageTypeField );
							else
								objDemandType = uniqueDemandTypeName ;

							if ( null == objDemandType || objDemandType is System.DBNull ) 
								continue;
								
							string strDemandType = objDemandType.ToString();

							int demandTypeIndex = Array.IndexOf(demandTypes, strDemandType);

							// With no usage field, each matching meter adds 0.0 but still creates
							// its type's pair.
							double demand = m_usageField != null ? m_billingMeterLayer.GetDoubleValue ( m_usageField ) : 0.0;

							if ( Double.IsNaN ( demand ) )
								continue;

							// Example: two meters of type index 1 with usage 3.0 and 4.5 create
							// the pair at 0.0, and its LocalDemand then becomes 7.5.
							if ( demandResults[demandTypeIndex] == null)
								demandResults[demandTypeIndex] = new LoadBuildDemandResultPair ( 0.0, demandTypeIndex, nodeID, pResult );
							demandResults[demandTypeIndex].LocalDemand += demand ;

						}while(m_billingMeterLayer.MoveNext());
					}

						
					// The node result is added even when no meter matched. All its slots are then
					// null, and it adds no pairs or consumption.
					pResult.AddNodeResult( rLoadBuildNodeResult );

					this.m_billingMeterLayer.EndFilter();
				}
				while ( m_serviceAreaLayer.MoveNext() );
			}

			// End turns the lists gathered since Begin into the result's NodeResults and
			// NodeDemandResults arrays.
			pResult.End();
			CalculationFinished();
      
			return true;
		}

		protected override void InitializeEngineImp()
		{
			m_serviceAreaLayer.InitializeDataLater ( m_nodeField );
			m_billingMeterLayer.InitializeDataLater ( m_meterIDField  );
		}

		/// <summary>
		/// The field list names whichever of the meter ID, usage and usage type fields are set. A
		/// where-string is built only for Intersects, for example "USAGE &gt;= 0.0" for a usage
		/// field named USAGE.
		/// </summary>
		private SpatialFilterContext SetUpSpatialFilter(IDataLayer polygonLayer, SpatialFilterRelationType relationType)
		{
			string filterString = null;

			if (relationType == SpatialFilterRelationType.Intersects)
			{
				filterString = string.Format(CultureInfo.InvariantCulture, "{0} >= 0.0", m_usageField);
			}

			IList<string> linePointFieldsList = new List<string>();

			if (!string.IsNullOrEmpty(m_meterIDField))
			{
				linePointFieldsList.Add(m_meterIDField);
			}
			if (!string.IsNullOrEmpty(m_usageField))
			{
				linePointFieldsList.Add(m_usageField);
			}
			if (!string.IsNullOrEmpty(m_usageTypeField))
			{
				linePointFieldsList.Add(m_usageTypeField);
			}

			return new SpatialFilterContext(polygonLayer, relationType, filterString, linePointFieldsList);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool MeterIsValid ( IDataLayer billingMeterLayer )
		{
			// With no delegate set, every meter counts as valid.
			DataLayerDelegate layerValidationDelegate = m_delegateBillingMeterLayerValidation;

			if ( layerValidationDelegate != null && !layerValidationDelegate(billingMeterLayer) )
					return false;

			return true;
		}

		private IDataLayer m_serviceAreaLayer;
		private IDataLayer m_billingMeterLayer;
		private string m_nodeField;
		private string m_usageTypeField;
		private string m_usageField;
		private string m_meterIDField;
		private DataLayerDelegate m_delegateBillingMeterLayerValidation;
	}
}
