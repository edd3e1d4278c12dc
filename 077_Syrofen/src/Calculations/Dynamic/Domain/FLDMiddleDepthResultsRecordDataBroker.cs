/*
 * Reports the water depth at the middle section of a conduit, for one time step, over time, or for
 * many links at once. Depth is derived, not read. The middle-section "Elevation" result from the
 * scenario's output reader, minus the link's middle elevation from FLDResultLibrary, is clamped to
 * the range 0 to the closed-link rise. The single-value, series and batch paths each apply this
 * clamp. Min/max requests for middle-section depth are handed to FLDResultLibrary.
 */
#region Using Directives

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;

#endregion

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDMiddleDepthResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		/// <summary>
		/// Indices returned by FieldCache.AddField when the constructor registers the conduit
		/// physical-alternative invert fields.
		/// </summary>
		private readonly int UPSTREAM_INVERT_FLD;
		private readonly int DOWNSTREAM_INVERT_FLD;

		public FLDMiddleDepthResultsRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "MiddleDepthResults" )
		{
			UPSTREAM_INVERT_FLD = base.FieldCache.AddField("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			DOWNSTREAM_INVERT_FLD = base.FieldCache.AddField("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleDepthResults_DepthMiddle":
					{
						// The middle elevation is fetched per call through GetMiddleElevation
						// before GetDepth reads the result. For example, an HGL of 102.3, an
						// elevation of 100.0 and a rise of 1.5 give 1.5.
						double depth = GetDepth(reader, elementID, scenarioID, timeStep, "MiddleHydraulicGradeResults_HydraulicGradeMiddle", GetMiddleElevation(elementID, scenarioID));
						return System.Math.Max( depth, 0 );
					}
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			else
			{
				return double.NaN;
			}
		}

		public override System.Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			
			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "MiddleDepthResults_DepthMiddle":
						return GetDepthOverTime(reader, elementID, scenarioID, "MiddleHydraulicGradeResults_HydraulicGradeMiddle", GetMiddleElevation(elementID, scenarioID));
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			return this.NaNDoubleArray(scenarioID);
		}

		#region Optimized GetValuesForValidElementIDs
		/// <summary>
		/// Batch path for one time step. Elevations are gathered per ID, all middle-section results
		/// are read in one reader call, and the two are combined per ID. Field names other than the
		/// depth field fall back to the base implementation.
		/// </summary>
		protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			switch (fieldTypeName)
			{
				case "MiddleDepthResults_DepthMiddle":
				{
					IHmIDToDoubleDictionary middleElevations = GetMiddleElevationsForLinkIDs(elementIDs, scenarioID);
					IHmIDToDoubleDictionary middleHGLs = reader.LinkResults.GetDoubleLinkResults(
						timeStep, 
						elementIDs, 
						SectionResultFields.Elevation, 
						SectionPositions.MiddleSection);

					// Both dictionaries are keyed by the same elementIDs, so
					// GetDepthsForElementIDs can index them directly for each ID.
					return GetDepthsForElementIDs(middleElevations, middleHGLs, elementIDs, scenarioID);
				}
				default:
					return base.GetValuesForValidElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			} // end switch
		}

		private IHmIDToDoubleDictionary GetDepthsForElementIDs(IHmIDToDoubleDictionary middleElevations, IHmIDToDoubleDictionary middleHGLs, HmIDCollection elementIDs, int scenarioID)
		{
			IHmIDToDoubleDictionary result = new HmIDToDoubleHashtable(elementIDs.Count);

			foreach (int id in elementIDs)
			{
				// The conduit rise is looked up for each element, so every ID in elementIDs must
				// be known to FLDResultLibrary.GetClosedLinkRise.
				double middleRENDATIA = middleHGLs[id];
				double middleElevation = middleElevations[id];
				double conduitRise = FLDResultLibrary.GetClosedLinkRise(this.FLDResultDataConnection, scenarioID, id);
				result.Add(id, ComputeDepth(middleRENDATIA, middleElevation, conduitRise));
			}

			return result;
		}


		#endregion

		/// <summary>
		/// Returns true only for the two middle-section depth field names, with max and min filled
		/// by the library. Any other name returns false and leaves the ref values as the caller
		/// passed them.
		/// </summary>
		protected override bool GetMinMaxValues( int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs, ref double max, ref double min )
		{
			bool returnValue = false;

			if( fieldTypeName == "SectionalLinkResults_MiddleSection_Depth" || 
				fieldTypeName == "MiddleDepthResults_DepthMiddle" )
			{
				returnValue = this.GetDepthMinMax( scenarioID, ids, SectionPositions.MiddleSection, out max, out min );
			}

			return returnValue;
		}

		private double GetDepth(DWOutputReader reader, int elementID, int scenarioID, int timeStep, string rendatiaFieldName, double elevation)
		{
			double depthValue = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, 
				SectionResultFields.Elevation,
				SectionPositions.MiddleSection);

			double conduitRise = FLDResultLibrary.GetClosedLinkRise(this.FLDResultDataConnection, scenarioID, elementID);
			return ComputeDepth(depthValue, elevation, conduitRise);
		}

		/// <summary>
		/// Applies the same clamp as ComputeDepth to every time step, against an elevation and rise
		/// fixed for the whole series. The returned array is a new one, not the reader's.
		/// </summary>
		private double[] GetDepthOverTime(DWOutputReader reader, int elementID, int scenarioID, string rendatiaFieldName, double elevation)
		{
			double[] depthValues = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, 
				SectionResultFields.Elevation,
				SectionPositions.MiddleSection);

			double conduitRise = FLDResultLibrary.GetClosedLinkRise(this.FLDResultDataConnection, scenarioID, elementID );
			double[] heightValues = new double[depthValues.Length];
			for (int i = 0; i < depthValues.Length; i++)
			{
				heightValues[i] = depthValues[i] - elevation;
				if (heightValues[i] > conduitRise)
				{
					heightValues[i] = conduitRise;
				}
				else if (heightValues[i] < 0)
				{
					heightValues[i] = 0;
					depthValues[i] = elevation;
				}
			}
			
			return heightValues;
		}

		/// <summary>
		/// Clamps the head above the elevation into the range 0 to conduitRise. For example, an HGL
		/// of 99.0 over an elevation of 100.0 gives -1.0, which becomes 0.
		/// </summary>
		private double ComputeDepth(double rendatia, double elevation, double conduitRise)
		{
			double depthValue = rendatia - elevation;
			if(depthValue > conduitRise)
			{
				depthValue = conduitRise;
			}
			else if(depthValue < 0)
			{
				depthValue = 0;
			}
			return depthValue;
		}

		/// <summary>
		/// Always reports success; the library alone fills max and min.
		/// </summary>
		private bool GetDepthMinMax(int scenarioID, HmIDCollection ids, SectionPositions section, out double max, out double min )
		{
			FLDResultLibrary.GetDepthMinMax(this.FLDResultDataConnection, scenarioID, ids, section, out max, out min );

			return true;
		}

		private double GetMiddleElevation(int linkID, int scenarioID)
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			return FLDResultLibrary.GetLinkMiddleElevation(reader, linkID);
		}

		private IHmIDToDoubleDictionary GetMiddleElevationsForLinkIDs(HmIDCollection elementIDs, int scenarioID)
		{
			// One reader lookup serves all IDs. Each ID is added once, so duplicate IDs in
			// elementIDs would make Add fail if the hashtable rejects repeated keys.
			IHmIDToDoubleDictionary middleElevations = new HmIDToDoubleHashtable();
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			foreach (int id in elementIDs)
			{
				middleElevations.Add(id, FLDResultLibrary.GetLinkMiddleElevation(reader, id));
			}
			return middleElevations;
		}

		/// <summary>
		/// The library takes the upstream invert first, while this method's out parameters list
		/// downstream first. The two wrappers below pass them in this method's order.
		/// </summary>
		private void GetInvertElevationsInFeet(int elementID, int scenarioID, out double downstreamInvert, out double upstreamInvert)
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
			FLDResultLibrary.GetStartAndStopSectionInverts( reader, elementID, out upstreamInvert, out downstreamInvert );
		}

		private double GetUpstreamInvertElevationInFeet(int elementID, int scenarioID)
		{
			double upstreamInvert;
			double downstreamInvert;
			GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert );
			return upstreamInvert;
		}

		private double GetDownstreamInvertElevationInFeet(int elementID, int scenarioID)
		{
			double upstreamInvert;
			double downstreamInvert;
			GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert );
			return downstreamInvert;
		}

	}
}
