/*
 * Static helpers that find layers and fields in a data set, and process-wide settings shared by
 * every caller: the display length unit, the active domain data set and the IDataTools
 * implementation type. A layer name without a directory separator is resolved against the passed
 * data set. A name with one is opened through a lazily built IDataTools instance, which needs
 * SetDataToolsType to be called first. The same instance backs the dialog and LayerExists. The
 * field-listing methods return sorted names whose data type matches any requested type, or a
 * localized placeholder entry when the layer cannot be read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.LoadBuilder.Calculations
{
    public class LoadBuilderLibrary
    {
        /// <summary>
        /// Inches is the display unit until SetDisplayLengthUnit replaces it.
        /// </summary>
        private static LengthUnit m_lengthUnit = LengthUnit.Inches;
        /// <summary>
        /// DataTools builds this type through its public parameterless constructor on first use; if
        /// the type is unset or has no such constructor, that first use throws.
        /// </summary>
        private static Type m_dataToolsType;
        private static IDataTools m_dataTools;
        private static IDomainDataSet m_dataSet;

        /// <summary>
        /// Walks layers in the order DataLayerNames gives and returns the first whose shape type
        /// matches, joined to the data set path or bare; returns an empty string if none match. The
        /// using disposes every opened layer, including the one returned early.
        /// </summary>
        public static string FirstLayerByType(DomainElementShapeType shapeType, bool includePath, IDataSet defaultDataSet)
        {
            string[] layerNames = defaultDataSet.DataLayerNames();
            foreach (string t in layerNames)
            {
                using (IDataLayer tempLayer = defaultDataSet.DataLayer(t))
                    if (tempLayer.ShapeType == shapeType)
                    {
                        if (includePath)
                            return Path.Combine(defaultDataSet.Path, tempLayer.Name);
                        else
                            return tempLayer.Name;
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// includePath is fixed to true, so a match comes back as a full path.
        /// </summary>
        public static string FirstLayerByType(DomainElementShapeType shapeType, IDataSet defaultDataSet)
        {
            return FirstLayerByType(shapeType, true, defaultDataSet);
        }

        /// <summary>
        /// Collects the layer's fields whose data type equals any entry in types, then sorts them;
        /// for example, types {X, Y} and fields C:Y, A:X, B:Z give [A, C]. A layer with no matching
        /// fields yields an empty list.
        /// </summary>
        public static IList Fields(string layerName, FieldDataType[] types, IDataSet defaultDataSet)
        {
            ArrayList fieldNames = new ArrayList();
            IDataLayer layer = null;

            string[] fields = null;
            try
            {
                // A name with no directory separator is a bare layer name; anything containing one
                // is treated as a path and opened through DataTools.
                if (layerName.IndexOf(Path.DirectorySeparatorChar.ToString()) == -1)
                {
                    //layerName is a Layer Name, not a full path to a layer
                    layer = defaultDataSet.DataLayer(layerName);
                }
                else
                {
                    //layerName is full path, ie defaultDataset.FilePath + Layer Name
                    layer = DataTools.OpenLayer(layerName);
                }
            }
            catch (Exception)
            {
                // An open failure returns a list holding only the localized placeholder, so the
                // caller still gets an item to show.
                fieldNames.Add(TextManager.Current["hlbde.info.NoneEntry"]);
                return fieldNames;
            }

            try
            {
                fields = layer.GetFieldNames();

                foreach (string t in fields)
                {
                    FieldDataType fieldType = layer.GetFieldDataType(t);

                    // The break adds a field at most once, even when types lists the same value
                    // twice.
                    foreach (FieldDataType checkType in types)
                    {
                        if (fieldType == checkType)
                        {
                            fieldNames.Add(t);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure partway returns the fields found so far, unsorted; the placeholder is
                // added only when nothing was found.
                if (fieldNames.Count == 0)
                {
                    fieldNames.Add(TextManager.Current["hlbde.info.NoneEntry"]);
                }

                return fieldNames;
            }
            finally
            {
                // The finally disposes the opened layer on both the normal path and the return
                // from the catch.
                if (layer != null)
                    layer.Dispose();
            }

            // Sorting uses the ArrayList default comparer on the field name strings.
            fieldNames.Sort();
            return fieldNames;
        }

        /// <summary>
        /// Works exactly as Fields does: the same layer lookup, type filter, placeholder fallback
        /// and sorting.
        /// </summary>
        public static IList MultipleLayerFields(string layerName, FieldDataType[] types, IDataSet defaultDataSet)
        {
            ArrayList fieldNames = new ArrayList();
            IDataLayer layer = null;

            string[] fields = null;
            try
            {
                if (layerName.IndexOf(Path.DirectorySeparatorChar.ToString()) == -1)
                {
                    //layerName is a Layer Name, not a full path to a layer
                    layer = defaultDataSet.DataLayer(layerName);
                }
                else
                {
                    //layerName is full path, ie defaultDataset.FilePath + Layer Name
                    layer = DataTools.OpenLayer(layerName);
                }
            }
            catch (Exception)
            {
                fieldNames.Add(TextManager.Current["hlbde.info.NoneEntry"]);
                return fieldNames;
            }

            try
            {
                fields = layer.GetFieldNames();

                foreach (string t in fields)
                {
                    FieldDataType fieldType = layer.GetFieldDataType(t);

                    foreach (FieldDataType checkType in types)
                    {
                        if (fieldType == checkType)
                        {
                            fieldNames.Add(t);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (fieldNames.Count == 0)
                {
                    fieldNames.Add(TextManager.Current["hlbde.info.NoneEntry"]);
                }

                return fieldNames;
            }
            finally
            {
                if (layer != null)
                    layer.Dispose();
            }

            fieldNames.Sort();
            return fieldNames;
        }

        /// <summary>
        /// Scans fields in layer order for the first one of the given type; if suggestedName is
        /// non-empty, only a field with exactly that name and that type qualifies. Returns an empty
        /// string when none qualify. Unlike Fields, errors from opening the layer are not caught
        /// and reach the caller.
        /// </summary>
        public static string FirstFieldForLayer(string layerName, FieldDataType type,
            string suggestedName, IDataSet defaultDataSet)
        {
            IDataLayer layer;
            if (layerName.IndexOf(Path.DirectorySeparatorChar.ToString()) == -1)
            {
                //layerName is a Layer Name, not a full path to a layer
                layer = defaultDataSet.DataLayer(layerName);
            }
            else
            {
                //layerName is full path, ie defaultDataset.FilePath + Layer Name
                layer = DataTools.OpenLayer(layerName);
            }

            try
            {
                string[] fields = layer.GetFieldNames();

                for (int t = 0; t < fields.Length; t++)
                {
                    FieldDataType fieldType = layer.GetFieldDataType(fields[t]);
                    if (fieldType == type)
                    {
                        // A null or empty suggestion accepts the first field of the matching type.
                        if (suggestedName == null || suggestedName.Equals(string.Empty) || suggestedName.Equals(fields[t]))
                        {
                            return fields[t];
                        }
                    }
                }
            }
            finally
            {
                // Disposes the layer whether the scan returns a name, finds nothing or throws.
                layer.Dispose();
            }

            return string.Empty;
        }

        /// <summary>
        /// Passing a null suggested name makes this return the first field of the type.
        /// </summary>
        public static string FirstFieldForLayer(string layerName, FieldDataType type, IDataSet defaultDataSet)
        {
            return FirstFieldForLayer(layerName, type, null, defaultDataSet);
        }

        /// <summary>
        /// The title comes from the localized text table; the result is whatever the DataTools
        /// dialog returns.
        /// </summary>
        public static string GetLayerFromUserDialog(IntPtr ownerWindowHandle, string startLocation, DomainElementShapeType[] filter, Syrofen.Domain.IDomainElementManager[] domainElementManagers, bool isMultipleDomainElementsAllowed)
        {
            string title = TextManager.Current["selectFeatureClass"];

            return DataTools.OpenWithDialogPrompting(ownerWindowHandle, title, startLocation, filter, 
                domainElementManagers, isMultipleDomainElementsAllowed);
        }

        /// <summary>
        /// True only when the layer's data set reports meters; the data set is disposed after the
        /// check.
        /// </summary>
        public static bool IsSI(IDataLayer dataLayer)
        {
            using (IDataSet dataset = dataLayer.GetDataSet())
                return dataset.LengthUnit == LengthUnit.Meters;
        }

        public static bool LayerExists(string layerName)
        {
            return DataTools.LayerExists(layerName);
        }

        /// <summary>
        /// Must run before any call that reaches DataTools. Once the instance has been created, a
        /// new type set here does not replace it.
        /// </summary>
        public static void SetDataToolsType(Type dataToolsType)
        {
            m_dataToolsType = dataToolsType;
        }

        /// <summary>
        /// Shared by every caller through ActiveDomainDataSet until it is set again.
        /// </summary>
        public static void SetActiveDomainDataSet(IDomainDataSet dataSet)
        {
            m_dataSet = dataSet;
        }

        public static void SetDisplayLengthUnit(LengthUnit unit)
        {
            m_lengthUnit = unit;
        }

        #region Accessors
        public static IDomainDataSet ActiveDomainDataSet
        {
            get { return m_dataSet; }
        }

        public static LengthUnit DisplayLengthUnit
        {
            get { return m_lengthUnit; }
        }

        private static IDataTools DataTools
        {
            get
            {
                // The instance is created on the first access and the same one is returned
                // afterwards.
                if (m_dataTools == null)
                {
                    m_dataTools = (IDataTools)m_dataToolsType.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
                }
                return m_dataTools;
            }
        }
        #endregion Accessors
    }
}
