/*
 * Holds a symbology definition: an ID, a label and six independent ID-keyed tables of annotation,
 * color-coding, group, node, link and polygon element-type settings. Write puts the ID and Label
 * as attributes on the element the caller opened. It then writes one list element per table, each
 * with a Count attribute and one child per entry. Read walks the same six sections in the same
 * order, so the two methods must change together. Other members list keys, fetch entries, add
 * defaults, replace entries and remove them per table, and CopyDataFrom swaps tables for per-entry
 * clones, optionally leaving the annotation, color-coding and group tables untouched.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class SymbologyDefinition : IStorageAtom, INamable
    {
        #region Fields

        /// <summary>
        /// Fallback label for the one-argument constructor, and for Read when the Label attribute
        /// is absent.
        /// </summary>
        public const string DEFAULT_LABEL = "";

        private int m_id;
        private string m_label = DEFAULT_LABEL;

        /// <summary>
        /// Each table maps an entry ID to its data object. The Set methods keep the object's own ID
        /// equal to its key, and Read keys each entry by the ID that the item reads for itself.
        /// </summary>
        private Dictionary<int, SymbologyDefinitionAnnotationData> m_idToAnnotationDataMap
            = new Dictionary<int, SymbologyDefinitionAnnotationData>();
        private Dictionary<int, SymbologyDefinitionColorCodingData> m_idToColorCodingDataMap
            = new Dictionary<int, SymbologyDefinitionColorCodingData>();
        private Dictionary<int, SymbologyDefinitionGroupData> m_idToGroupDataMap
            = new Dictionary<int, SymbologyDefinitionGroupData>();
        private Dictionary<int, SymbologyDefinitionNodeElementTypeData> m_idToNodeElementTypeDataMap
            = new Dictionary<int, SymbologyDefinitionNodeElementTypeData>();
        private Dictionary<int, SymbologyDefinitionLinkElementTypeData> m_idToLinkElementTypeDataMap
            = new Dictionary<int, SymbologyDefinitionLinkElementTypeData>();
        private Dictionary<int, SymbologyDefinitionPolygonElementTypeData> m_idToPolygonElementTypeDataMap
            = new Dictionary<int, SymbologyDefinitionPolygonElementTypeData>();
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Label at DEFAULT_LABEL and all six tables empty.
        /// </summary>
        public SymbologyDefinition(int id)
        {
            m_id = id;
        }

        public SymbologyDefinition(int id, string label) : this(id)
        {
            m_label = label;
        }
        #endregion

        #region Properties

        #region INamable Members

        /// <summary>
        /// Returns the same fixed text for every instance, no matter what the ID or Label is.
        /// </summary>
        public string Name
        {
            get { return "SymbologyDefinition"; }
        }

        #endregion

        /// <summary>
        /// Read also overwrites this value from the ID attribute, defaulting to 0.
        /// </summary>
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// The stream must be an IStorageXmlReadStream, otherwise the cast throws
        /// InvalidCastException. Entries are added to the existing tables without clearing them
        /// first, and Dictionary.Add throws ArgumentException if an item's ID is already present.
        /// </summary>
        public void Read(IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream reader = (IStorageXmlReadStream)stream;

            m_id = reader.ReadIntAttribute(IdAttribute, 0);
            m_label = reader.ReadStringAttribute(LabelAttribute, DEFAULT_LABEL);

            // Moves to the annotation list node, whose Count attribute sets how many item nodes
            // follow.
            reader.NextContentNode();
            int annotationDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < annotationDataMapCount; ++counter)
            {
                // Each item is positioned on its own node before it reads its own attributes and
                // content from the shared stream.
                reader.NextContentNode();
                SymbologyDefinitionAnnotationData annotationData = new SymbologyDefinitionAnnotationData();
                annotationData.Read(stream, version);
                this.IDToAnnotationDataMap.Add(annotationData.ID, annotationData);
            }
            // The extra advance happens only after a non-empty list. A section therefore takes
            // count + 2 advances when it has items and 1 when it is empty; for example, a Count of
            // 3 gives 1 + 3 + 1 = 5. Every section below repeats this pattern, and the section
            // order must stay the same as the order Write produces.
            if (annotationDataMapCount > 0)
            {
                reader.NextContentNode();
            }

            // The color-coding list is second, matching the order in Write.
            reader.NextContentNode();
            int colorCodingDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < colorCodingDataMapCount; ++counter)
            {
                reader.NextContentNode();
                SymbologyDefinitionColorCodingData colorCodingData = new SymbologyDefinitionColorCodingData();
                colorCodingData.Read(stream, version);
                this.IDToColorCodingDataMap.Add(colorCodingData.ID, colorCodingData);
            }
            if (colorCodingDataMapCount > 0)
            {
                reader.NextContentNode();
            }

            // The group list is third.
            reader.NextContentNode();
            int groupDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < groupDataMapCount; ++counter)
            {
                reader.NextContentNode();
                SymbologyDefinitionGroupData groupData = new SymbologyDefinitionGroupData();
                groupData.Read(stream, version);
                this.IDToGroupDataMap.Add(groupData.ID, groupData);
            }
            if (groupDataMapCount > 0)
            {
                reader.NextContentNode();
            }

            // The node element-type list is fourth.
            reader.NextContentNode();
            int nodeElementTypeDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < nodeElementTypeDataMapCount; ++counter)
            {
                reader.NextContentNode();
                SymbologyDefinitionNodeElementTypeData nodeElementTypeData = new SymbologyDefinitionNodeElementTypeData();
                nodeElementTypeData.Read(stream, version);
                this.IDToNodeElementTypeDataMap.Add(nodeElementTypeData.ID, nodeElementTypeData);
            }
            if (nodeElementTypeDataMapCount > 0)
            {
                reader.NextContentNode();
            }

            // The link element-type list is fifth.
            reader.NextContentNode();
            int linkElementTypeDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < linkElementTypeDataMapCount; ++counter)
            {
                reader.NextContentNode();
                SymbologyDefinitionLinkElementTypeData linkElementTypeData = new SymbologyDefinitionLinkElementTypeData();
                linkElementTypeData.Read(stream, version);
                this.IDToLinkElementTypeDataMap.Add(linkElementTypeData.ID, linkElementTypeData);
            }
            if (linkElementTypeDataMapCount > 0)
            {
                reader.NextContentNode();
            }

            // The polygon element-type list is last.
            reader.NextContentNode();
            int polygonElementTypeDataMapCount = reader.ReadIntAttribute(CountAttribute, 0);
            for (int counter = 0; counter < polygonElementTypeDataMapCount; ++counter)
            {
                reader.NextContentNode();
                SymbologyDefinitionPolygonElementTypeData polygonElementTypeData = new SymbologyDefinitionPolygonElementTypeData();
                polygonElementTypeData.Read(stream, version);
                this.IDToPolygonElementTypeDataMap.Add(polygonElementTypeData.ID, polygonElementTypeData);
            }
            if (polygonElementTypeDataMapCount > 0)
            {
                reader.NextContentNode();
            }
            // A final advance follows the polygon section whatever its count.
            reader.NextContentNode();
        }

        /// <summary>
        /// Writes into the element the caller has already opened; no start or end element is
        /// written for the definition itself. The stream must be an IStorageXmlWriteStream,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        public void Write(IStorageWriteStream stream)
        {
            IStorageXmlWriteStream writer = (IStorageXmlWriteStream)stream;

            writer.WriteAttribute(IdAttribute, m_id);
            writer.WriteAttribute(LabelAttribute, m_label);

            // Read does not check the list and item tag names. It relies only on node order and on
            // the ID, Label and Count attributes.
            writer.WriteStartElement(SymbologyDefinitionAnnotationDataListTag);
            // Count is the table size, which is exactly the number of item elements that Read will
            // loop over.
            writer.WriteAttribute(CountAttribute, this.IDToAnnotationDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionAnnotationData> kvp in this.IDToAnnotationDataMap)
            {
                // Each entry writes its own attributes and content inside its item element.
                // Entries appear in dictionary enumeration order, and Read re-keys them by their
                // stored ID, so that order does not matter on load.
                writer.WriteStartElement(SymbologyDefinitionAnnotationDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(SymbologyDefinitionColorCodingDataListTag);
            writer.WriteAttribute(CountAttribute, this.IDToColorCodingDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionColorCodingData> kvp in this.IDToColorCodingDataMap)
            {
                writer.WriteStartElement(SymbologyDefinitionColorCodingDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(SymbologyDefinitionGroupDataListTag);
            writer.WriteAttribute(CountAttribute, this.IDToGroupDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionGroupData> kvp in this.IDToGroupDataMap)
            {
                writer.WriteStartElement(SymbologyDefinitionGroupDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(SymbologyDefinitionNodeElementTypeDataListTag);
            writer.WriteAttribute(CountAttribute, this.IDToNodeElementTypeDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionNodeElementTypeData> kvp in this.IDToNodeElementTypeDataMap)
            {
                writer.WriteStartElement(SymbologyDefinitionNodeElementTypeDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(SymbologyDefinitionLinkElementTypeDataListTag);
            writer.WriteAttribute(CountAttribute, this.IDToLinkElementTypeDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionLinkElementTypeData> kvp in this.IDToLinkElementTypeDataMap)
            {
                writer.WriteStartElement(SymbologyDefinitionLinkElementTypeDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(SymbologyDefinitionPolygonElementTypeDataListTag);
            writer.WriteAttribute(CountAttribute, this.IDToPolygonElementTypeDataMap.Count);
            foreach (KeyValuePair<int, SymbologyDefinitionPolygonElementTypeData> kvp in this.IDToPolygonElementTypeDataMap)
            {
                writer.WriteStartElement(SymbologyDefinitionPolygonElementTypeDataTag);
                kvp.Value.Write(stream);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        #endregion

        #region Data Methods

        /// <summary>
        /// Returns a new array of the keys, so changing the array does not affect the table, and an
        /// empty table gives an empty array. The order follows the dictionary's enumeration, and
        /// the other Get...IDs methods below work the same way.
        /// </summary>
        public int[] GetAnnotationIDs()
        {
            int[] keys = new int[this.IDToAnnotationDataMap.Count];
            this.IDToAnnotationDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int[] GetColorCodingIDs()
        {
            int[] keys = new int[this.IDToColorCodingDataMap.Count];
            this.IDToColorCodingDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int[] GetGroupIDs()
        {
            int[] keys = new int[this.IDToGroupDataMap.Count];
            this.IDToGroupDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int[] GetNodeElementTypeIDs()
        {
            int[] keys = new int[this.IDToNodeElementTypeDataMap.Count];
            this.IDToNodeElementTypeDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int[] GetLinkElementTypeIDs()
        {
            int[] keys = new int[this.IDToLinkElementTypeDataMap.Count];
            this.IDToLinkElementTypeDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int[] GetPolygonElementTypeIDs()
        {
            int[] keys = new int[this.IDToPolygonElementTypeDataMap.Count];
            this.IDToPolygonElementTypeDataMap.Keys.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// Returns null when the ID has no entry instead of throwing the way the indexer would; the
        /// other Get...Data methods behave the same.
        /// </summary>
        public SymbologyDefinitionAnnotationData GetAnnotationData(int id)
        {
            if (this.IDToAnnotationDataMap.ContainsKey(id))
            {
                return this.IDToAnnotationDataMap[id];
            }
            else
            {
                return null;
            }
        }

        public SymbologyDefinitionColorCodingData GetColorCodingData(int id)
        {
            if (this.IDToColorCodingDataMap.ContainsKey(id))
            {
                return this.IDToColorCodingDataMap[id];
            }
            else
            {
                return null;
            }
        }

        public SymbologyDefinitionGroupData GetGroupData(int id)
        {
            if (this.IDToGroupDataMap.ContainsKey(id))
            {
                return this.IDToGroupDataMap[id];
            }
            else
            {
                return null;
            }
        }

        public SymbologyDefinitionNodeElementTypeData GetNodeElementTypeData(int id)
        {
            if (this.IDToNodeElementTypeDataMap.ContainsKey(id))
            {
                return this.IDToNodeElementTypeDataMap[id];
            }
            else
            {
                return null;
            }
        }

        public SymbologyDefinitionLinkElementTypeData GetLinkElementTypeData(int id)
        {
            if (this.IDToLinkElementTypeDataMap.ContainsKey(id))
            {
                return this.IDToLinkElementTypeDataMap[id];
            }
            else
            {
                return null;
            }
        }

        public SymbologyDefinitionPolygonElementTypeData GetPolygonElementTypeData(int id)
        {
            if (this.IDToPolygonElementTypeDataMap.ContainsKey(id))
            {
                return this.IDToPolygonElementTypeDataMap[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Stores a new default entry under the ID and silently replaces any existing entry for
        /// that ID; the other Add...Data methods do the same for their tables.
        /// </summary>
        public void AddAnnotationData(int id)
        {
            this.IDToAnnotationDataMap[id] = new SymbologyDefinitionAnnotationData(id);
        }

        public void AddColorCodingData(int id)
        {
            this.IDToColorCodingDataMap[id] = new SymbologyDefinitionColorCodingData(id);
        }

        public void AddGroupData(int id)
        {
            this.IDToGroupDataMap[id] = new SymbologyDefinitionGroupData(id);
        }

        public void AddNodeElementTypeData(int id)
        {
            this.IDToNodeElementTypeDataMap[id] = new SymbologyDefinitionNodeElementTypeData(id);
        }

        public void AddLinkElementTypeData(int id)
        {
            this.IDToLinkElementTypeDataMap[id] = new SymbologyDefinitionLinkElementTypeData(id);
        }

        public void AddPolygonElementTypeData(int id)
        {
            this.IDToPolygonElementTypeDataMap[id] = new SymbologyDefinitionPolygonElementTypeData(id);
        }

        /// <summary>
        /// Overwrites data.ID with the key so that the stored object and its key agree, which keeps
        /// the entry under the same key after a Write and Read round trip. The caller's object
        /// itself is stored, so later changes to it show up in this table.
        /// </summary>
        public void SetAnnotationData(int id, SymbologyDefinitionAnnotationData data)
        {
            data.ID = id;
            this.IDToAnnotationDataMap[id] = data;
        }

        public void SetColorCodingData(int id, SymbologyDefinitionColorCodingData data)
        {
            data.ID = id;
            this.IDToColorCodingDataMap[id] = data;
        }

        public void SetGroupData(int id, SymbologyDefinitionGroupData data)
        {
            data.ID = id;
            this.IDToGroupDataMap[id] = data;
        }

        public void SetNodeElementTypeData(int id, SymbologyDefinitionNodeElementTypeData data)
        {
            data.ID = id;
            this.IDToNodeElementTypeDataMap[id] = data;
        }

        public void SetLinkElementTypeData(int id, SymbologyDefinitionLinkElementTypeData data)
        {
            data.ID = id;
            this.IDToLinkElementTypeDataMap[id] = data;
        }

        public void SetPolygonElementTypeData(int id, SymbologyDefinitionPolygonElementTypeData data)
        {
            data.ID = id;
            this.IDToPolygonElementTypeDataMap[id] = data;
        }

        /// <summary>
        /// Returns the removed entry, or null if the ID was absent.
        /// </summary>
        public SymbologyDefinitionAnnotationData RemoveAnnotationData(int id)
        {
            if (this.IDToAnnotationDataMap.ContainsKey(id))
            {
                SymbologyDefinitionAnnotationData temp = this.IDToAnnotationDataMap[id];
                this.IDToAnnotationDataMap.Remove(id);
                return temp;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike RemoveAnnotationData, this method and the remove methods below read the entry
        /// through the indexer first. An absent ID therefore throws KeyNotFoundException and
        /// nothing is removed.
        /// </summary>
        public SymbologyDefinitionColorCodingData RemoveColorCodingData(int id)
        {
            SymbologyDefinitionColorCodingData temp = this.IDToColorCodingDataMap[id];
            this.IDToColorCodingDataMap.Remove(id);
            return temp;
        }

        public SymbologyDefinitionGroupData RemoveGroupData(int id)
        {
            SymbologyDefinitionGroupData temp = this.IDToGroupDataMap[id];
            this.IDToGroupDataMap.Remove(id);
            return temp;
        }

        public SymbologyDefinitionNodeElementTypeData RemoveNodeElementTypeData(int id)
        {
            SymbologyDefinitionNodeElementTypeData temp = this.IDToNodeElementTypeDataMap[id];
            this.IDToNodeElementTypeDataMap.Remove(id);
            return temp;
        }

        public SymbologyDefinitionLinkElementTypeData RemoveLinkElementTypeData(int id)
        {
            SymbologyDefinitionLinkElementTypeData temp = this.IDToLinkElementTypeDataMap[id];
            this.IDToLinkElementTypeDataMap.Remove(id);
            return temp;
        }

        public SymbologyDefinitionPolygonElementTypeData RemovePolygonElementTypeData(int id)
        {
            SymbologyDefinitionPolygonElementTypeData temp = this.IDToPolygonElementTypeDataMap[id];
            this.IDToPolygonElementTypeDataMap.Remove(id);
            return temp;
        }

        #endregion

        #region CopyFrom Methods

        /// <summary>
        /// Copies all six tables.
        /// </summary>
        public void CopyDataFrom(SymbologyDefinition symbologyDefinition)
        {
            this.CopyDataFrom(symbologyDefinition, false);
        }

        /// <summary>
        /// A null source leaves this object unchanged, and ID and Label are never copied. Each
        /// copied table is replaced by a new dictionary holding Clone() results, so the
        /// dictionaries are not shared with the source. With copyElementTypesOnly set to true, only
        /// the node, link and polygon tables are replaced, and the annotation, color-coding and
        /// group tables keep their current contents.
        /// </summary>
        public void CopyDataFrom(SymbologyDefinition symbologyDefinition,
            bool copyElementTypesOnly)
        {
            if (symbologyDefinition == null)
            {
                return;
            }

            if (!copyElementTypesOnly)
            {
                this.m_idToAnnotationDataMap
                    = this.CloneDictionary(symbologyDefinition.m_idToAnnotationDataMap);
                this.m_idToColorCodingDataMap
                    = this.CloneDictionary(symbologyDefinition.m_idToColorCodingDataMap);
                this.m_idToGroupDataMap
                    = this.CloneDictionary(symbologyDefinition.m_idToGroupDataMap);
            }

            this.m_idToNodeElementTypeDataMap
                = this.CloneDictionary(symbologyDefinition.m_idToNodeElementTypeDataMap);
            this.m_idToLinkElementTypeDataMap =
                this.CloneDictionary(symbologyDefinition.m_idToLinkElementTypeDataMap);
            this.m_idToPolygonElementTypeDataMap =
                this.CloneDictionary(symbologyDefinition.m_idToPolygonElementTypeDataMap);
        }

        #endregion

        #region Private Properties

        private Dictionary<int, SymbologyDefinitionAnnotationData> IDToAnnotationDataMap
        {
            get { return m_idToAnnotationDataMap; }
        }

        private Dictionary<int, SymbologyDefinitionColorCodingData> IDToColorCodingDataMap
        {
            get { return m_idToColorCodingDataMap; }
        }

        private Dictionary<int, SymbologyDefinitionGroupData> IDToGroupDataMap
        {
            get { return m_idToGroupDataMap; }
        }

        private Dictionary<int, SymbologyDefinitionNodeElementTypeData> IDToNodeElementTypeDataMap
        {
            get { return m_idToNodeElementTypeDataMap; }
        }

        private Dictionary<int, SymbologyDefinitionLinkElementTypeData> IDToLinkElementTypeDataMap
        {
            get { return m_idToLinkElementTypeDataMap; }
        }

        private Dictionary<int, SymbologyDefinitionPolygonElementTypeData> IDToPolygonElementTypeDataMap
        {
            get { return m_idToPolygonElementTypeDataMap; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new dictionary with the same keys and capacity, with each value replaced by its
        /// own Clone(). The constraint requires every table value type to implement ICloneable of
        /// itself.
        /// </summary>
        private Dictionary<int, TDataType> CloneDictionary<TDataType>(Dictionary<int, TDataType> dictionary) where TDataType : class, ICloneable<TDataType>
        {
            Dictionary<int, TDataType> clonedDictionary = new Dictionary<int, TDataType>(dictionary.Count);
            foreach (KeyValuePair<int, TDataType> kvp in dictionary)
            {
                clonedDictionary.Add(kvp.Key, kvp.Value.Clone());
            }
            return clonedDictionary;
        }

        #endregion

        #region Private Constants

        /// <summary>
        /// These three are the only attribute names Read looks up. The tag constants below are used
        /// only by Write.
        /// </summary>
        private const string IdAttribute = "ID";
        private const string LabelAttribute = "Label";
        private const string CountAttribute = "Count";

        /// <summary>
        /// A list tag wraps a whole table, and the item tags further down wrap each entry inside
        /// it.
        /// </summary>
        private const string SymbologyDefinitionAnnotationDataListTag = "SymbologyDefinitionAnnotationDataList";
        private const string SymbologyDefinitionColorCodingDataListTag = "SymbologyDefinitionColorCodingDataList";
        private const string SymbologyDefinitionGroupDataListTag = "SymbologyDefinitionGroupDataList";
        private const string SymbologyDefinitionNodeElementTypeDataListTag = "SymbologyDefinitionNodeElementTypeDataList";
        private const string SymbologyDefinitionLinkElementTypeDataListTag = "SymbologyDefinitionLinkElementTypeDataList";
        private const string SymbologyDefinitionPolygonElementTypeDataListTag = "SymbologyDefinitionPolygonElementTypeDataList";
        private const string SymbologyDefinitionAnnotationDataTag = "SymbologyAnnotationData";
        private const string SymbologyDefinitionColorCodingDataTag = "SymbologyColorCodingData";
        private const string SymbologyDefinitionGroupDataTag = "SymbologyGroupData";
        private const string SymbologyDefinitionNodeElementTypeDataTag = "SymbologyNodeElementTypeData";
        private const string SymbologyDefinitionLinkElementTypeDataTag = "SymbologyLinkElementTypeData";
        private const string SymbologyDefinitionPolygonElementTypeDataTag = "SymbologyPolygonElementTypeData";
        #endregion
    }

    /// <summary>
    /// Annotation entry of a SymbologyDefinition. Read creates it with the parameterless
    /// constructor before the entry loads itself from the stream.
    /// </summary>
    public class SymbologyDefinitionAnnotationData : SymbologyDefinitionDataBase, ICloneable<SymbologyDefinitionAnnotationData>
    {
        #region Constructors
        public SymbologyDefinitionAnnotationData() : base("SymbologyDefinitionAnnotationData") { }

        public SymbologyDefinitionAnnotationData(int id)
            : base("SymbologyDefinitionAnnotationData", id)
        { }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies ID, Visible, Active and Expanded into a new instance. CloneDictionary relies on
        /// this when CopyDataFrom duplicates the annotation table.
        /// </summary>
        public SymbologyDefinitionAnnotationData Clone()
        {
            SymbologyDefinitionAnnotationData clonedObject = new SymbologyDefinitionAnnotationData(this.ID);
            clonedObject.Visible = this.Visible;
            clonedObject.Active = this.Active;
            clonedObject.Expanded = this.Expanded;
            return clonedObject;
        }

        #endregion
    }
}
