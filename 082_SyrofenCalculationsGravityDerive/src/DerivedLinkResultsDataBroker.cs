/*
 * Answers derived link result queries for a given element and scenario. GetValue prepares the
 * scenario's alternative IDs, picks a helper for the link's element type, then dispatches on the
 * field name. Length and slope come from the helper, while the 3D length is read from a stored
 * result field. Helpers are built from the domain data set on first use and kept for later
 * queries.
 */
using System;

using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.GravityDerived.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
	public class DerivedLinkResultsDataBroker : GenericLinkResultDataBroker 
	{
		/// <summary>
		/// Each helper field stays null until its property below first builds it.
		/// </summary>
		private PressurePipeHelper _pressurePipeHelper;
		private ConduitHelper _conduitHelper;
		private GutterHelper _gutterHelper;
		private ChannelHelper _channelHelper;
		private PondLinkHelper _pondLinkHelper;
		private LateralLinkHelper _LateralLinkHelper;

		/// <summary>
		/// Uses the default result record name; the second constructor lets a caller supply
		/// another.
		/// </summary>
		public DerivedLinkResultsDataBroker (GravityDerivedResultDataConnection resultDataConnection)
			:base (resultDataConnection, "DerivedLinkResults")
		{
		}

		public DerivedLinkResultsDataBroker (GravityDerivedResultDataConnection resultDataConnection, string resultRecord)
			: base (resultDataConnection, resultRecord)
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// Called first so the alternative IDs read by the unified length case belong to this
			// scenario.
			InitializeAlternativeIDs (scenarioID);

			LinkHelper linkHelper = GetLinkHelper(elementID);

			// Element types with no helper yield NaN rather than an error, whatever field was
			// asked for.
			if (linkHelper == null)
			{
				return double.NaN;
			}

			switch (fieldTypeName)
			{
				case "DerivedLinkResults_UnifiedLength" :
					return linkHelper.GetUnifiedLength(elementID, GeometryAltID, PhysicalAltID, TopologyAltID);
				case "DerivedLinkResults_Slope":
					return linkHelper.GetSlope(elementID, scenarioID);
				case "DerivedLinkResults_Pipe3DLength":
					// This case does not use the helper, but the link must still have a helper
					// type or NaN is returned above.
					IResultNonTimeVariantField pipe3DLengthField = ResultDataConnection.DomainDataSet.FieldManager.ResultField ("DerivedLinkResults_Pipe3DLength",
						"GravityDerivedEngine", "DerivedLinkResults") as IResultNonTimeVariantField;
					return pipe3DLengthField.GetValue(elementID, scenarioID);
				default:
					// An unknown field name for a supported link type throws instead of returning
					// NaN.
					throw new IndexOutOfRangeException ();
			}
		}

		protected LinkHelper GetLinkHelper(int elementID)
		{
			// The element's type ID is cast to DomainElementType; for example, any conduit ID maps
			// to the one shared ConduitHelper.
			switch ((DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
			{
				case DomainElementType.PressurePipeElementManager :
					return PressurePipe;
				case DomainElementType.ConduitElementManager :
					return Conduit;
				case DomainElementType.GutterLinkElementManager :
					return GutterHelper;
				case DomainElementType.ChannelElementManager :
					return ChannelHelper;
				case DomainElementType.PondRouteElementManager :
					return PondLinkHelper;
				case DomainElementType.LateralLinkElementManager :
					return LateralLinkHelper;
				default :
					return null;
			}
		}

		private PressurePipeHelper PressurePipe
		{
			get 
			{
				// Lazy creation, repeated for every helper below.
				if (_pressurePipeHelper == null)
				{
					_pressurePipeHelper = new PressurePipeHelper (ResultDataConnection.DomainDataSet);
				}
				return _pressurePipeHelper;
			}
		}

		private ConduitHelper Conduit
		{
			get 
			{
				if (_conduitHelper == null)
				{
					_conduitHelper = new ConduitHelper (ResultDataConnection.DomainDataSet);
				}
				return _conduitHelper;
			}
		}

		private GutterHelper GutterHelper
		{
			get 
			{
				if (_gutterHelper == null)
				{
					_gutterHelper = new GutterHelper (ResultDataConnection.DomainDataSet);
				}
				return _gutterHelper;
			}
		}

		private ChannelHelper ChannelHelper
		{
			get 
			{
				if (_channelHelper == null)
				{
					_channelHelper = new ChannelHelper (ResultDataConnection.DomainDataSet);
				}
				return _channelHelper;
			}
		}

		private PondLinkHelper PondLinkHelper
		{
			get
			{
				if (_pondLinkHelper == null)
				{
					_pondLinkHelper = new PondLinkHelper(ResultDataConnection.DomainDataSet);
				}
				return _pondLinkHelper;
			}
		}
		private LateralLinkHelper LateralLinkHelper
		{
			get
			{
				// Same lazy creation as the other helpers.
				if (_LateralLinkHelper == null)
				{
					_LateralLinkHelper = new LateralLinkHelper(ResultDataConnection.DomainDataSet);
				}
				return _LateralLinkHelper;
			}
		}
	}
}
