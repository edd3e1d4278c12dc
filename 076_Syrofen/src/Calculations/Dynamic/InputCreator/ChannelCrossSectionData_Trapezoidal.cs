/*
 * Holds the bottom width, side slopes, depth and bottom elevation of a trapezoidal section and
 * derives its top width, transition length and equivalent diameter. Five loaders fill these from a
 * gutter link, the domain fields of a channel or cross-section node, a conduit shape object, or
 * conduit input. Each loader overwrites only the fields it reads. Only the two domain-field
 * loaders set the bottom elevation, which otherwise keeps its earlier value, or zero.
 */
using System;
using Syrofen.Support;
using Syrofen.Domain;
using ModelingObjects = Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class ChannelCrossSectionData_Trapezoidal
	{
        double bottomWidth;
        double leftSideSlope;
        double rightSideSlope;
		double depth;
        double bottomElevation; 

        #region constructor

        public ChannelCrossSectionData_Trapezoidal()
        {
            //do nothing
        }

        #endregion constructor

        #region Generate data

        /// <summary>
        /// Depth is taken from the gutter's maximum depth.
        /// </summary>
        public void SetDataForPrismaticChannel(ModelingObjects.Dynamic.GutterLinkElement channelCrossEle, int prismaticChannelId)
		{
            bottomWidth = channelCrossEle.BottomWidth;
            leftSideSlope = channelCrossEle.LeftSideSlope;
            rightSideSlope = channelCrossEle.RightSideSlope;
            depth = channelCrossEle.MaxGutterDepth; 

		}

		/// <summary>
		/// The slope fields are switched to horizontal-per-vertical units before reading, so
		/// TopWidth can multiply them by depth directly; width, elevation and depth are read
		/// without setting a unit.
		/// </summary>
		public void SetDataForPrismaticChannel(int prismaticChannelId, IDomainDataSet domainDataSet)
		{
			int typeId = domainDataSet.DomainElementTypeID(prismaticChannelId);
			IDomainElementManager elementManager = domainDataSet.DomainElementManager(typeId);

			IUnitizedField leftSlopeField = (IUnitizedField)elementManager.DomainElementField("TrapizoidalCxType_CxLeftSideSlope", "Physical");
			leftSlopeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.HorizontalPerVertical;

			IUnitizedField rightSlopeField = (IUnitizedField)elementManager.DomainElementField("TrapizoidalCxType_CxRightSideSlope", "Physical");
			rightSlopeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.HorizontalPerVertical;		

			bottomWidth = (double)elementManager.DomainElementField("TrapizoidalCxType_CxBottomWidth", "Physical").GetValue(prismaticChannelId);
            bottomElevation = (double)elementManager.DomainElementField("Physical_InvertElevation", "Physical").GetValue(prismaticChannelId);
			leftSideSlope = leftSlopeField.GetDoubleValue(prismaticChannelId);
			rightSideSlope = rightSlopeField.GetDoubleValue(prismaticChannelId);
			depth = (double)elementManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical").GetValue(prismaticChannelId);		
		}

        /// <summary>
        /// Same reads as the domain-field channel loader, keyed by the cross-section node id.
        /// </summary>
        public void SetDataForCrossSectionNode(ModelingObjects.Dynamic.DomainNetworkElementInput networkinput, int crossNodeId)
        {
			int typeId = networkinput.DomainDataSet.DomainElementTypeID(crossNodeId);
			IDomainElementManager elementManager = networkinput.DomainDataSet.DomainElementManager(typeId);
			
			IUnitizedField leftSlopeField = (IUnitizedField)elementManager.DomainElementField("TrapizoidalCxType_CxLeftSideSlope", "Physical");
			leftSlopeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.HorizontalPerVertical;

			IUnitizedField rightSlopeField = (IUnitizedField)elementManager.DomainElementField("TrapizoidalCxType_CxRightSideSlope", "Physical");
			rightSlopeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.HorizontalPerVertical;		

			bottomWidth = (double)elementManager.DomainElementField("TrapizoidalCxType_CxBottomWidth", "Physical").GetValue(crossNodeId);
			bottomElevation = (double)elementManager.DomainElementField("Physical_InvertElevation", "Physical").GetValue(crossNodeId);
			leftSideSlope = leftSlopeField.GetDoubleValue(crossNodeId);
			rightSideSlope = rightSlopeField.GetDoubleValue(crossNodeId);
			depth = (double)elementManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical").GetValue(crossNodeId);
        }

		/// <summary>
		/// Depth is the rise passed in, not a value of the shape object.
		/// </summary>
		public void SetDataForPrismaticChannel(ModelingObjects.Dynamic.ConduitShapeObject_TrapezoidalChannelType trapezoidalShapeObj, int conduitId, double rise)
		{
			bottomWidth = trapezoidalShapeObj.TrapezoidalChannelType_BaseWidth;
			leftSideSlope = trapezoidalShapeObj.TrapezoidalChannelType_LeftSideSlope;
			rightSideSlope = trapezoidalShapeObj.TrapezoidalChannelType_RightSideSlope;
			depth = rise;
		}

		/// <summary>
		/// Every value comes from the conduit input for the given id, with the conduit rise as
		/// depth.
		/// </summary>
		public void SetDataForConduitChannel(ModelingObjects.Dynamic.DomainNetworkElementInput networkinput, int conduitId)
		{
			bottomWidth = networkinput.ConduitElementInput().TrapezoidalChannelType_BaseWidth(conduitId);
			leftSideSlope = networkinput.ConduitElementInput().TrapezoidalChannelType_LeftSideSlope(conduitId);
			rightSideSlope = networkinput.ConduitElementInput().TrapezoidalChannelType_RightSideSlope(conduitId);
			depth = networkinput.ConduitElementInput().ConduitRise(conduitId);		
		}

        #endregion Generate data

        #region Properties

        public double BottomWidth
        {
            get { return bottomWidth; }
        }
        public double LeftSideSlope
        {
            get { return leftSideSlope; }
        }
        public double RightSideSlope
        {
            get { return rightSideSlope; }
        }

        public double BottomElevation
        {
            get { return bottomElevation; }
        }

		public double TransitionLength
		{
			get { return TopWidth; }
		}

		/// <summary>
		/// Trapezoid area over pi gives a circle of equal area; e.g. bottom 4, slopes 2 and 2 and
		/// depth 1 give top width 8, area 6 and diameter 2 * sqrt(6/pi), about 2.76.
		/// </summary>
		public double EquivalentDiameter
		{
			get 
			{
				double area = (BottomWidth+TopWidth)*Depth/2;
				return 2*Math.Sqrt(area / Math.PI);
			}
		}

		public double Depth
		{
			get { return depth; }
		}


        /// <summary>
        /// Each side spreads horizontally by its slope times the depth, so the example above gives
        /// 4 + 2 * 1 + 2 * 1 = 8.
        /// </summary>
        public double TopWidth
        {
            get
            {
                return bottomWidth + LeftSideSlope * Depth + RightSideSlope * Depth;
            }
        }

        #endregion Properties

	}
}
