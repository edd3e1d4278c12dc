/*
 * Writes a headwall as one SWMM JUNCTIONS row, with its invert taken from the headwall invert
 * elevation and its maximum depth taken from either the rise of its cross-section or its ground
 * elevation. The rise comes from the conduit catalog for catalog cross-sections and from the
 * user-entered channel geometry otherwise. After the row is filled, the headwall id is added to
 * the builder's Manholes, an upstream-pond user notification may be raised, node coordinates are
 * set from the element geometry, and loads are applied.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.StormSewer;
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class HeadwallAsCrossSectionSwmmInputAdapter
		: HeadwallSwmmInputAdapterBase
	{
		
		public HeadwallAsCrossSectionSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder)
		{
			
		}

		public override void BuildSwmmInputSections()
		{
			ResetState();

			SwmmJunctionInputSection junctionSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");

			SwmmInputRow junctionRow = junctionSection.NewInputRow();

			// The bottom is cached on CurrentNodeCache because the top elevation and MaxDepth
			// below are both derived from it.
			CurrentNodeCache.BottomElevation = (double)HeadwallDataChunk.GetValue("Physical_InvertElevation", CurrentID);

			GeometryPoint currLocation;
			if ((bool)HeadwallDataChunk.GetValue("Physical_HeadwallHasCrossSection", CurrentID))
			{
				ConduitTypeEnum HeadwallCrossSectionType = (ConduitTypeEnum)HeadwallDataChunk.GetValue("CrossSectionType", CurrentID);
				// For example, an invert of 100 ft and a rise of 4 ft give a top of 104 ft and a
				// MaxDepth of 4 ft; when the rise cannot be resolved it is 0, so MaxDepth is 0.
				double height = (HeadwallCrossSectionType == ConduitTypeEnum.CatalogConduit) ? GetCatalogRise() : GetUserDefinedRise();

				CurrentNodeCache.TopElevation = CurrentNodeCache.BottomElevation + height;
			}
			else
			{
				// With no cross-section, the ground elevation is the top, so an invert of 95 ft
				// and a ground of 102 ft give a MaxDepth of 7 ft.
				CurrentNodeCache.TopElevation = (double)HeadwallDataChunk.GetValue("Physical_GroundElevation", CurrentID);
			}
            junctionRow.SetValue("Name",			GetSwmmElementLabel());
			// Elevations and depths are given in feet and converted to the input file's unit
			// system when written.
			junctionRow.SetValue("Invert",			CurrentNodeCache.BottomElevation,	Unit.Feet, InputFile.UnitSystem);
			junctionRow.SetValue("MaxDepth",		CurrentNodeCache.TopElevation - CurrentNodeCache.BottomElevation, Unit.Feet, InputFile.UnitSystem);
			junctionRow.SetValue("InitialDepth",	"0"); //Not used.
			junctionRow.SetValue("SurchargeDepth",	"0"); //Not used.
			junctionRow.SetValue("PondedArea",		"0");
			Builder.Manholes.Add(IDomainElement.Id);
			junctionRow.Description = IDomainElement.Label;
			MakeSureNoPond();

			currLocation = (GeometryPoint)NodeDataChunk.GetValue("HMIGeometry", CurrentID);
			SetCoordinatesForNode(currLocation);
           
			// apply this qtot to junction.
			ApplyLoads();
        }

		/// <summary>
		/// Trapezoidal sections use the stored channel depth, and generic sections use the spread
		/// of their point elevations, so points at 10, 12 and 15 give 5; any other type gives 0.
		/// </summary>
		private double GetUserDefinedRise()
		{
			CxDataTypeEnum cxType = (CxDataTypeEnum)HeadwallDataChunk.GetValue("CxDataType", CurrentID);
			switch (cxType)
			{			
				case CxDataTypeEnum.TrapizoidalCxType:
					return (double)HeadwallDataChunk.GetValue("TrapizoidalCxType_CxChannelDepth", CurrentID);					
				
				case CxDataTypeEnum.GenericCxType:
					ICollectionFieldListManager irregularChannels = 
						(ICollectionFieldListManager) HeadwallDataChunk.GetValue("IrregularChannelCollection", CurrentID);
					int numberOfPoints = irregularChannels.Count;
					// With no points, 0 is returned instead of the difference of the two starting
					// sentinels.
					if (numberOfPoints == 0)
					{
						return 0.0;
					}
					double minElev = double.MaxValue;
					double maxElev = double.MinValue;
					for (int i = 0; i < numberOfPoints ; i++)
					{
						double elevation = (double)irregularChannels.Field("IrregularChannelCollection_Elevation").GetValue(i);
						minElev = Math.Min(elevation, minElev);
						maxElev = Math.Max(elevation, maxElev);
					}
					return maxElev - minElev;
			}
			return 0.0;
		}


		/// <summary>
		/// Returns 0 when no catalog id is set, when a closed rectangular class does not list the
		/// chosen size, or when the class has some other shape; irregular classes use the
		/// class-wide rise.
		/// </summary>
		private double GetCatalogRise()
		{
			int? conduitCatalogID = (int?)HeadwallDataChunk.GetValue("CatalogCrossSectionType_CatalogConduitID", CurrentID);

			if (conduitCatalogID != null)
			{
				string conduitSize = (string)HeadwallDataChunk.GetValue("CatalogCrossSectionType_CatalogConduitSIze", CurrentID);
				ConduitCatalogClass chosenCatalogClass = SwmmDataHelper.Instance.DataLoaderFactory.GetConduitCatalogDataLoader().GetCatalogClass((int)conduitCatalogID);

				switch (chosenCatalogClass.ConduitShape)
				{
					case CatalogConduitShapeEnum.RectangularClosed:
						if (!chosenCatalogClass.ContainsSize(conduitSize))
						{
							return 0;
						}
						return chosenCatalogClass[conduitSize].Rise;
							
					case CatalogConduitShapeEnum.IrregularShape:
						return chosenCatalogClass.IrregularChannelRise;
				}
			}
			return 0;
		}

		private void MakeSureNoPond()
		{
			// The pond id is looked up by the element's own id.
			int? pondID = (int?)HeadwallDataChunk.GetValue("Physical_UpstreamPondID", IDomainElement.Id);

			if (pondID == null)
				return;

			int intPondID = (int)pondID;
            // The notification is raised only when the referenced pond exists in the data set and
            // is active for the run; it is applied without running validation.
            if (DynamicDomainDataSet.Exists(intPondID) && SwmmDataHelper.Instance.IsDomainElementActive(intPondID))
				SwmmValidatorLibrary.Instance[MessageKeys.UprphpondXset0fMdeOnXNotXmodeledXAsXaXpond7779].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", IDomainElement.Id, (int)DomainElementType.Headwall, null, new string[0]));
		}

	}
}
