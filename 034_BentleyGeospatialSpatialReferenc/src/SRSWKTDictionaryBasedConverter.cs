/*
 * Reads and writes WKT for spatial reference systems. Parsed objects are filled in from a
 * dictionary, alias maps and a factory, and objects are checked or preformatted before they are
 * written. On import, each CreateXFromWKT override lets the base class parse, then completes the
 * result in place: a projected system completes its geographic base, its linear unit and its
 * projection, and separate helpers stamp authority codes, keys and aliases on horizontal datums,
 * local datums and ellipsoids. On export, the object is preformatted into clones unless existing
 * identifiers are preferred, and WKT is produced only for a complete object with no recorded
 * errors. The dictionary, alias maps, authority name and two flags are shared state set through
 * the setters, and the dictionary has to be set before any completion step that looks things up in
 * it.
 */
using System;

using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Geospatial.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// Converts between WKT strings and spatial reference system objects,
    /// completing imported objects with matching definitions from a dictionary.
    /// @ingroup GROUP_CCWrappersGeospatial
    public partial class SRSWKTDictionaryBasedConverter : SRSWKTConverter, ISRSDictionaryBasedWKTConverter
    {
        /// Contains SRS-related object definitions; such as, coordinate systems, datums, ellipsoids, and projections.
        protected ISRSDictionary m_dictionary;

        /// Creates instances based on user's criteria.
        protected IOgcSRSObjectFactory m_factory;

        /// A mapping between names and datums
        protected IDatumAliasMap m_datumAliasMap;

        /// A mapping between names and ellipsoids
        protected IAliasMap m_ellipsoidAliasMap;

        /// Used to aid in specifying the authority names on objects.
        protected String m_authorityName;

        /// True if the converter inserts the authority name on objects.
        protected bool m_insertAuthorityName;

        /// True if the converter imports the original user identifiers of defined objects. 
        protected bool m_preferExistingIdentifiersOnExport;

        /// Constructs a converter which converts between WKT strings and 
        /// any known spatial reference system (SRS) object.
        public SRSWKTDictionaryBasedConverter() : base()
        {
            // The dictionary is not assigned here, so it stays null until SetDictionary is called,
            // and GetAuthorityName and the completion methods read it. Authority name insertion
            // and existing-identifier export both start off. Both alias maps start null, so datum
            // and ellipsoid completion skip alias decoration until a map is set.
            m_factory = new SRSObjectFactory();
            m_insertAuthorityName = false;
            m_datumAliasMap = null;
            m_ellipsoidAliasMap = null;
            m_authorityName = null;
            m_preferExistingIdentifiersOnExport = false;
        }

        /// Returns the dictionary used by this converter.
        public virtual ISRSDictionary GetDictionary()
        {
            return m_dictionary;
        }

        /// Sets the dictionary to be used by this converter.
        public virtual bool SetDictionary(ISRSDictionary dictionary)
        {
            // Accepts any value, including null, and always reports success. With a null
            // dictionary, GetAuthorityName returns only the stored name.
            m_dictionary = dictionary;
            return true;
        }

        /// Sets an alias map associated with datums.
        public bool SetDatumAliasMap(IDatumAliasMap datumAliasMap)
        {
            // A null map turns off both alias decoration and the known-invalid check in datum
            // completion.
            m_datumAliasMap = datumAliasMap;
            return true;
        }

        /// Returns the alias map associated with datums.
        public IDatumAliasMap GetDatumAliasMap()
        {
            return m_datumAliasMap;
        }

        /// Sets an alias map associated with ellipsoids.
        public bool SetEllipsoidAliasMap(IAliasMap datumAliasMap)
        {
            // A null map turns off alias decoration in CompleteEllipsoid.
            m_ellipsoidAliasMap = datumAliasMap;
            return true;
        }

        /// Returns the alias map associated with ellipsoids.
        public IAliasMap GetEllipsoidAliasMap()
        {
            return m_ellipsoidAliasMap;
        }

        /// Sets the insertion of authority names to be on or off.
        public bool SetInsertAuthorityName(bool insert)
        {
            // Read only when a datum or ellipsoid has a key that is present but empty; the value
            // from GetAuthorityName is then stamped on it as its authority name.
            m_insertAuthorityName = insert;
            return true;
        }

        /// Returns whether or not the insertion of authority names is planned.
        public bool InsertAuthorityName()
        {
            return m_insertAuthorityName;
        }

        /// Sets option to indicate whether or not user-provided identifiers (OGC-defined) should be used. 
        public bool SetPreferExistingIdentifiersOnExport(bool preferExistingIdentifiersOnExport) 
        {
            // When true, CreateWKTFromCoordinateReferenceSystem writes the caller's object as
            // given and skips preformatting.
            m_preferExistingIdentifiersOnExport = preferExistingIdentifiersOnExport;
            return true;
        }

        /// Returns whether or not user-provided identifiers (OGC-defined) should be used.
        public bool PreferExistingIdentifiersOnExport() 
        {
            return m_preferExistingIdentifiersOnExport;
        }

        /// Returns the authority name, if any, which will be
        /// associated with the object being created.
        public String GetAuthorityName()
        {
            // Only a null stored name falls back to the dictionary's primary authority name. With
            // neither a stored name nor a dictionary, null is returned.
            if (m_authorityName == null && GetDictionary() != null)
            {
                return GetDictionary().PrimaryAuthorityName();
            }

            return m_authorityName;
        }

        /// Sets the authority name to be used.
        public bool SetAuthorityName(String authorityName)
        {
            m_authorityName = authorityName;
            return true;
        }

        /// Validates and ensures valid WKT strings are returned.
        public virtual String CreateWKTFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem, System.Collections.ArrayList pio_pErrors)
        {
            IOgcCoordinateReferenceSystem preformattedCRS;

            // If preferring existing identifiers...then, do not pre-format
            if (m_preferExistingIdentifiersOnExport)
            {
                // The caller's object is written directly, so no clone is made and nothing is
                // added to the error list on this path.
                preformattedCRS = coordinateReferenceSystem;
            }
            else
            {
                // Preformatting returns null for an incomplete object or one that is not
                // geographic, projected or local, and the method then returns null.
                preformattedCRS = PreformatCoordinateReferenceSystem(coordinateReferenceSystem, pio_pErrors);
            }

            String retVal = null;

            if (preformattedCRS != null)
            {
                // WKT is produced only when preformatting gave an object, the error list is null
                // or empty, and the object is complete; every other case returns null. Entries
                // already in the caller's list also block output, so a list holding one error,
                // whether from preformatting or from earlier use, gives null.
                if (pio_pErrors == null || pio_pErrors.Count == 0)
                {
                    if (preformattedCRS.IsComplete())
                    {
                        retVal = base.CreateWKTFromCoordinateReferenceSystem(preformattedCRS);
                    }
                }
            }

            return retVal;
        }

        /// Validates and ensures valid WKT strings are returned.
        public override String CreateWKTFromCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
        {
            // Passing null for the list makes the error-count check pass, so only preformatting
            // and completeness decide the result.
            return CreateWKTFromCoordinateReferenceSystem(coordinateReferenceSystem, null);
        }

        /// Overridden to automatically complete objects with matching known definitions.
        public override IOgcProjectedCoordinateReferenceSystem CreateProjectedFromWKT(String wkt)
        {
            // The base parser builds the object, and completion then edits that same instance in
            // place before it is returned. A null from the parser is returned untouched, with no
            // completion attempted.
            IOgcProjectedCoordinateReferenceSystem pjcs = base.CreateProjectedFromWKT(wkt);

            if (pjcs != null)
            {
                CompleteProjected(pjcs);
            }

            return pjcs;
        }

        /// Overridden to automatically complete objects with matching known definitions.
        public override IOgcGeographicCoordinateReferenceSystem CreateGeographicFromWKT(String wkt)
        {
            // Same pattern as the projected case: parse with the base, then complete the
            // geographic system in place when parsing succeeded.
            IOgcGeographicCoordinateReferenceSystem gcs = base.CreateGeographicFromWKT(wkt);

            if (gcs != null)
            {
                CompleteGeographic(gcs);
            }

            return gcs;
        }

        /// Overridden to automatically complete objects with matching known definitions.
        public override IOgcLocalCoordinateReferenceSystem CreateLocalFromWKT(String wkt)
        {
            // Same pattern for a local system: a null parse result skips CompleteLocal and is
            // returned as is.
            IOgcLocalCoordinateReferenceSystem localCrs = base.CreateLocalFromWKT(wkt);

            if (localCrs != null)
            {
                CompleteLocal(localCrs);
            }

            return localCrs;
        }

        /// Checks for errors which may inhibit the validity of
        /// any coordinate objects being created.
        public bool ValidateCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem, System.Collections.ArrayList pio_pErrors)
        {
            bool retVal = false;

            // An incomplete object returns false without running any check. The casts are tried in
            // the order geographic, projected, local, and an object that matches none of them also
            // returns false.
            if (coordinateReferenceSystem.IsComplete())
            {
                IOgcLocalCoordinateReferenceSystem localCRS;
                IOgcProjectedCoordinateReferenceSystem projectedCRS;
                IOgcGeographicCoordinateReferenceSystem geoCRS = coordinateReferenceSystem as IOgcGeographicCoordinateReferenceSystem;

                if (geoCRS != null)
                {
                    retVal = ValidateGeographicCoordinateReferenceSystem(geoCRS, pio_pErrors);
                }
                else
                {
                    projectedCRS = coordinateReferenceSystem as IOgcProjectedCoordinateReferenceSystem;

                    if (projectedCRS != null)
                    {
                        retVal = ValidateProjectedCoordinateReferenceSystem(projectedCRS, pio_pErrors);
                    }
                    else
                    {
                        localCRS = coordinateReferenceSystem as IOgcLocalCoordinateReferenceSystem;

                        if (localCRS != null)
                        {
                            retVal = ValidateLocalCoordinateReferenceSystem(localCRS, pio_pErrors);
                        }
                    }
                }
            }


            return retVal;
        }

        /// Checks for errors which may inhibit the validity of
        /// any coordinate objects being created.
        public bool ValidateCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem)
        {
            // A null list is passed on, so the checks report only through the returned value.
            return ValidateCoordinateReferenceSystem(coordinateReferenceSystem, null);
        }

        /// Checks for errors which may inhibit the validity of a projected coordinate system being created.
        public bool ValidateProjectedCoordinateReferenceSystem(IOgcProjectedCoordinateReferenceSystem projectedCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            // All three checks run even after one fails, so each can add its own errors to the
            // list; the result is false if any one of them fails.
            bool retVal = true;

            if (!ValidateGeographicCoordinateReferenceSystem(projectedCoordinateReferenceSystem.GetGeographicCoordinateReferenceSystem(), errors))
                retVal = false ;
            if (!ValidateProjection(projectedCoordinateReferenceSystem.GetProjection(), errors))
                retVal = false ;
            if (!ValidateLinearUnit(projectedCoordinateReferenceSystem.GetUnit(), errors))
                retVal = false ;

            return retVal;
        }

        /// Checks for errors which may inhibit the validity of a geographic coordinate system being created.
        public bool ValidateGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem geographicCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            // Both checks run regardless of the first result, so errors from the datum and the
            // angular unit are both collected.
            bool retVal = true;

            if (!ValidateHorizontalDatum(geographicCoordinateReferenceSystem.GetDatum(), errors))
                retVal = false ;
            if (!ValidateAngularUnit(geographicCoordinateReferenceSystem.GetAngularUnit(), errors))
                retVal = false ;

            return retVal;
        }

        /// Checks for errors which may inhibit the validity of a local coordinate system being created.
        public bool ValidateLocalCoordinateReferenceSystem(IOgcLocalCoordinateReferenceSystem localCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            bool retVal = true;

            IOgcLocalDatum localDatum = localCoordinateReferenceSystem.GetLocalDatum();

            // The result depends only on the linear unit check.
            if (retVal && !ValidateLinearUnit(localCoordinateReferenceSystem.GetUnit(), errors))
                retVal = false;

            return retVal;
        }

        /// Checks for errors which may inhibit the validity of a projection being created.
        public bool ValidateProjection(IOgcCartographicProjection projection, System.Collections.ArrayList errors)
        {
            bool retVal = true;

            // Only the projection method is checked; the projection's parameters are not checked
            // here.
            if (retVal && !ValidateProjectionMethod(projection.GetProjectionMethod(), errors))
                retVal = false ;

            return retVal;
        }

        /// Checks for errors which may inhibit the validity of a linear unit being created.
        public bool ValidateLinearUnit(IOgcUnit unit, System.Collections.ArrayList errors)
        {
            // A unit of the wrong type returns false without adding anything to the list; a linear
            // unit goes on to ValidateUnit. The unit must not be null, since its type is read
            // first.
            if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Linear)
            {
                return false;
            }

            return ValidateUnit(unit, errors);
        }

        /// Checks for errors which may inhibit the validity of a angular unit being created.
        public bool ValidateAngularUnit(IOgcUnit unit, System.Collections.ArrayList errors)
        {
            // Same rule as ValidateLinearUnit, but the unit must be angular before ValidateUnit is
            // called.
            if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Angular)
            {
                return false;
            }

            return ValidateUnit(unit, errors);
        }

        /// Checks for errors which may inhibit the validity of a local datum being created.
        public bool ValidateLocalDatum(IOgcLocalDatum localDatum, System.Collections.ArrayList errors)
        {
            // Accepts every local datum and never adds errors.
            return true;
        }

        /// Performs any preformatting of objects.
        public IOgcCoordinateReferenceSystem PreformatCoordinateReferenceSystem(IOgcCoordinateReferenceSystem coordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            IOgcCoordinateReferenceSystem preformattedCoordinateReferenceSystem = null;

            // Uses the same dispatch as ValidateCoordinateReferenceSystem: incomplete objects, and
            // objects of none of the three kinds, give null.
            if (coordinateReferenceSystem.IsComplete())
            {
                IOgcLocalCoordinateReferenceSystem localCRS;
                IOgcProjectedCoordinateReferenceSystem projectedCRS;
                IOgcGeographicCoordinateReferenceSystem geoCRS = coordinateReferenceSystem as IOgcGeographicCoordinateReferenceSystem;

                if (geoCRS != null)
                {
                    preformattedCoordinateReferenceSystem = PreformatGeographicCoordinateReferenceSystem(geoCRS, errors);
                }
                else
                {
                    projectedCRS = coordinateReferenceSystem as IOgcProjectedCoordinateReferenceSystem;

                    if (projectedCRS != null)
                    {
                        preformattedCoordinateReferenceSystem = PreformatProjectedCoordinateReferenceSystem(projectedCRS, errors);
                    }
                    else
                    {
                        localCRS = coordinateReferenceSystem as IOgcLocalCoordinateReferenceSystem;

                        if (localCRS != null)
                        {
                            preformattedCoordinateReferenceSystem = PreformatLocalCoordinateReferenceSystem(localCRS, errors);
                        }
                    }
                }
            }


            return preformattedCoordinateReferenceSystem;
        }

        /// Performs any preformatting of objects.
        public IOgcProjectedCoordinateReferenceSystem PreformatProjectedCoordinateReferenceSystem(IOgcProjectedCoordinateReferenceSystem projectedCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            // The clone leaves the caller's object unchanged. Each component is preformatted from
            // the original and set on the clone, and PreformatGeographicCoordinateReferenceSystem
            // clones the base again. A unit that is not linear becomes null on the clone, because
            // PreformatLinearUnit returns null for it.
            IOgcProjectedCoordinateReferenceSystem preformatted = (IOgcProjectedCoordinateReferenceSystem)projectedCoordinateReferenceSystem.Clone();

            preformatted.SetGeographicCoordinateReferenceSystem(PreformatGeographicCoordinateReferenceSystem(projectedCoordinateReferenceSystem.GetGeographicCoordinateReferenceSystem(), errors));
            preformatted.SetProjection (PreformatProjection(projectedCoordinateReferenceSystem.GetProjection(), errors));
            preformatted.SetUnit (PreformatLinearUnit(projectedCoordinateReferenceSystem.GetUnit(), errors));

            return preformatted;
        }

        /// Performs any preformatting of objects.
        public IOgcGeographicCoordinateReferenceSystem PreformatGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem geographicCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            // The datum and angular unit are preformatted, while the prime meridian is set from
            // the original without any preformatting.
            IOgcGeographicCoordinateReferenceSystem preformatted = (IOgcGeographicCoordinateReferenceSystem)geographicCoordinateReferenceSystem.Clone();

            preformatted.SetDatum (PreformatHorizontalDatum(geographicCoordinateReferenceSystem.GetDatum(), errors));
            preformatted.SetPrimeMeridian(geographicCoordinateReferenceSystem.GetPrimeMeridian());
            preformatted.SetAngularUnit (PreformatAngularUnit(geographicCoordinateReferenceSystem.GetAngularUnit(), errors));

            return preformatted;
        }

        /// Performs any preformatting of objects.
        public IOgcLocalCoordinateReferenceSystem PreformatLocalCoordinateReferenceSystem(IOgcLocalCoordinateReferenceSystem localCoordinateReferenceSystem, System.Collections.ArrayList errors)
        {
            // The local datum and linear unit are preformatted onto the clone; a non-linear unit
            // ends up null.
            IOgcLocalCoordinateReferenceSystem preformatted = (IOgcLocalCoordinateReferenceSystem)localCoordinateReferenceSystem.Clone();

            preformatted.SetLocalDatum(PreformatLocalDatum(localCoordinateReferenceSystem.GetLocalDatum(), errors));

            preformatted.SetUnit (PreformatLinearUnit(localCoordinateReferenceSystem.GetUnit(), errors));

            return preformatted;
        }

        /// Performs any preformatting of objects.
        public IOgcUnit PreformatLinearUnit(IOgcUnit unit, System.Collections.ArrayList errors)
        {
            // A non-linear unit returns null rather than adding an error, so the caller's clone
            // loses that unit.
            if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Linear)
            {
                return null;
            }

            return PreformatUnit(unit, errors);
        }

        /// Performs any preformatting of objects.
        public IOgcUnit PreformatAngularUnit(IOgcUnit unit, System.Collections.ArrayList errors)
        {
            // A non-angular unit returns null with no error recorded.
            if (unit.GetUnitType() != IOgcUnit.OgcUnitType.Angular)
            {
                return null;
            }

            return PreformatUnit(unit, errors);
        }

        /// Sets all projection-based components for 
        /// completeness given already set data.
        public void CompleteProjected(IOgcProjectedCoordinateReferenceSystem projectedCRS)
        {
            /// Complete the base CRS.
            if (projectedCRS.GetGeographicCoordinateReferenceSystem() != null)
            {
                // The base is completed first, so its angular unit is ready when the projection
                // parameters receive units further down.
                CompleteGeographic(projectedCRS.GetGeographicCoordinateReferenceSystem());
            }

            IOgcUnit linearUnit = null;

            // The dictionary's standard linear unit is looked up through the converter's name for
            // the linear unit ID; without a converter it stays null. When a converter exists, a
            // dictionary must be set, since GetDictionary is dereferenced.
            if (GetAuthorityIndependentObjectNameConverter() != null) {
                linearUnit = GetDictionary().GetUnit(GetAuthorityIndependentObjectNameConverter().GetUnitName(IOgcUnit.OgcUnitID.Linear));
            }

            // An existing unit is completed or replaced against the dictionary unit. A missing
            // unit is set to the dictionary unit itself, which may be null.
            if (projectedCRS.GetUnit() != null) {
                projectedCRS.SetUnit(CompleteOrReplaceUnit(projectedCRS.GetUnit(), linearUnit));
            }
            else {
                projectedCRS.SetUnit(linearUnit);
            }

            if (projectedCRS.GetProjection() != null) {
                IOgcGeographicCoordinateReferenceSystem baseCRS = projectedCRS.GetGeographicCoordinateReferenceSystem();
                // The projection receives the linear unit just set on the projected system and the
                // base's angular unit, or null when there is no base.
                CompleteCartographicProjection(projectedCRS.GetProjection(), projectedCRS.GetUnit(), baseCRS != null ? baseCRS.GetAngularUnit() : null);
            }

            // A null or empty key is filled with the name, so a system parsed with an empty key
            // ends up keyed by its name.
            if (projectedCRS.GetKey() == null || projectedCRS.GetKey().Length == 0)
            {
                projectedCRS.SetKey(projectedCRS.GetName());
            }
        }

        /// Sets all local-based components for completeness given already set data.
        public void CompleteLocal(IOgcLocalCoordinateReferenceSystem localCRS)
        {
            if (localCRS.GetLocalDatum() != null)
            {
                CompleteLocalDatum(localCRS.GetLocalDatum());
            }

            // Unlike CompleteProjected, a missing unit stays missing here; only a unit that is
            // present is completed or replaced.
            if (localCRS.GetUnit() != null)
            {
                IOgcUnit linearUnit = null;
                if (GetAuthorityIndependentObjectNameConverter() != null)
                {
                    linearUnit = GetDictionary().GetUnit(GetAuthorityIndependentObjectNameConverter().GetUnitName(IOgcUnit.OgcUnitID.Linear));
                }

                localCRS.SetUnit(CompleteOrReplaceUnit(localCRS.GetUnit(), linearUnit));
            }

            if (localCRS.GetKey() == null || localCRS.GetKey().Length == 0)
            {
                localCRS.SetKey(localCRS.GetName());
            }
        }

        /// Sets all datum-based components for completeness given already set data.
        public void CompleteHorizontalDatum(IOgcHorizontalDatum datum)
        {
            // Only a key that is present but empty triggers stamping. The authority code becomes
            // the datum name, and the authority name is added only when insertion is on. A null
            // key skips this step entirely.
            if (datum.GetKey() != null && datum.GetKey().Length == 0)
            {
                if (m_insertAuthorityName)
                {
                    datum.SetAuthorityName(GetAuthorityName());
                }
                datum.SetAuthorityCode(datum.GetName());
            }

            // The ellipsoid is completed before the datum's own validity and alias handling.
            if (datum.GetEllipsoid() != null)
            {
                CompleteEllipsoid(datum.GetEllipsoid());
            }

            /// If no name, then make the datum error-ed.
            if (datum.GetName().Length == 0)
            {
                datum.SetValidDatum(false);
            }

            // The key is read again here, so alias decoration runs only when the key is non-empty
            // at this point.
            if (datum.GetKey() != null && datum.GetKey().Length != 0)
            {
                IDatumAliasMap datumMap = m_datumAliasMap;

                if (datumMap != null)
                {
                    // After aliases are added, the map can still mark the datum invalid if it is a
                    // known invalid datum; this check needs a datum alias map.
                    datumMap.DecorateObjectWithAliases(datum, true);

                    /// Check if known to be invalid datum.
                    if (m_datumAliasMap.IsAKnownInvalidDatum(datum))
                    {
                        datum.SetValidDatum(false);
                    }
                }
            }
        }

        /// Sets all local datum-based components for completeness given already set data.
        public void CompleteLocalDatum(IOgcLocalDatum datum)
        {
            // Follows the horizontal datum steps but has no ellipsoid, no empty-name check and no
            // known-invalid check.
            if (datum.GetKey() != null && datum.GetKey().Length == 0)
            {
                if (m_insertAuthorityName)
                {
                    datum.SetAuthorityName(GetAuthorityName());
                }
                datum.SetAuthorityCode(datum.GetName());
            }

            if (datum.GetKey() != null && datum.GetKey().Length != 0)
            {
                IDatumAliasMap datumMap = m_datumAliasMap;

                if (datumMap != null)
                {
                    datumMap.DecorateObjectWithAliases(datum, true);
                }
            }
        }

        /// Sets all ellipsoid-based components for completeness given already set data.
        public void CompleteEllipsoid(IOgcEllipsoid ellipsoid)
        {
            IOgcUnit linearUnit = null;

            if (GetAuthorityIndependentObjectNameConverter() != null)
            {
                linearUnit = GetDictionary().GetUnit(GetAuthorityIndependentObjectNameConverter().GetUnitName(IOgcUnit.OgcUnitID.Linear));
            }

            // The axis unit is always overwritten with the dictionary's linear unit, whatever the
            // WKT gave, and becomes null when there is no name converter.
            ellipsoid.SetAxisUnit(linearUnit);

            // Same stamping rule as for datums: a present but empty key gives the ellipsoid its
            // name as authority code, plus the authority name when insertion is on.
            if (ellipsoid.GetKey() != null && ellipsoid.GetKey().Length == 0)
            {
                if (m_insertAuthorityName)
                {
                    ellipsoid.SetAuthorityName(GetAuthorityName());
                }
                ellipsoid.SetAuthorityCode(ellipsoid.GetName());
            }

            // Ellipsoid aliases are added only for a non-empty key and only when an ellipsoid
            // alias map is set.
            if (ellipsoid.GetKey() != null && ellipsoid.GetKey().Length != 0)
            {
                IAliasMap ellipsoidMap = m_ellipsoidAliasMap;

                if (ellipsoidMap != null)
                {
                    ellipsoidMap.DecorateObjectWithAliases(ellipsoid, true);
                }
            }
        }

        /// Sets all projection-based components for completeness given already set data.
        public void CompleteCartographicProjection(IOgcCartographicProjection projection, IOgcUnit linearUnit, IOgcUnit angleUnit)
        {
            // Work happens only when the method exists and has no parameter types; otherwise the
            // projection, its method and its parameters are left as they are.
            if (projection.GetProjectionMethod() != null && projection.GetProjectionMethod().CountParameterTypes() == 0)
            {
                // A lookup by name in the dictionary is the first candidate. It is superseded
                // below when a converter maps the name to any ID other than LambertWisconsin.
                IOgcCartographicProjectionMethod tmpMethod = m_dictionary.GetProjectionMethod(projection.GetProjectionMethod().GetName());

                if (GetAuthorityIndependentObjectNameConverter() != null)
                {
                    IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID ogcId = GetAuthorityIndependentObjectNameConverter().GetProjectionMethodID(projection.GetProjectionMethod().GetName());

                    if (GetAuthorityIndependentObjectNameConverter() != null && ogcId == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueStereoGraphic)
                    {
                        // For oblique stereographic, the parameters are scanned for one whose name
                        // maps to the orthographic-projection type, and the loop stops at the
                        // first match. With no match, the ID switches to the modified oblique
                        // stereographic variant, so a projection without that parameter is looked
                        // up as the modified variant.
                        bool foundOrthographic = false;
                        for (int index = 0; index < projection.CountParameters(); index++)
                        {
                            foundOrthographic =
                                (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.IOrthographicProjection == GetAuthorityIndependentObjectNameConverter().GetProjectionParameterTypeID(
                                    projection[(uint)index].GetName(), IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.ObliqueStereoGraphic));
                            if (foundOrthographic)
                            {
                                break;
                            }
                        }

                        if (!foundOrthographic)
                        {
                            ogcId = IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.IObliqueStereographicModified;
                        }
                    }

                    // For every ID but LambertWisconsin, the ID lookup replaces the name lookup
                    // even when it returns null; LambertWisconsin keeps the result of the name
                    // lookup.
                    if (ogcId != IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.LambertWisconsin)
                    {
                        tmpMethod = GetDictionary().GetProjectionMethodByAuthorityIndependentID(ogcId);
                    }

                    if (tmpMethod == null)
                    {
                        // When the dictionary has no method, a predefined method for the ID is
                        // built with the factory, using the dictionary as the parameter type
                        // provider when it supports that interface. The parsed method's name is
                        // then used as both name and key.
                        tmpMethod = GetFactory().CreateCartographicProjectionMethod();

                        SRSPredefinedProjectionMethods.Construct(tmpMethod, ogcId, GetDictionary() as ISRSCartographicProjectionParameterTypeProvider, GetFactory(), false);
                        tmpMethod.SetName(projection.GetProjectionMethod().GetName());
                        tmpMethod.SetKey(projection.GetProjectionMethod().GetName());
                    }
                }

                // Without a converter, a null name lookup leaves the parsed method in place.
                if (tmpMethod != null)
                {
                    projection.SetProjectionMethod(tmpMethod);
                }

                // A method with an empty key is keyed by its name.
                if (projection.GetProjectionMethod().GetKey().Length == 0)
                {
                    projection.GetProjectionMethod().SetKey(projection.GetProjectionMethod().GetName());
                }

                // Each parameter's name is mapped to a type ID for the method now in place;
                // without a converter the ID stays UNDEFINED. When the method has that type, the
                // parameter gets it together with a matching unit. Parameters whose type is not
                // found keep their existing type and unit.
                for (uint index = 0; index < projection.CountParameters(); index++)
                {
                    IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramTypeID = 
                        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.UNDEFINED;

                    if (GetAuthorityIndependentObjectNameConverter() != null)
                    {
                        paramTypeID =
                            GetAuthorityIndependentObjectNameConverter().GetProjectionParameterTypeID(projection[index].GetName(), projection.GetProjectionMethod().GetAuthorityIndependentID());
                    }

                    IOgcCartographicProjectionParameterType paramType = projection.GetProjectionMethod().GetParameterType(paramTypeID);

                    if (paramType != null)
                    {
                        projection[index].SetParameterType(paramType);
                        // Units come from the arguments: linear parameters take the projected
                        // system's unit, and angular ones take the base's angular unit. Parameters
                        // of any other unit type keep their unit.
                        if (paramType.GetUnitType() ==
                            IOgcUnit.OgcUnitType.Linear)
                        {
                            projection[index].SetUnit(linearUnit);
                        }
                        else if (paramType.GetUnitType() ==
                            IOgcUnit.OgcUnitType.Angular)
                        {
                            projection[index].SetUnit(angleUnit);
                        }
                    }
                }

                // Some projections have parameters which are redundant.
                // If they have only one of the two possible required parameters
                // then go ahead and add the redundant parameter to conform
                // to some client implementations.
                if (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Equirectangular == projection.GetProjectionMethod().GetAuthorityIndependentID() ||
                    IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.MercatorSpherical == projection.GetProjectionMethod().GetAuthorityIndependentID())
                {
                    // The standard-parallel type is looked up from the method before the checks.
                    // For example, a natural-origin latitude of 30 with no standard parallel
                    // produces a new standard-parallel parameter of 30 in the same unit. If a
                    // standard parallel already exists, or there is no natural-origin latitude,
                    // nothing is added.
                    IOgcCartographicProjectionParameterType parameterType = projection.GetProjectionMethod().GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel);
                    if (!projection.HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel) && 
                        projection.HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin)) 
                    {
                        IOgcCartographicProjectionParameter originLatitudeParameter = projection.GetParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
                        if (originLatitudeParameter != null)
                        {
                            IOgcCartographicProjectionParameter parameter = GetFactory().CreateCartographicProjectionParameter();
                            // The new parameter is added only if the factory returns one.
                            if (parameter != null)
                            {
                                parameter.SetValue(originLatitudeParameter.GetValue());
                                parameter.SetUnit(originLatitudeParameter.GetUnit());
                                parameter.SetParameterType(parameterType);
                                projection.AddParameter(parameter);
                            }
                        }
                    }
                }

                // A Mollweide projection with no projection-centre longitude gets one with value
                // 0, in the base's angular unit; that unit is null when no angular unit was passed
                // in.
                if (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.Mollweide == projection.GetProjectionMethod().GetAuthorityIndependentID() &&
                        !projection.HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre))
                {
                    IOgcCartographicProjectionParameter longitudeParameter = GetFactory().CreateCartographicProjectionParameter();
                    if (longitudeParameter != null)
                    {
                        longitudeParameter.SetValue(0);
                        longitudeParameter.SetUnit(angleUnit);
                        longitudeParameter.SetParameterType(projection.GetProjectionMethod().GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre));
                        projection.AddParameter(longitudeParameter);
                    }
                }
            }
        }
    }
}
