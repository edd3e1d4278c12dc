namespace Syrofen.Calculations.GravityDerived
{
    using System;
    using Syrofen.Domain;
    using Syrofen.Support.Support;

    /// <summary>
    /// Generic Gravity Derived Link class that calculates the base link calcs.
    /// </summary>
    public abstract class GravityGenericLinkResultDataBroker : GenericLinkResultDataBroker
    {
        #region Constructors, Initializations

        /// <summary>
        /// Creates a new instance of the result data class.
        /// </summary>
        /// <param name="resultDataConnection">The current resultDataConnection to pull data from.</param>
        /// <param name="resultrecordname">The name of the result record we will be calculating.</param>
        public GravityGenericLinkResultDataBroker(
            GravityDerivedResultDataConnection resultDataConnection,
            string resultrecordname)
            : base (resultDataConnection, resultrecordname)
        {
            InitializeNodeFields();
        }

        #endregion

        #region Protected Methods

        //
        // Read vertical alignment field from ground or invert elevations, depending on
        // whether the link is a gutter or not
        //
        /// <summary>
        /// Calculates the Link Slope
        /// </summary>
        /// <param name="elementID">The ID of the Element</param>
        /// <returns>Slope of the link</returns>
        protected double GetSlope(int elementID)
        {
            // Slope is positive when the start end is higher, so for a 100-unit link that falls
            // from 10.0 to 9.5 the slope is (10.0 - 9.5) / 100 = 0.005.
            DomainElementType linkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            IUnitizedField field;

            // Gutters carry no invert data, so their slope is taken from the ground elevations of
            // the two end nodes, while every other link type uses inverts.
            if (linkType == DomainElementType.GutterLinkElementManager)
            {
                field = GroundElevationField;
                //Then set the alternatives for the node fields
                ((IAlternativeField)StartNodeField).ActiveAlternativeID = CurrentTopologyAlternativeID;
                ((IAlternativeField)StopNodeField).ActiveAlternativeID = CurrentTopologyAlternativeID;

                int startNodeId = GetStartNodeID(elementID);

                int stopNodeId = GetStopNodeID(elementID);

                // GetStartNodeID and GetStopNodeID return -1 when the field holds no integer, so a
                // missing end node gives NaN instead of an elevation lookup.
                if (startNodeId > 0 && stopNodeId > 0)
                {
                    // Ground elevation is a physical property, so it is read under the physical
                    // alternative rather than the topology one.
                    ((IAlternativeField)GroundElevationField).ActiveAlternativeID = CurrentPhysicalAlternativeID;
                    double startElevation = (double)GroundElevationField.GetValue(startNodeId);

                    double stopElevation = (double)GroundElevationField.GetValue(stopNodeId);

                    double unifiedLength = GetUnifiedLength(elementID);

                    // A zero unified length gives an infinite or NaN slope here; no guard is
                    // applied.
                    return (startElevation - stopElevation) / unifiedLength;
                }
                else
                {
                    return double.NaN;
                }
            }
            else
            {
                field = InvertElevationField;

                // Each end's invert is resolved through its own set-invert flag, invert field and
                // node field, so the upstream and downstream ends are handled the same way.
                double upstreamValue = GetInvertValue(elementID, SetInvertToUpstreamField, UpstreamInvertField, StartNodeField, field);

                double downstreamValue = GetInvertValue(elementID, SetInvertToDownstreamField, DownstreamInvertField, StopNodeField, field);

                double unifiedLength = GetUnifiedLength(elementID);

                return (upstreamValue - downstreamValue) / unifiedLength;
            }
        }


        /// <summary>
        /// Due to the type of the return value from the fields, this casts the field values
        /// to ints. If not, it returns -1.
        /// </summary>
        /// <param name="linkID">ID of the Link Element.</param>
        /// <returns>Returns positive integer of the valid start NodeID</returns>
        protected int GetStartNodeID(int linkID)
        {
            // The field value is boxed as object, so it is type-checked before the cast; any
            // non-Int32 value, null included, maps to -1.
            if (StartNodeField.GetValue(linkID) is Int32)
            {
                return (int)StartNodeField.GetValue(linkID);
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Due to the type of the return value from the fields, this casts the field values
        /// to ints. If not, it returns -1.
        /// </summary>
        /// <param name="linkID">ID of the Link Element.</param>
        /// <returns>Returns positive integer of the valid stop NodeID</returns>
        protected int GetStopNodeID(int linkID)
        {
            if (StopNodeField.GetValue(linkID) is Int32)
            {
                return (int)StopNodeField.GetValue(linkID);
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Gravity Base Link has no Upstream or Downstream invert information
        /// </summary>
        protected override void InitializeLinkFields()
        {
            base.InitializeLinkFields();
        }

        #endregion
    }
}
