/*
 * Shared base for the node types Manhole, Outfall and PondOutletStructure. For subclasses that
 * call it, InitializeFields adds a geometry field plus invert and ground elevations on top of
 * DomainElement's fields. The node also keeps the conduits that run into it and out of it. Both
 * conduit lists are created lazily, so callers never see null.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public abstract class Node : DomainElement
    {
        #region Creation

        protected override void InitializeFields()
        {
            // Keeps DomainElement's own fields ahead of the node fields.
            base.InitializeFields();

            // The declared type is Double, but the default value is a GeometryPoint.
            // The point (easting, northing) and the elevations are the MDX file's, in metres.
            AddFieldDef("HMIGeometry", FieldDataType.Real, AlternativeType.HmiDataSetGeometryAlternative, new GeometryPoint(0, 0), UnitConversionManager.UnitIndex.Meters);
            AddFieldDef("Physical_InvertElevation", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0d, UnitConversionManager.UnitIndex.Meters);
            AddFieldDef("Physical_GroundElevation", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0d, UnitConversionManager.UnitIndex.Meters);
        }
        #endregion

        #region Domain Information

        /// <summary>
        /// Every read returns the same list instance, so callers add conduits straight into it.
        /// Outfall.ShouldCreate reads the counts of both lists.
        /// </summary>
        public List<Conduit> IncomingConduits
        {
            get
            {
                if (_IncomingConduits == null)
                {
                    _IncomingConduits = new List<Conduit>();
                }
                return _IncomingConduits;
            }
        }

        public List<Conduit> OutgoingConduits
        {
            get
            {
                if (_OutgoingConduits == null)
                {
                    _OutgoingConduits = new List<Conduit>();
                }
                return _OutgoingConduits;
            }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Stays null until the matching property is first read.
        /// </summary>
        private List<Conduit> _IncomingConduits;
        private List<Conduit> _OutgoingConduits;
        #endregion
    }
}
