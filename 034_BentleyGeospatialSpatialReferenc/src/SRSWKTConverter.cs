/*
 * Turns complete OGC coordinate reference systems into WKT text by dispatching on the CRS kind to
 * a geographic, projected or local builder. It keeps an object factory plus optional converters
 * for object, datum and unit names, each swapped through a setter and read back through a getter.
 * Private helpers route units by type to one generic appender, and read units from WKT, tagging
 * them linear or angular.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using System.Text;
    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;

    public partial class SRSWKTConverter : ISRSWKTConverter
    {
        /// <summary>
        /// Output options: the constructor sets all of them to false except
        /// m_datumTransformationStyleStandard, which starts true.
        /// </summary>
        protected bool m_appendAuthorityName;
        protected bool m_appendAxis;
        protected bool m_appendHorizontalDatumTransformation;
        protected bool m_datumTransformationStyleStandard;

        /// <summary>
        /// Starts as a new SRSObjectFactory and is replaced by SetFactory, which accepts any value,
        /// including null.
        /// </summary>
        private IOgcSRSObjectFactory m_factory;
        private ISRSAuthorityIndependentObjectNameConverter m_nameConverter;
        private ISRSWKTDatumNameConverter m_datumNameConverter;
        private ISRSWKTUnitNameConverter m_unitNameConverter;

        // Public members
        public SRSWKTConverter()
        {
            m_factory = new SRSObjectFactory();
            m_appendAuthorityName = false;
            m_appendAxis = false;
            m_appendHorizontalDatumTransformation = false;
            m_datumTransformationStyleStandard = true;
            // m_unitNameConverter is not assigned here, but as a field it starts null, so all
            // three name converters begin unset.
            m_datumNameConverter = null;
            m_nameConverter = null;
        }

        /// <summary>
        /// Returns null when the CRS is incomplete or is not geographic, projected or local.
        /// Geographic is tested first, then projected, so an object implementing more than one of
        /// these interfaces is written by the first match. A null argument throws at the IsComplete
        /// call.
        /// </summary>
        public virtual String CreateWKTFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
        {
            String wkt = null;

            if (coordinateReferenceSystem.IsComplete())
            {
                if (coordinateReferenceSystem is IOgcGeographicCoordinateReferenceSystem)
                {
                    wkt = CreateWKTFromGeographicCoordinateReferenceSystem((IOgcGeographicCoordinateReferenceSystem)coordinateReferenceSystem);
                }
                else
                {
                    if (coordinateReferenceSystem is IOgcProjectedCoordinateReferenceSystem)
                    {
                        wkt = CreateWKTFromProjectedCoordinateReferenceSystem((IOgcProjectedCoordinateReferenceSystem)coordinateReferenceSystem);
                    }
                    else
                    {
                        if (coordinateReferenceSystem is IOgcLocalCoordinateReferenceSystem)
                        {
                            wkt = CreateWKTFromLocalCoordinateReferenceSystem((IOgcLocalCoordinateReferenceSystem)coordinateReferenceSystem);
                        }
                    }
                }
            }

            return wkt;
        }

        /// <summary>
        /// Always reports success, since no check is made on the factory.
        /// </summary>
        public virtual bool SetFactory(IOgcSRSObjectFactory factory)
        { 
            m_factory = factory;
            return true;
        }

        public virtual IOgcSRSObjectFactory GetFactory()
        {
            return m_factory;
        }

        public virtual void SetAuthorityIndependentObjectNameConverter(ISRSAuthorityIndependentObjectNameConverter nameConverter)
        {
            m_nameConverter = nameConverter;
        }

        public virtual ISRSAuthorityIndependentObjectNameConverter GetAuthorityIndependentObjectNameConverter()
        {
            return m_nameConverter;
        }

        public virtual void SetDatumNameConverter(ISRSWKTDatumNameConverter nameConverter)
        {
            m_datumNameConverter = nameConverter;
        }

        public virtual ISRSWKTDatumNameConverter GetDatumNameConverter()
        {
            return m_datumNameConverter;
        }

        public virtual void SetUnitNameConverter(ISRSWKTUnitNameConverter nameConverter)
        {
            m_unitNameConverter = nameConverter;
        }

        public virtual ISRSWKTUnitNameConverter GetUnitNameConverter()
        {
            return m_unitNameConverter;
        }

        // Protected members
        protected void ValidateInvariants()
        {
        }

        // Private members
        private bool AppendUnknownUnitToWKT(StringBuilder STLwkt, IOgcUnit unit)
        {
            // Linear and angular units go to their own appenders. Any other type, such as
            // NotAType, falls through to the generic appender using the unit's ratio to its master
            // base.
            if (unit.GetUnitType() == IOgcUnit.OgcUnitType.Linear)
            {
                return AppendLinearUnitToWKT(STLwkt, unit);
            }
            else if (unit.GetUnitType() == IOgcUnit.OgcUnitType.Angular)
            {
                return AppendAngleUnitToWKT(STLwkt, unit);
            }

            double conversionFactor = unit.GetRatioToMasterBase();

            return AppendGenericUnitToWKT(STLwkt, unit, conversionFactor);
        }

        /// <summary>
        /// The unit's ratio to its master base becomes the conversion factor, and the generic
        /// appender's bool result is returned unchanged.
        /// </summary>
        private bool AppendAngleUnitToWKT(StringBuilder STLwkt, IOgcUnit unit)
        {
            double conversionFactor = unit.GetRatioToMasterBase();

            return AppendGenericUnitToWKT(STLwkt, unit, conversionFactor);
        }

        /// <summary>
        /// Follows the same path as angular units: the ratio to the master base is passed as the
        /// factor to AppendGenericUnitToWKT.
        /// </summary>
        private bool AppendLinearUnitToWKT(StringBuilder STLwkt, IOgcUnit unit)
        {
            double conversionFactor = unit.GetRatioToMasterBase();

            return AppendGenericUnitToWKT(STLwkt, unit, conversionFactor);
        }

        /// <summary>
        /// GetUnit takes wkt by ref, so it can change the caller's string. Linear is set only when
        /// a unit came back, and null is returned as is.
        /// </summary>
        private IOgcUnit GetLinearUnit(ref string wkt)
        {
            IOgcUnit unit = GetUnit(ref wkt);

            if (unit != null)
            {
                unit.SetUnitType(IOgcUnit.OgcUnitType.Linear);
            }

            return unit;
        }

        /// <summary>
        /// Mirrors GetLinearUnit but tags the unit Angular; a null result from GetUnit is passed on
        /// untouched.
        /// </summary>
        private IOgcUnit GetAngleUnit(ref string wkt)
        {
            IOgcUnit unit = GetUnit(ref wkt);

            if (unit != null)
            {
                unit.SetUnitType(IOgcUnit.OgcUnitType.Angular);
            }

            return unit;
        }

        ~SRSWKTConverter()
        {
            GC.SuppressFinalize(this);
        }
    }
}
