using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

using Bentley.Collections;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
    /// <summary>
    /// The purpose of this class is to create a mapping between certain
    /// geometric objects and themes which pertain to the objects, then
    /// to allow the thematic values (which specify appearance) to be 
    /// filled in (mapped into the object to be displayed).  Different
    /// themes will have different values that determine the appearance
    /// of the same geometric object, thus the mapping created is not in
    /// the direction from theme to geometric object, but in the reverse
    /// direction.
    /// </summary>
    public sealed class ExtendedDataBuilder
    {
        private ThemeCache m_themeCache;

        // keyed by the spatial column definition, these contains pairs of geometric object 
        // and associated offset values.
        private IDictionary<IECColumnDefinition, KeyValuePair<IExtendable, IList<uint>>> m_extendableValues;

        // keyed by ThematicColumnInfo, these contain thematic values retrieved from database.
        private IDictionary<ThematicColumnInfo, object> m_thematicValues;

        /// <summary>
        /// Performs construction of an <see cref="ExtendedDataBuilder"/> object.
        /// </summary>
        /// <param name="themes">All of the themes defined for a 
        /// single native/standalone data source.</param>
        public ExtendedDataBuilder(ThemeCache themes)
        {
            m_themeCache = themes;

            m_extendableValues = null;
            m_thematicValues = null;
        }

        /// <summary>
        /// Accumulates extendables which contain coordinate information subject to thematic assignment, as
        /// well as the correct offsets into the extendables for finding the information.
        /// </summary>
        /// <param name="spatialColumn">The database column definition for the spatial column that contains
        /// the extendables.</param>
        /// <param name="extendable">The extendable, existing in memory.</param>
        /// <param name="offsets">The array of offsets into the extendable at which information subject to
        /// being themed is located.</param>
        public void Add(
            IECColumnDefinition spatialColumn,
            IExtendable extendable,
            IList<uint> offsets)
        {
            if ((null == m_themeCache) ||
                (null == extendable) ||
                (spatialColumn == null) ||
                (null == offsets))
            {
                return;
            }

            if (null == m_extendableValues)
            {
                m_extendableValues = new Dictionary<IECColumnDefinition, KeyValuePair<IExtendable, IList<uint>>>();
            }

            m_extendableValues.Add(spatialColumn, new KeyValuePair<IExtendable, IList<uint>>(extendable, offsets));
        }

        /// <summary>
        /// Accumulates relational values which provide actual values related to extendables retrieved and
        /// stored with the the <see cref="Add(IECColumnDefinition,IExtendable,IList{System.UInt32})"/> method.
        /// </summary>
        /// <param name="thematicColumn">The database column definition for the thematic value that gives
        /// information about how to paint (set appearance of) the extendable.</param>
        /// <param name="value">The actual relational value defined in the column.</param>
        public void Add(
            ThematicColumnInfo thematicColumn,
            Object value)
        {
            if ((null == m_themeCache) || (null == value) || (null == thematicColumn))
            {
                return;
            }

            if (null == m_thematicValues)
            {
                m_thematicValues = new Dictionary<ThematicColumnInfo, Object>();
            }

            m_thematicValues.Add(thematicColumn, value);
        }

        /// <summary>
        /// Applies the accumulated <see cref="Bentley.Geospatial.Support.Appearance"/> values from the database
        /// to the corresponding geometry instances.
        /// </summary>
        public void Apply()
        {
            if ((null == m_extendableValues) || (null == m_thematicValues))
            {
                return;
            }

            // Cache map of geometry -> theme.
            IDictionary<
                KeyValuePair<IExtendable, IList<uint>>,
                IList<Theme>> extendableThemeMap = CreateMap();

            // Find and set values of the first theme in the geometry's collection of themes... 
            foreach (KeyValuePair<KeyValuePair<IExtendable, IList<uint>>, IList<Theme>> mapItem in extendableThemeMap)
            {
                // Find the geometry.
                KeyValuePair<IExtendable, IList<uint>> geomPair = mapItem.Key;

                foreach (Theme theme in mapItem.Value)
                {
                    /* get the ThematicColumnInfo's from the theme, which indicate
                        where to find the appearance style thematics (colors, texture, etc.)
                        See SetAppearance(), to see how this use works. */
                    IList<ThematicColumnInfo> columns = theme.AssociatedColumns;
                    if (null != columns && SetAppearance(columns, geomPair))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Determines the available appearance parameters defined by the
        /// specified theme and design model data. If no column for a thematic
        /// value is specified, it is not set.
        /// <para/>
        /// As a postprocess, the appearance of the specified graphic element
        /// is set with the available appearance parameters.
        /// </summary>
        /// <param name="pair">
        /// A graphic element.
        /// </param>
        /// <returns>
        /// true if any thematic value are available. Otherwise, false.
        /// </returns>
        private bool SetAppearance(
            IList<ThematicColumnInfo> associatedColumns,
            KeyValuePair<IExtendable, IList<uint>> pair)
        {
            bool isSet = false;
            Appearance appearanceForTheme = null;
            IExtendable geom = pair.Key;
            string macro = null;
            byte[] binary = null;

            foreach (ThematicColumnInfo info in associatedColumns)
            {
                object value;
                if (m_thematicValues.TryGetValue(info, out value))
                {
                    ThematicColumnType type = info.ThematicColumnType;
                    if ((type & ThematicColumnType.STYLE_COLOR) != 0)
                    {
                        SetColor(ref appearanceForTheme, value);
                    }
                    else if ((type & (ThematicColumnType.STYLE_TEXTURE_REFERENCE | ThematicColumnType.STYLE_TEXTURE_URL)) != 0)
                    {
                        macro = value as string;
                    }
                    else if ((type & ThematicColumnType.STYLE_TEXTURE_BINARY) != 0)
                    {
                        binary = value as byte[];
                    }
                    else if ((type & ThematicColumnType.STYLE_TEXTURE_COORDS) != 0)
                    {
                        SetTextureCoords(pair, value);
                    }
                    isSet = true;
                }
            }

            if (binary != null)
            {
                Texture texture = new Texture();
                texture.TextureImageId = macro;
                texture.SetTextureImage(binary);

                var textures = new List<ITexture>();
                AppearanceHelper.SetTexturesIn(geom, textures);
                textures.Add(texture);
            }
            else if (macro != null)
            {
                TextureReference texture = new TextureReference();
                texture.TextureImageId = macro;

                var textures = new List<ITextureReference>();
                AppearanceHelper.SetTextureReferencesIn(geom, textures);
                textures.Add(texture);
            }

            if (appearanceForTheme != null)
            {
                AppearanceHelper.SetAppearanceIn(geom, appearanceForTheme);
            }

            return isSet;
        }

        private void SetTextureCoords(
            KeyValuePair<IExtendable, IList<uint>> pair,
            object thematicValue)
        {
            IOgcGeometry geometry = pair.Key as IOgcGeometry;
            if (null == geometry)
            {
                return;
            }

            Array values = thematicValue as Array;
            if (null == values)
            {
                return;
            }

            double[] doubleValues = values as double[];
            float[] floatValues = values as float[];
            if ((null == doubleValues) && (null == floatValues))
            {
                return;
            }

            IList<PointF> coordinates = new List<PointF>();
            if (null != doubleValues)
            {
                for (int index = 0; index < doubleValues.Length - 1; index += 2)
                {
                    PointF point = new PointF((float)doubleValues[index], (float)doubleValues[index + 1]);
                    coordinates.Add(point);
                }
            }
            else
            {
                for (int index = 0; index < floatValues.Length - 1; index += 2)
                {
                    PointF point = new PointF(floatValues[index], floatValues[index + 1]);
                    coordinates.Add(point);
                }
            }

            ApplyCoordinates(geometry, coordinates.GetEnumerator(), pair.Value.GetEnumerator());
        }

        private void ApplyCoordinates(
            IOgcGeometry asGeometry,
            IEnumerator<PointF> coordinates,
            IEnumerator<uint> elementInfo)
        {
            uint previous = 1;
            if (elementInfo.MoveNext())
            {
                previous = elementInfo.Current;
            }

            IOgcCurveRing curveRing = asGeometry as IOgcCurveRing;
            if (null != curveRing)
            {
                ApplyCoordinatesToCurveRing(curveRing, coordinates, elementInfo, ref previous);
                return;
            }

            IOgcPolygon polygon = asGeometry as IOgcPolygon;
            if (null != polygon)
            {
                ApplyCoordinatesToPolygon(polygon, coordinates, elementInfo, ref previous);
                return;
            }

            IOgcMultiPolygon multiPolygon = asGeometry as IOgcMultiPolygon;
            if (null != multiPolygon)
            {
                foreach (IOgcPolygon memberPolygon in multiPolygon.Polygons)
                {
                    ApplyCoordinatesToPolygon(memberPolygon, coordinates, elementInfo, ref previous);
                }
                return;
            }

            throw ThrowingPolicy.Apply(new ProgrammerException(
                "Applying texture coordinates to geometry [" + asGeometry.ToString() + "] not supported."));
        }

        private void ApplyCoordinatesToPolygon(
            IOgcPolygon asPolygon,
            IEnumerator<PointF> coordinates,
            IEnumerator<uint> elementInfo,
            ref uint previous)
        {
            ApplyCoordinatesToCurveRing(asPolygon.Exterior, coordinates, elementInfo, ref previous);
            foreach (IOgcCurveRing interior in asPolygon.Interiors)
            {
                ApplyCoordinatesToCurveRing(interior, coordinates, elementInfo, ref previous);
            }
        }

        private void ApplyCoordinatesToCurveRing(
            IOgcCurveRing asCurveRing,
            IEnumerator<PointF> coordinates,
            IEnumerator<uint> offsets,
            ref uint previous)
        {
            IList<PointF> ringCoordinates = new List<PointF>();
            bool isLast = !offsets.MoveNext();
            uint current = isLast ? uint.MaxValue : offsets.Current;
            uint count = current - previous;
            previous = current;

            for (int index = 0; index < count; index++)
            {
                if (!coordinates.MoveNext())
                {
                    if (isLast)
                    {
                        break;
                    }
                    throw ThrowingPolicy.Apply(new ProgrammerException(
                        "Unexpected mismatch between texture coordinates array and geometry."));
                }
                ringCoordinates.Add(coordinates.Current);
            }

            AppearanceHelper.SetTextureCoordinatesIn((IExtendable)asCurveRing, ringCoordinates);
        }

        private static void SetColor(
            ref Appearance appearanceForTheme,
            object thematicValue)
        {
            string sValue = thematicValue as string;
            if (null == sValue)
            {
                return;
            }
            uint rgb;
            if (!uint.TryParse(sValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
            {
                return;
            }
            if (null == appearanceForTheme)
            {
                appearanceForTheme = new Appearance();
            }
            Color color = Color.FromArgb((((int)rgb) & 0xFF0000) >> 16, (((int)rgb) & 0xFF00) >> 8, ((int)rgb) & 0xFF);
            appearanceForTheme.DiffuseColor = color;
        }

        private IDictionary<
                KeyValuePair<IExtendable, IList<uint>>,
                IList<Theme>> CreateMap()
        {
            IDictionary<
                    KeyValuePair<IExtendable, IList<uint>>,
                    IList<Theme>> map = new Dictionary<KeyValuePair<IExtendable, IList<uint>>, IList<Theme>>();

            // Use mapping of extendables to thematic columns to get geometry to theme assignment.
            foreach (KeyValuePair<IECColumnDefinition, KeyValuePair<IExtendable, IList<uint>>> pair in m_extendableValues)
            {
                IECColumnDefinition column = pair.Key;
                string tableName = column.TableName.ToUpperInvariant();
                IDictionary<string, IList<Theme>> themeList = m_themeCache[tableName];

                if (null != themeList)
                {
                    string columnName = column.ColumnName;
                    IList<Theme> themes = themeList[columnName];
                    if (null != themes)
                    {
                        map.Add(pair.Value, themes);
                    }
                }
            }

            return map;
        }
    }
}
