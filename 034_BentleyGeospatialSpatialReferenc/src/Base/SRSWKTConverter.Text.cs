/*
 * Reads OGC WKT 1 text into coordinate reference system objects and writes such objects back as
 * text. Reading has two stages: ParseNode turns the text into a tree of WKTNode elements holding
 * WKTToken texts, words and numbers, then the FromNode methods walk that tree and build objects
 * through m_factory. Missing elements, missing arguments and bad numbers all surface as
 * FormatException, which the public Create methods turn into null. Writing appends to one
 * StringBuilder, and any Append method lacking a required piece returns false, making the public
 * method return null. m_appendAxis and m_appendAuthorityName decide whether AXIS and AUTHORITY are
 * added.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// The reading and writing half of the WKT converter (OGC WKT 1): PROJCS, GEOGCS, DATUM, SPHEROID, PRIMEM,
    /// UNIT, PROJECTION, PARAMETER, AUTHORITY, AXIS and LOCAL_CS / LOCAL_DATUM. Objects are made through the
    /// converter's factory; names go through the name converters when they are set.
    /// </summary>
    public partial class SRSWKTConverter
    {
        /// <summary>One bracketed WKT element: its keyword and its arguments (quoted texts, numbers, elements).</summary>
        private class WKTNode
        {
            /// <summary>
            /// The word before the opening bracket, kept in the case it had in the text; Child and
            /// Children compare it case-insensitively.
            /// </summary>
            public string Keyword;
            /// <summary>
            /// Arguments in text order: a WKTToken for each quoted text, bare word or number, and a
            /// WKTNode for each nested element.
            /// </summary>
            public ArrayList Arguments = new ArrayList();

            /// <summary>
            /// Throws FormatException both when the index is past the end and when the argument
            /// there is a nested element. Quoted and bare tokens are returned alike, without
            /// quotes.
            /// </summary>
            public string Text(int index)
            {
                WKTToken token = index < Arguments.Count ? Arguments[index] as WKTToken : null;
                if (token == null)
                    throw new FormatException(Keyword + ": argument " + index + " is missing");
                return token.Text;
            }

            public double Number(int index)
            {
                // Parses whatever token is there with the invariant culture. A quoted name read as
                // a number therefore fails with FormatException, which the public readers turn
                // into null.
                return double.Parse(Text(index), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            public WKTNode Child(string keyword)
            {
                // Returns the first match only; a second AUTHORITY in the same element, for
                // example, is never looked at.
                foreach (object argument in Arguments)
                {
                    WKTNode node = argument as WKTNode;
                    if (node != null && string.Equals(node.Keyword, keyword, StringComparison.OrdinalIgnoreCase))
                        return node;
                }
                return null;
            }

            public ArrayList Children(string keyword)
            {
                // Collects every match in text order, which is the order PARAMETER elements are
                // added to a projection; an element without any gives an empty list.
                ArrayList nodes = new ArrayList();
                foreach (object argument in Arguments)
                {
                    WKTNode node = argument as WKTNode;
                    if (node != null && string.Equals(node.Keyword, keyword, StringComparison.OrdinalIgnoreCase))
                        nodes.Add(node);
                }
                return nodes;
            }
        }

        private class WKTToken
        {
            public string Text;
            /// <summary>
            /// True for text read between double quotes; bare words and numbers leave it false.
            /// </summary>
            public bool Quoted;
        }

        // Public members (reading)

        /// <summary>Reads a PROJCS, GEOGCS or LOCAL_CS; null for any other text or a text that cannot be read.</summary>
        public virtual IOgcCoordinateReferenceSystem CreateCoordinateReferenceSystemFromWKT(string wkt)
        {
            // Only the keyword is looked at here, and each branch parses the whole text again.
            // Null text gives a null keyword and text starting with another character gives an
            // empty one, so both fall through to null.
            string keyword = LeadingKeyword(wkt);

            if (string.Equals(keyword, "PROJCS", StringComparison.OrdinalIgnoreCase))
                return CreateProjectedFromWKT(wkt);
            if (string.Equals(keyword, "GEOGCS", StringComparison.OrdinalIgnoreCase))
                return CreateGeographicFromWKT(wkt);
            if (string.Equals(keyword, "LOCAL_CS", StringComparison.OrdinalIgnoreCase))
                return CreateLocalFromWKT(wkt);
            return null;
        }

        public virtual IOgcProjectedCoordinateReferenceSystem CreateProjectedFromWKT(string wkt)
        {
            // ParseWhole already gives null for syntax errors. The try below catches the
            // FormatException thrown while building objects, such as for a PROJCS with no
            // PROJECTION.
            WKTNode node = ParseWhole(wkt, "PROJCS");
            if (node == null)
                return null;
            try
            {
                return ProjectedFromNode(node);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public virtual IOgcGeographicCoordinateReferenceSystem CreateGeographicFromWKT(string wkt)
        {
            WKTNode node = ParseWhole(wkt, "GEOGCS");
            if (node == null)
                return null;
            try
            {
                return GeographicFromNode(node);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public virtual IOgcLocalCoordinateReferenceSystem CreateLocalFromWKT(string wkt)
        {
            WKTNode node = ParseWhole(wkt, "LOCAL_CS");
            if (node == null)
                return null;
            try
            {
                return LocalFromNode(node);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        // Public members (writing)

        public virtual string CreateWKTFromGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem geographic)
        {
            StringBuilder STLwkt = new StringBuilder();
            // On false the builder may already hold a partial element; it is dropped and null is
            // returned.
            return AppendGeographicToWKT(STLwkt, geographic) ? STLwkt.ToString() : null;
        }

        public virtual string CreateWKTFromProjectedCoordinateReferenceSystem(IOgcProjectedCoordinateReferenceSystem projected)
        {
            StringBuilder STLwkt = new StringBuilder();
            // The projected writer appends its geographic part into this same builder, so a
            // failure there also discards the PROJCS text begun before it.
            return AppendProjectedToWKT(STLwkt, projected) ? STLwkt.ToString() : null;
        }

        public virtual string CreateWKTFromLocalCoordinateReferenceSystem(IOgcLocalCoordinateReferenceSystem local)
        {
            StringBuilder STLwkt = new StringBuilder();
            return AppendLocalToWKT(STLwkt, local) ? STLwkt.ToString() : null;
        }

        // Private members (reading)

        private static string LeadingKeyword(string wkt)
        {
            // Scans the same keyword characters as ParseNode after skipping blanks. For example, "
            // PROJCS[..." gives PROJCS, and "[x]" gives an empty string.
            if (wkt == null)
                return null;
            int start = 0;
            while (start < wkt.Length && char.IsWhiteSpace(wkt[start]))
                start++;
            int end = start;
            while (end < wkt.Length && (char.IsLetterOrDigit(wkt[end]) || wkt[end] == '_'))
                end++;
            return wkt.Substring(start, end - start);
        }

        /// <summary>The element the whole text holds, when it is of the given keyword and nothing but blanks follows it.</summary>
        private static WKTNode ParseWhole(string wkt, string keyword)
        {
            if (wkt == null)
                return null;
            try
            {
                string rest = wkt;
                WKTNode node = ParseNode(ref rest);
                // Anything but blanks after the element, or a different keyword, refuses the text,
                // ignoring case. "GEOGCS[...] x" and a PROJCS passed in for GEOGCS both give null.
                if (rest.Trim().Length != 0 || !string.Equals(node.Keyword, keyword, StringComparison.OrdinalIgnoreCase))
                    return null;
                return node;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>Reads one element from the start of the text and leaves the rest in it.</summary>
        private static WKTNode ParseNode(ref string wkt)
        {
            // Parses by position and then cuts off the consumed part, so the caller's string keeps
            // only what followed the element.
            int position = 0;
            WKTNode node = ParseNode(wkt, ref position);
            wkt = wkt.Substring(position);
            return node;
        }

        private static WKTNode ParseNode(string wkt, ref int position)
        {
            SkipBlanks(wkt, ref position);
            int start = position;
            while (position < wkt.Length && (char.IsLetterOrDigit(wkt[position]) || wkt[position] == '_'))
                position++;
            // An element must begin with a keyword; text starting with a bracket, quote or digit
            // fails here.
            if (position == start)
                throw new FormatException("Keyword expected at " + start);
            WKTNode node = new WKTNode();
            node.Keyword = wkt.Substring(start, position - start);
            SkipBlanks(wkt, ref position);
            if (position >= wkt.Length || (wkt[position] != '[' && wkt[position] != '('))
                throw new FormatException(node.Keyword + ": '[' expected");
            // The closing bracket must match the opening one: UNIT["m",1) fails because '[' can
            // only be closed by ']'.
            char close = wkt[position] == '[' ? ']' : ')';
            position++;
            while (true)
            {
                SkipBlanks(wkt, ref position);
                if (position >= wkt.Length)
                    throw new FormatException(node.Keyword + ": '" + close + "' expected");
                char c = wkt[position];
                if (c == '"')
                {
                    // A quoted text runs to the next double quote, so a name cannot itself contain
                    // one; the token keeps the text without its quotes.
                    int end = wkt.IndexOf('"', position + 1);
                    if (end < 0)
                        throw new FormatException("Unterminated text");
                    WKTToken token = new WKTToken();
                    token.Text = wkt.Substring(position + 1, end - position - 1);
                    token.Quoted = true;
                    node.Arguments.Add(token);
                    position = end + 1;
                }
                else if (char.IsLetter(c))
                {
                    // An element, or a bare word such as an axis direction (EAST, NORTH).
                    int end = position;
                    while (end < wkt.Length && (char.IsLetterOrDigit(wkt[end]) || wkt[end] == '_'))
                        end++;
                    int next = end;
                    SkipBlanks(wkt, ref next);
                    // A word followed by a bracket, even after blanks, is a nested element and is
                    // read by recursion from the word's start. Otherwise it is a bare token, as
                    // EAST is in AXIS["Lon",EAST].
                    if (next < wkt.Length && (wkt[next] == '[' || wkt[next] == '('))
                    {
                        node.Arguments.Add(ParseNode(wkt, ref position));
                    }
                    else
                    {
                        WKTToken token = new WKTToken();
                        token.Text = wkt.Substring(position, end - position);
                        node.Arguments.Add(token);
                        position = end;
                    }
                }
                else
                {
                    int end = position;
                    // Collects digits and the characters + - . e E, then checks the run with
                    // TryParse: -1.5E3 passes, while 1e or -- throws. An empty run means a
                    // character that has no place here, which is how X[] and X[1,] are refused.
                    while (end < wkt.Length && (char.IsDigit(wkt[end]) || "+-.eE".IndexOf(wkt[end]) >= 0))
                        end++;
                    if (end == position)
                        throw new FormatException("Unexpected '" + c + "' at " + position);
                    WKTToken token = new WKTToken();
                    token.Text = wkt.Substring(position, end - position);
                    double check;
                    if (!double.TryParse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out check))
                        throw new FormatException("Bad number " + token.Text);
                    node.Arguments.Add(token);
                    position = end;
                }
                SkipBlanks(wkt, ref position);
                // After each argument only a comma or the matching closing bracket may follow.
                if (position < wkt.Length && wkt[position] == ',')
                {
                    position++;
                    continue;
                }
                if (position < wkt.Length && wkt[position] == close)
                {
                    position++;
                    // position is left just past the closing bracket, where the enclosing element
                    // or the caller carries on.
                    return node;
                }
                throw new FormatException(node.Keyword + ": ',' or '" + close + "' expected at " + position);
            }
        }

        private static void SkipBlanks(string wkt, ref int position)
        {
            while (position < wkt.Length && char.IsWhiteSpace(wkt[position]))
                position++;
        }

        /// <summary>Reads a UNIT element from the start of the text (leaving the rest); null when there is none.</summary>
        private IOgcUnit GetUnit(ref string wkt)
        {
            // wkt is left unchanged when the text does not start with a readable element or when
            // that element is not UNIT.
            try
            {
                string rest = wkt;
                WKTNode node = ParseNode(ref rest);
                if (!string.Equals(node.Keyword, "UNIT", StringComparison.OrdinalIgnoreCase))
                    return null;
                wkt = rest;
                return UnitFromNode(node);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>UNIT["name", factor to the base unit (metre or radian), AUTHORITY]</summary>
        private IOgcUnit UnitFromNode(WKTNode node)
        {
            IOgcUnit unit = m_factory.CreateUnit();
            string name = node.Text(0);
            double factor = node.Number(1);

            unit.SetName(name);
            // The key comes from the unit name converter when there is one; otherwise it is the
            // empty string, set through SetKeyFromConverter.
            SetKeyFromConverter(unit, m_unitNameConverter == null ? null : m_unitNameConverter.GetUnitKey(name));
            // A factor of exactly 1 leaves the unit as the factory made it. Any other factor marks
            // it as not the base unit and stores its inverse, so a factor of 0.5 gives a ratio of
            // 2.0.
            if (factor != 1.0)
            {
                unit.SetMasterBase(false);
                unit.SetRatio(1.0 / factor);
            }
            ReadAuthority(node, unit);
            return unit;
        }

        private IOgcUnit UnitChild(WKTNode node, IOgcUnit.OgcUnitType unitType)
        {
            WKTNode unitNode = node.Child("UNIT");
            if (unitNode == null)
                return null;
            IOgcUnit unit = UnitFromNode(unitNode);
            // The type comes from where the unit sits, not from the text: angular under GEOGCS,
            // linear under PROJCS and LOCAL_CS. Without a UNIT child the result is null, and the
            // caller stores that null.
            unit.SetUnitType(unitType);
            return unit;
        }

        private static void SetKeyFromConverter(IOgcIdentifier identifier, string key)
        {
            // A null key becomes the empty string, so every object read from WKT gets a non-null
            // key.
            identifier.SetKey(key == null ? "" : key);
        }

        private static void ReadAuthority(WKTNode node, IOgcIdentifier identifier)
        {
            WKTNode authority = node.Child("AUTHORITY");
            if (authority != null)
            {
                // Once AUTHORITY is present, both its name and code are required; a missing one
                // throws FormatException and the whole read gives null.
                identifier.SetAuthorityName(authority.Text(0));
                identifier.SetAuthorityCode(authority.Text(1));
            }
        }

        private IOgcGeographicCoordinateReferenceSystem GeographicFromNode(WKTNode node)
        {
            IOgcGeographicCoordinateReferenceSystem geographic = m_factory.CreateGeographicCoordinateReferenceSystem();
            geographic.SetName(node.Text(0));
            geographic.SetKey("");
            ReadAuthority(node, geographic);

            // The angular unit is optional and may be null; the meridian below is tagged with this
            // same unit object.
            IOgcUnit angularUnit = UnitChild(node, IOgcUnit.OgcUnitType.Angular);
            geographic.SetAngularUnit(angularUnit);

            WKTNode datumNode = node.Child("DATUM");
            // DATUM is required, and so is its SPHEROID; without either, the whole read fails.
            if (datumNode == null)
                throw new FormatException("GEOGCS without DATUM");
            geographic.SetDatum(HorizontalDatumFromNode(datumNode));

            WKTNode meridianNode = node.Child("PRIMEM");
            if (meridianNode != null)
            {
                // The prime meridian's longitude is given in the geographic system's angular unit.
                IOgcMeridian meridian = m_factory.CreateMeridian();
                meridian.SetName(meridianNode.Text(0));
                meridian.SetKey("");
                // The number is stored as read, with no conversion; its unit is null when GEOGCS
                // has no UNIT.
                meridian.SetLongitude(meridianNode.Number(1));
                meridian.SetLongitudeUnit(angularUnit);
                ReadAuthority(meridianNode, meridian);
                geographic.SetPrimeMeridian(meridian);
            }
            return geographic;
        }

        private IOgcHorizontalDatum HorizontalDatumFromNode(WKTNode node)
        {
            IOgcHorizontalDatum datum = m_factory.CreateHorizontalDatum();
            string name = node.Text(0);
            datum.SetName(name);
            SetKeyFromConverter(datum, m_datumNameConverter == null ? null : m_datumNameConverter.GetHorizontalDatumKey(name));
            // The authority-independent ID is set only when there is a name converter; otherwise
            // it stays as the factory made it.
            if (m_nameConverter != null)
                datum.SetAuthorityIndependentID(m_nameConverter.GetHorizontalDatumID(name));
            ReadAuthority(node, datum);

            WKTNode spheroidNode = node.Child("SPHEROID");
            if (spheroidNode == null)
                throw new FormatException("DATUM without SPHEROID");
            IOgcEllipsoid ellipsoid = m_factory.CreateEllipsoid();
            ellipsoid.SetName(spheroidNode.Text(0));
            ellipsoid.SetKey("");
            // The second and third arguments are the semi-major axis and the inverse flattening,
            // in that order.
            ellipsoid.SetSemiMajorAxis(spheroidNode.Number(1));
            ellipsoid.SetInverseFlattening(spheroidNode.Number(2));
            ReadAuthority(spheroidNode, ellipsoid);
            datum.SetEllipsoid(ellipsoid);
            return datum;
        }

        private IOgcProjectedCoordinateReferenceSystem ProjectedFromNode(WKTNode node)
        {
            IOgcProjectedCoordinateReferenceSystem projected = m_factory.CreateProjectedCoordinateReferenceSystem();
            projected.SetName(node.Text(0));
            projected.SetKey("");
            ReadAuthority(node, projected);

            WKTNode geographicNode = node.Child("GEOGCS");
            if (geographicNode == null)
                throw new FormatException("PROJCS without GEOGCS");
            // The geographic system is built first, because its angular unit is needed for the
            // parameters below.
            IOgcGeographicCoordinateReferenceSystem geographic = GeographicFromNode(geographicNode);
            projected.SetGeographicCoordinateReferenceSystem(geographic);

            IOgcUnit linearUnit = UnitChild(node, IOgcUnit.OgcUnitType.Linear);
            projected.SetUnit(linearUnit);

            WKTNode projectionNode = node.Child("PROJECTION");
            if (projectionNode == null)
                throw new FormatException("PROJCS without PROJECTION");

            IOgcCartographicProjection projection = m_factory.CreateCartographicProjection();
            // The projection takes the system's name, while the PROJECTION element's name goes to
            // the method. The geographic system is linked as source and this system as target.
            projection.SetName(projected.GetName());
            projection.SetKey("");
            projection.SetProjectionMethod(ProjectionMethodFromNode(projectionNode));
            projection.SetSource(geographic);
            projection.SetTarget(projected);

            // PARAMETER values are in the system's linear unit or the geographic system's angular unit.
            IOgcCartographicProjectionMethod method = projection.GetProjectionMethod();
            foreach (WKTNode parameterNode in node.Children("PARAMETER"))
            {
                IOgcCartographicProjectionParameter parameter = m_factory.CreateCartographicProjectionParameter();
                string name = parameterNode.Text(0);
                parameter.SetName(name);
                parameter.SetValue(parameterNode.Number(1));

                // Types can only be looked up when a name converter exists and the method came out
                // with parameter types. Otherwise the parameter keeps just its name and value.
                if (m_nameConverter != null && method.CountParameterTypes() != 0)
                {
                    IOgcCartographicProjectionParameterType type = method.GetParameterType(m_nameConverter.GetProjectionParameterTypeID(name, method.GetAuthorityIndependentID()));
                    if (type != null)
                    {
                        parameter.SetParameterType(type);
                        // Types whose unit type is neither linear nor angular, such as the
                        // hemisphere and the two flags, leave the parameter without a unit.
                        if (type.GetUnitType() == IOgcUnit.OgcUnitType.Linear)
                            parameter.SetUnit(linearUnit);
                        else if (type.GetUnitType() == IOgcUnit.OgcUnitType.Angular)
                            parameter.SetUnit(geographic.GetAngularUnit());
                    }
                }
                projection.AddParameter(parameter);
            }
            // The projection is attached only after all its parameters have been added.
            projected.SetProjection(projection);
            return projected;
        }

        /// <summary>
        /// PROJECTION["name"]: the method keeps the name; when a name converter knows the name, the method is the
        /// predefined one of that ID (with its parameter types), else it stays a bare method of unknown ID.
        /// </summary>
        private IOgcCartographicProjectionMethod ProjectionMethodFromNode(WKTNode node)
        {
            IOgcCartographicProjectionMethod method = m_factory.CreateCartographicProjectionMethod();
            string name = node.Text(0);

            // The method starts as UNDEFINED_PROJECTION and keeps that ID unless the name
            // converter maps the name to a known method.
            method.SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION);
            if (m_nameConverter != null)
            {
                IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID = m_nameConverter.GetProjectionMethodID(name);
                // Construct is called with a null parameter type provider and defaultParameters
                // false, so no default parameters are added.
                if (methodID != IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION)
                    SRSPredefinedProjectionMethods.Construct(method, methodID, null, m_factory, false);
            }
            // Name and key are set after Construct, so the name from the text is the one kept,
            // whatever Construct set.
            method.SetName(name);
            method.SetKey("");
            ReadAuthority(node, method);
            return method;
        }

        private IOgcLocalCoordinateReferenceSystem LocalFromNode(WKTNode node)
        {
            IOgcLocalCoordinateReferenceSystem local = m_factory.CreateLocalCoordinateReferenceSystem();
            local.SetName(node.Text(0));
            local.SetKey("");
            ReadAuthority(node, local);

            WKTNode datumNode = node.Child("LOCAL_DATUM");
            if (datumNode == null)
                throw new FormatException("LOCAL_CS without LOCAL_DATUM");
            IOgcLocalDatum datum = m_factory.CreateLocalDatum();
            string name = datumNode.Text(0);
            datum.SetName(name);
            SetKeyFromConverter(datum, m_datumNameConverter == null ? null : m_datumNameConverter.GetLocalDatumKey(name));
            // The datum type is the second argument cast to int, so 10000.7 would become 10000.
            datum.SetDatumType((int)datumNode.Number(1));
            ReadAuthority(datumNode, datum);
            local.SetLocalDatum(datum);

            // LOCAL_CS has no geographic part, and its optional UNIT is taken as linear.
            local.SetUnit(UnitChild(node, IOgcUnit.OgcUnitType.Linear));
            return local;
        }

        // Private members (writing)

        private bool AppendGeographicToWKT(StringBuilder STLwkt, IOgcGeographicCoordinateReferenceSystem geographic)
        {
            IOgcHorizontalDatum datum = geographic.GetDatum();
            IOgcUnit angularUnit = geographic.GetAngularUnit();
            // Writing needs a datum with an ellipsoid and an angular unit; the meridian may be
            // missing.
            if (datum == null || datum.GetEllipsoid() == null || angularUnit == null)
                return false;

            // With a datum name converter, the converter supplies the written name, and a null
            // answer refuses the whole system.
            string datumName = m_datumNameConverter == null ? datum.GetName() : m_datumNameConverter.GetHorizontalDatumWKTName(datum);
            if (datumName == null)
                return false;

            IOgcEllipsoid ellipsoid = datum.GetEllipsoid();
            STLwkt.Append("GEOGCS[").Append(Quote(geographic.GetName())).Append(',');
            STLwkt.Append("DATUM[").Append(Quote(datumName)).Append(',');
            // SPHEROID is written as name, semi-major axis and inverse flattening, the order
            // HorizontalDatumFromNode reads back.
            STLwkt.Append("SPHEROID[").Append(Quote(ellipsoid.GetName())).Append(',').Append(Number(ellipsoid.GetSemiMajorAxis())).Append(',').Append(Number(ellipsoid.GetInverseFlattening()));
            AppendAuthorityToWKT(STLwkt, ellipsoid);
            STLwkt.Append(']');
            AppendAuthorityToWKT(STLwkt, datum);
            STLwkt.Append("],");

            IOgcMeridian meridian = geographic.GetPrimeMeridian();
            // A missing meridian is written as Greenwich at 0 with no authority. An existing one
            // has its longitude expressed in the angular unit that is written after it.
            STLwkt.Append("PRIMEM[").Append(Quote(meridian == null ? "Greenwich" : meridian.GetName())).Append(',').Append(Number(meridian == null ? 0.0 : MeridianLongitude(meridian, angularUnit)));
            if (meridian != null)
                AppendAuthorityToWKT(STLwkt, meridian);
            STLwkt.Append("],");

            if (!AppendAngleUnitToWKT(STLwkt, angularUnit))
                return false;
            if (m_appendAxis)
                STLwkt.Append(",AXIS[\"Lon\",EAST],AXIS[\"Lat\",NORTH]");
            AppendAuthorityToWKT(STLwkt, geographic);
            STLwkt.Append(']');
            return true;
        }

        private static double MeridianLongitude(IOgcMeridian meridian, IOgcUnit angularUnit)
        {
            if (meridian.GetLongitudeUnit() == null)
                return meridian.GetLongitude();
            // Rescales through the ratios of both units. A longitude of 2 in a unit of ratio 0.5,
            // written against an angular unit of ratio 1.0, gives 2 * 0.5 / 1.0 = 1.
            return meridian.GetLongitude() * meridian.GetLongitudeUnit().GetRatioToMasterBase() / angularUnit.GetRatioToMasterBase();
        }

        private bool AppendProjectedToWKT(StringBuilder STLwkt, IOgcProjectedCoordinateReferenceSystem projected)
        {
            IOgcCartographicProjection projection = projected.GetProjection();
            // All four pieces are checked before anything is appended; the geographic system's own
            // requirements are checked inside AppendGeographicToWKT.
            if (projected.GetGeographicCoordinateReferenceSystem() == null || projection == null || projection.GetProjectionMethod() == null || projected.GetUnit() == null)
                return false;

            STLwkt.Append("PROJCS[").Append(Quote(projected.GetName())).Append(',');
            if (!AppendGeographicToWKT(STLwkt, projected.GetGeographicCoordinateReferenceSystem()))
                return false;

            IOgcCartographicProjectionMethod method = projection.GetProjectionMethod();
            IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID = method.GetAuthorityIndependentID();
            string methodName = null;
            // A converter name is tried only for a known method ID. An empty or null answer falls
            // back to the method's own name, which Quote writes as an empty text if it is null.
            if (m_nameConverter != null && methodID != IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION)
                methodName = m_nameConverter.GetProjectionMethodName(methodID);
            if (string.IsNullOrEmpty(methodName))
                methodName = method.GetName();
            STLwkt.Append(",PROJECTION[").Append(Quote(methodName));
            AppendAuthorityToWKT(STLwkt, method);
            STLwkt.Append(']');

            for (uint index = 0; index < projection.CountParameters(); index++)
            {
                IOgcCartographicProjectionParameter parameter = projection[index];
                string parameterName = null;
                if (m_nameConverter != null && parameter.GetParameterType() != null)
                {
                    // Names are looked up by both the parameter type and the method ID.
                    parameterName = m_nameConverter.GetProjectionParameterTypeName(parameter.GetParameterType().GetAuthorityIndependentID(), methodID);
                }
                if (string.IsNullOrEmpty(parameterName))
                    parameterName = parameter.GetName();
                // A parameter with neither a converter name nor a name of its own refuses the
                // whole system.
                if (string.IsNullOrEmpty(parameterName))
                    return false;
                // Each value is written as stored, with no unit conversion, in the projection's
                // own parameter order.
                STLwkt.Append(",PARAMETER[").Append(Quote(parameterName)).Append(',').Append(Number(parameter.GetValue())).Append(']');
            }

            STLwkt.Append(',');
            if (!AppendLinearUnitToWKT(STLwkt, projected.GetUnit()))
                return false;
            if (m_appendAxis)
                STLwkt.Append(",AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]");
            AppendAuthorityToWKT(STLwkt, projected);
            STLwkt.Append(']');
            return true;
        }

        private bool AppendLocalToWKT(StringBuilder STLwkt, IOgcLocalCoordinateReferenceSystem local)
        {
            IOgcLocalDatum datum = local.GetLocalDatum();
            if (datum == null || local.GetUnit() == null)
                return false;
            string datumName = m_datumNameConverter == null ? datum.GetName() : m_datumNameConverter.GetLocalDatumWKTName(datum);
            if (datumName == null)
                return false;

            STLwkt.Append("LOCAL_CS[").Append(Quote(local.GetName())).Append(',');
            // The datum type is written as an invariant-culture integer, matching the int cast
            // used on reading.
            STLwkt.Append("LOCAL_DATUM[").Append(Quote(datumName)).Append(',').Append(datum.GetDatumType().ToString(CultureInfo.InvariantCulture));
            AppendAuthorityToWKT(STLwkt, datum);
            STLwkt.Append("],");
            if (!AppendUnknownUnitToWKT(STLwkt, local.GetUnit()))
                return false;
            if (m_appendAxis)
                STLwkt.Append(",AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]");
            AppendAuthorityToWKT(STLwkt, local);
            STLwkt.Append(']');
            return true;
        }

        private bool AppendGenericUnitToWKT(StringBuilder STLwkt, IOgcUnit unit, double conversionFactor)
        {
            string name = m_unitNameConverter == null ? unit.GetName() : m_unitNameConverter.GetUnitWKTName(unit);
            if (string.IsNullOrEmpty(name))
                return false;
            // The conversion factor comes from the caller unchanged. The unit supplies only the
            // name and authority, and a unit whose name comes out empty fails.
            STLwkt.Append("UNIT[").Append(Quote(name)).Append(',').Append(Number(conversionFactor));
            AppendAuthorityToWKT(STLwkt, unit);
            STLwkt.Append(']');
            return true;
        }

        /// <summary>AUTHORITY["name","code"], written only when authority names are asked for and the object has both.</summary>
        private void AppendAuthorityToWKT(StringBuilder STLwkt, IOgcIdentifier identifier)
        {
            if (m_appendAuthorityName && !string.IsNullOrEmpty(identifier.GetAuthorityName()) && !string.IsNullOrEmpty(identifier.GetAuthorityCode()))
                STLwkt.Append(",AUTHORITY[").Append(Quote(identifier.GetAuthorityName())).Append(',').Append(Quote(identifier.GetAuthorityCode())).Append(']');
        }

        private static string Quote(string text)
        {
            // A null text is written as an empty quoted text.
            return "\"" + (text ?? "") + "\"";
        }

        private static string Number(double value)
        {
            // The "R" format round-trips the double in the invariant culture: 1234.0 gives 1234,
            // 0.5 gives 0.5 and 1e-20 gives 1E-20, all of which ParseNode's number scan accepts.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
