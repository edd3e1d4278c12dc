/*
 * Holds the station and elevation pairs of an irregular cross section and derives its width,
 * lowest point, equivalent circular diameter and an elevation-width curve from them. One of the
 * three loaders must run first. Each reads the pairs of a channel, gutter or cross-section node
 * from a domain collection in feet and replaces both arrays. The elevation-width curve is built on
 * first request by IrregularChannelElevationWidthConverter and then cached. Fewer than three pairs
 * add a notification to the list, but loading still goes on.
 */
using System;
using System.Collections;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using ModelingObjects = Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class ChannelCrossSectionData_Generic
	{
        int scenarioId;
		IList userNotificationList;
        /// <summary>
        /// Parallel arrays, one entry per station/elevation pair in collection order, both in feet.
        /// </summary>
        double[] positions;
        double[] elevations;

		/// <summary>
		/// Filled together by GetElevationWidthCurveFromPositionElevationCurve; null means the
		/// curve is not built yet.
		/// </summary>
		double[] sortedElevations = null;
		double[] widthAtElevations = null;

        #region constructor

		/// <summary>
		/// A null list is replaced by an empty ArrayList, so the loaders always have a list to add
		/// notifications to.
		/// </summary>
		public ChannelCrossSectionData_Generic(int scenarioId, IList userNotificationList)
		{
            this.scenarioId = scenarioId;

			if (userNotificationList != null)
				this.userNotificationList = userNotificationList;
			else
				this.userNotificationList = new ArrayList();
		}

        #endregion constructor

        #region Generate data

        /// <summary>
        /// Loads pairs from a collection the caller already holds; isGutter picks the gutter
        /// station and relative elevation fields instead of the irregular channel ones.
        /// </summary>
        public void SetDataForPrismaticChannel(ICollectionFieldListManager channelPosiElevLists, int prismaticChannelId, bool isGutter, bool inCalculation)
        {
            int numOfPairs = channelPosiElevLists.Count;
            if (numOfPairs < 3)
                Garvivik.Validation.LinkValidation.CreateNoStationElevationCurveNotification(scenarioId, prismaticChannelId, userNotificationList, inCalculation);
            positions = new double[numOfPairs];
            elevations = new double[numOfPairs];

            IField stationLis = null;
            IField elevationLis = null;
            if (!isGutter)
            {
                stationLis = channelPosiElevLists.Field("IrregularChannelCollection_Station");
                elevationLis = channelPosiElevLists.Field("IrregularChannelCollection_Elevation");
            }
            else
            {
                stationLis = channelPosiElevLists.Field("IrregularGutterCrossSection_Station"); ;
                elevationLis = channelPosiElevLists.Field("IrregularGutterCrossSection_RelativeElevation");
            }

            ((IUnitizedField)stationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)elevationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

            // Both fields were switched to feet just before, so the stored values are in feet.
            for (int i = 0; i < numOfPairs; i++)
            {
                positions[i] = (double)stationLis.GetValue(i);
                elevations[i] = (double)elevationLis.GetValue(i);
            }
        }
        /// <summary>
        /// Looks up the collection from the element's type. Channels and cross-section nodes use
        /// the channel fields and gutter links use the gutter fields. Any other type throws
        /// NotSupportedException, after the pair-count check has already run.
        /// </summary>
        public void SetDataForPrismaticChannel(Syrofen.Domain.IDomainDataSet domainDataSet, ModelingObjects.Dynamic.CxDataTypeObject_GenericCxType channelCrossEle, int prismaticChannelId, bool inCalculation)
        {
            int typeId = domainDataSet.DomainElementTypeID(prismaticChannelId);
            IDomainElementManager elementManager = domainDataSet.DomainElementManager(typeId);
            IField iChannelCollec = elementManager.DomainElementField("IrregularChannelCollection", "Physical");
            ICollectionFieldListManager channelPosiElevLists = iChannelCollec.GetValue(prismaticChannelId) as ICollectionFieldListManager;
            
            int numOfPairs = channelPosiElevLists.Count;
            if (numOfPairs < 3) 
                Garvivik.Validation.LinkValidation.CreateNoStationElevationCurveNotification(scenarioId, prismaticChannelId, userNotificationList, inCalculation);
            positions = new double[numOfPairs];
            elevations = new double[numOfPairs];

            IField stationLis = null;
            IField elevationLis = null;
            if (typeId == (int)DomainElementType.ChannelElementManager 
                || typeId == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                stationLis = channelPosiElevLists.Field("IrregularChannelCollection_Station");
                elevationLis = channelPosiElevLists.Field("IrregularChannelCollection_Elevation");
            }
            else if (typeId == (int)DomainElementType.GutterLinkElementManager)
            {
                stationLis = channelPosiElevLists.Field("IrregularGutterCrossSection_Station"); ;
                elevationLis = channelPosiElevLists.Field("IrregularGutterCrossSection_RelativeElevation");
            }
            if (stationLis == null && elevationLis == null)
                throw new NotSupportedException();

            ((IUnitizedField)stationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)elevationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

            for (int i = 0; i < numOfPairs; i++)
            {
                positions[i] = (double)stationLis.GetValue(i);
                elevations[i] = (double)elevationLis.GetValue(i);
            }
        }

        /// <summary>
        /// Always reads the irregular channel fields and always reports a short curve as part of a
        /// calculation.
        /// </summary>
        public void SetDataForCrossSectionNode(ModelingObjects.Dynamic.DomainNetworkElementInput networkinput, int crossNodeId)
        {
            int typeId = networkinput.DomainDataSet.DomainElementTypeID(crossNodeId);
            IDomainElementManager elementManager = networkinput.DomainDataSet.DomainElementManager(typeId);
			IField iChannelCollec = elementManager.DomainElementField("IrregularChannelCollection", "Physical");
            ICollectionFieldListManager channelPosiElevLists = (ICollectionFieldListManager)iChannelCollec.GetValue(crossNodeId);
            
            int numOfPairs = channelPosiElevLists.Count;
            if (numOfPairs < 3) 
                Garvivik.Validation.LinkValidation.CreateNoStationElevationCurveNotification(scenarioId, crossNodeId, userNotificationList, true);
            positions = new double[numOfPairs];
            elevations = new double[numOfPairs];

            IField stationLis = channelPosiElevLists.Field("IrregularChannelCollection_Station");
            IField elevationLis = channelPosiElevLists.Field("IrregularChannelCollection_Elevation");

			((IUnitizedField)stationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)elevationLis).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

            for (int i = 0; i < numOfPairs; i++)
            {
                positions[i] = (double)stationLis.GetValue(i);
                elevations[i] = (double)elevationLis.GetValue(i);
            }
        }
        #endregion Generate data

        int NumOfPairs
        {
            get { return positions.Length; }
        }

        /// <summary>
        /// Span from the first to the last station, e.g. stations 0, 5 and 10 give 10; it needs the
        /// stations in order and at least one pair, since empty arrays throw
        /// IndexOutOfRangeException.
        /// </summary>
        public double Width
        {
            get { return positions[NumOfPairs - 1] - positions[0]; }
        }

        public double TrsitionLength
        {
            get { return Width; }
        }

        public double EquivalentDiameter
        {
            get { return CalculateDiameter(); }
        }

		/// <summary>
		/// Linear scan that returns double.MaxValue when there are no pairs.
		/// </summary>
		public double LowestElevation
		{
			get
			{
				double lowestElev = double.MaxValue;
				for (int i=0; i<elevations.Length; i++)
				{
					if (elevations[i] < lowestElev)
						lowestElev = elevations[i];
				}

				return lowestElev;
			}
		}

		/// <summary>
		/// Diameter of a circle with the same area as the section filled to the lower of its two
		/// end elevations. The area is summed by the trapezoid rule over depths below that level.
		/// The first point's depth is taken as zero, and points above the level count as negative
		/// depth; a negative total becomes zero. Example: stations 0, 5, 10 with elevations 10, 5,
		/// 10 give level 10, area 12.5 + 12.5 = 25 and diameter 2 * sqrt(25/pi), about 5.64.
		/// </summary>
		private double CalculateDiameter()
		{
			double maxElev = elevations[0]> elevations[NumOfPairs-1]? elevations[NumOfPairs-1]:elevations[0];
			double area = 0;
			double preDepth = 0;
			for (int i=1; i<NumOfPairs; i++)
			{
				double depth = maxElev - elevations[i];
				area = area + (preDepth + depth)*(positions[i] - positions[i-1])/2;

				preDepth = depth;	
			}

			if (area < 0)
				area = 0;

			return 2 * Math.Sqrt(area / Math.PI);
		}

		/// <summary>
		/// Returns the cached curve shifted so its lowest elevation equals the invert; e.g. 3, 4, 6
		/// with invert 100 become 100, 101, 103. Both outputs are the cached arrays themselves, so
		/// the shift is stored in the cache and callers share the arrays. A repeat call takes the
		/// offset from the already shifted values, so it still lands on the requested invert.
		/// </summary>
		public void GetElevationWidthCurve(out double[] elevs, out double[] widths, double invertElevationInFeet)
		{
			if (sortedElevations == null)
				GetElevationWidthCurveFromPositionElevationCurve();

			elevs = sortedElevations;

			double lowestElevInFeet = elevs[0];
			for (int i=1; i<elevs.Length; i++)
			{
				if (lowestElevInFeet > elevs[i])
					lowestElevInFeet = elevs[i];
			}

			for (int i=0; i<elevs.Length; i++)
				elevs[i] += invertElevationInFeet - lowestElevInFeet;
			
			widths = widthAtElevations;
		}

        /// <summary>
        /// Builds the cached curve if needed, the same work the first GetElevationWidthCurve call
        /// does.
        /// </summary>
        public int NumberOfElevationWidthParis
        {
            get
            {
                if (sortedElevations == null)
                    GetElevationWidthCurveFromPositionElevationCurve();

                return sortedElevations.Length;
            }
        }


		/// <summary>
		/// The cache is built from whatever pairs are loaded at the time of the first request.
		/// </summary>
		private void GetElevationWidthCurveFromPositionElevationCurve()
		{
			IrregularChannelElevationWidthConverter ewConverter = new IrregularChannelElevationWidthConverter(positions, elevations);
			ewConverter.GetElevationWidthCurve(out sortedElevations, out widthAtElevations);
		}
	}
}
