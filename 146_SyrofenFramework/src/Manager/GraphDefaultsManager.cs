/*
 * Keeps, for each domain element type id, two parallel lists: default field names and their result
 * record names. It saves that map to and loads it from XML storage. Subclasses supply the id,
 * version and name, and PopulateMap builds the built-in defaults. Read loads a saved map and
 * clears FieldsUpdated. UpdateGraphDefaults then merges in the field names of a newer manager, and
 * FillInAnyMissingDefaults adds built-in entries for types that are missing or empty. If neither
 * call set FieldsUpdated, Write rebuilds the map from PopulateMap before saving, so the map read
 * from storage is not written back.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Storage;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public abstract class GraphDefaultsManagerBase : IStorageElement
    {
        /// <summary>
        /// Each value is an ArrayList holding two ArrayLists. Index 0 holds field names and index 1
        /// holds record names, and items at the same index belong together.
        /// </summary>
        protected IDictionary m_ElementTypeToFieldNamesMap;

        #region Constructors
        #endregion Constructors

        #region Properties
        public abstract int Id { get; }
        public abstract int Version { get; }
        public abstract string Name { get; }
        protected abstract void PopulateMap();

        public IDictionary ElementTypeToFieldNamesMap
        {
            get { return m_ElementTypeToFieldNamesMap; }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This is true only after UpdateGraphDefaults has run, and Read sets it back to false.
        /// Write checks it to decide whether to keep the current map or regenerate it.
        /// </summary>
        public bool FieldsUpdated { get; private set; }
        #endregion Properties

        #region Public methods
        #region Read/Write methods

        /// <summary>
        /// The merge has two passes. First it adds types and field names that exist in source but
        /// not here. Then it drops field names here that source no longer has. It returns early,
        /// with FieldsUpdated unchanged, if either map is null.
        /// </summary>
        public void UpdateGraphDefaults(GraphDefaultsManager source, IDomainDataSet domainDataSet)
        {
            //this is used to update this manager with a new mannager that has new element types defined

            if (source == null)
            {
                return;
            }

            if(source.ElementTypeToFieldNamesMap == null)
            {
                return;
            }

            if(ElementTypeToFieldNamesMap == null)
            {
                return;
            }

            foreach (DictionaryEntry de in source.ElementTypeToFieldNamesMap)
            {
                int key = (int)de.Key;
                ArrayList value = (ArrayList)de.Value; //contains 2 ArrayLists.  
                
                // A type that is new here takes source's own list object, so this map and source
                // share those lists afterwards.
                if(!this.ElementTypeToFieldNamesMap.Contains(key))
                {
                    //add the whole thing since it didnt exist before
                    this.ElementTypeToFieldNamesMap.Add(key, value);
                }
                else
                {
                    //need to loop through our field names and see if there are
                    //any new fields and if so add them into this manager
                    if(value.Count == 2)
                    {
                        ArrayList newFieldNames = (ArrayList)value[0];
                        ArrayList newRecordNames = (ArrayList)value[1];

                        ArrayList existingListOfArrays = (ArrayList)this.ElementTypeToFieldNamesMap[key];

                        ArrayList existingFieldNames = (ArrayList)existingListOfArrays[0];
                        ArrayList existingRecordNames = (ArrayList)existingListOfArrays[1];

                        // The record name at the same index i is appended with each new field
                        // name, which keeps the two lists parallel.
                        for(int i = 0; i < newFieldNames.Count; i++)
                        {
                            string fieldName = (string)newFieldNames[i];

                            if(!existingFieldNames.Contains(fieldName))
                            {
                                //we only care about the field names and once we add one of these
                                //these will match up.  The record names are just repeats but are the 
                                //formatted name of the result.
                                existingFieldNames.Add(fieldName);
                                existingRecordNames.Add((string)newRecordNames[i]);
                                existingListOfArrays[0] = existingFieldNames;
                                existingListOfArrays[1] = existingRecordNames;
                                this.ElementTypeToFieldNamesMap[key] = existingListOfArrays;
                            }
                        }
                    }
                }
            }

            //check to make sure the new list doesnt have any fields that no longer exist
            IDictionary deleteMap = new System.Collections.Hashtable();
            // Types found here but not in source are left as they are; only types present in both
            // are pruned.
            foreach (DictionaryEntry de in ElementTypeToFieldNamesMap)
            {
                int key = (int)de.Key;
                ArrayList value = (ArrayList)de.Value;

                ArrayList sourceElement = (ArrayList)source.ElementTypeToFieldNamesMap[key];

                if(sourceElement != null)
                {
                    if(value.Count == 2 && sourceElement.Count == 2)
                    {
                        HmIDCollection deleteIndexes = new HmIDCollection();
                        //compare
                        ArrayList existingFieldNames = (ArrayList)value[0];
                        ArrayList existingRecordNames = (ArrayList)value[1];

                        ArrayList newFieldNames = (ArrayList)sourceElement[0];
                        ArrayList newRecordNames = (ArrayList)sourceElement[1];

                        for(int i = 0; i < existingFieldNames.Count; i++)
                        {
                            // For example, existing fields [A, B, C] compared with source fields
                            // [A, C] record index 1 for removal.
                            if(newFieldNames.IndexOf((string)existingFieldNames[i]) == -1)
                            {
                                deleteIndexes.Add(i); //this name no long exists in the new manager, so delete it
                            }
                        }

                        if(deleteIndexes.Count > 0)
                        {
                            //remove all the ones that dont apply
                            for(int j = deleteIndexes.Count - 1; j > -1; j--)
                            {
                                // Removal runs from the highest index down, so the indexes still
                                // waiting are not shifted. Both lists lose the same position,
                                // which keeps them paired.
                                existingFieldNames.RemoveAt(deleteIndexes[j]);
                                existingRecordNames.RemoveAt(deleteIndexes[j]);
                            }

                            ArrayList updatedArrayList = new ArrayList();
                            updatedArrayList.Add(existingFieldNames);
                            updatedArrayList.Add(existingRecordNames);

                            deleteMap[key] = updatedArrayList;
                        }
                    }
                }
            }

            // The rebuilt entries are written back only after the enumeration above has finished,
            // so the map is not changed while it is being enumerated.
            foreach(DictionaryEntry de in deleteMap)
            {
                this.ElementTypeToFieldNamesMap[de.Key] = de.Value;
            }

            this.FieldsUpdated = true;
        }

        public virtual void PostRead()
    	{
    	}

        /// <summary>
        /// Output layout: an ElementTypeCount attribute, then one ElementTypeDefaults element per
        /// type with DomainElementTypeID and NumberDefaultFields attributes. Each of those holds
        /// one DefaultField element per field, with FieldName and ResultRecordName attributes.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            if(!FieldsUpdated)
            {
                PopulateMap();
            }

            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            int elementCount = m_ElementTypeToFieldNamesMap.Keys.Count;
            stream.WriteAttribute("ElementTypeCount", elementCount);
            // The keys are copied into a list so they can be reached by index, in the same order
            // as the count written above.
            ArrayList keys = new ArrayList(m_ElementTypeToFieldNamesMap.Keys);

            for (int elementIndex=0; elementIndex < elementCount; elementIndex++)
            {
                stream.WriteStartElement("ElementTypeDefaults");
                stream.WriteAttribute("DomainElementTypeID", ((int)keys[elementIndex]).ToString(CultureInfo.InvariantCulture));
                ArrayList listOfArrays = (ArrayList)m_ElementTypeToFieldNamesMap[keys[elementIndex]];
                ArrayList fieldNames = (ArrayList)listOfArrays[0];
                ArrayList recordNames = (ArrayList)listOfArrays[1];
                stream.WriteAttribute("NumberDefaultFields", fieldNames.Count.ToString(CultureInfo.InvariantCulture));
                
                for (int defaultIndex=0; defaultIndex < fieldNames.Count; defaultIndex++)
                {
                    stream.WriteStartElement("DefaultField");
                    stream.WriteAttribute("FieldName", (string)fieldNames[defaultIndex]);
                    stream.WriteAttribute("ResultRecordName", (string)recordNames[defaultIndex]);
                    stream.WriteEndElement();
                }
                stream.WriteEndElement();
            }
        }

        /// <summary>
        /// Mirrors Write, moving forward one content node per type and per field. The version
        /// number is not checked here. A missing attribute falls back to 0 or an empty string.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            int elementCount = stream.ReadIntAttribute("ElementTypeCount", 0);
            m_ElementTypeToFieldNamesMap = new Hashtable(elementCount);
            for (int elementIndex=0; elementIndex < elementCount; elementIndex++)
            {
                stream.NextContentNode();
                int id = stream.ReadIntAttribute("DomainElementTypeID", 0);
                //list or arrays so this enables writing to the manager
                ArrayList arrList = new ArrayList();
                arrList.Add(new ArrayList());
                arrList.Add(new ArrayList());
                // If two groups share an id, the later group replaces the earlier one's lists, and
                // the earlier fields are lost.
                m_ElementTypeToFieldNamesMap[id] = arrList;
                int numberDefaultFields = stream.ReadIntAttribute("NumberDefaultFields", 0);
                for (int defaultIndex=0; defaultIndex < numberDefaultFields; defaultIndex++)
                {
                    stream.NextContentNode();
                    string fieldName = stream.ReadStringAttribute("FieldName", string.Empty);
                    string resultName = stream.ReadStringAttribute("ResultRecordName", string.Empty);
                    ArrayList listOfArrays = (ArrayList)m_ElementTypeToFieldNamesMap[id];
                    ArrayList fieldNames = (ArrayList)listOfArrays[0];
                    ArrayList recordNames = (ArrayList)listOfArrays[1];
                    
                    fieldNames.Add(fieldName);
                    recordNames.Add(resultName);
                    m_ElementTypeToFieldNamesMap[id] = listOfArrays;
                }
                // The extra advance after a group that had fields, and after the whole block when
                // it had types, matches how Write nested the elements.
                if (numberDefaultFields > 0)
                {
                    stream.NextContentNode();
                }
            }
            if (elementCount > 0)
            {
                stream.NextContentNode();
            }

            FieldsUpdated = false;
        }

        /// <summary>
        /// toRet holds on to the map read from storage. PopulateMap then puts freshly built
        /// defaults in the field, as the Null subclasses do by assigning a new dictionary, and the
        /// loop copies from those defaults into toRet.
        /// </summary>
        public void FillInAnyMissingDefaults()
        {
            if (m_ElementTypeToFieldNamesMap == null) m_ElementTypeToFieldNamesMap = new System.Collections.Hashtable();
            //Copy the one we read..
            IDictionary toRet = m_ElementTypeToFieldNamesMap;
            this.PopulateMap();
            foreach (System.Collections.DictionaryEntry entry in m_ElementTypeToFieldNamesMap)
            {
                if (!toRet.Contains(entry.Key))
                {
                    toRet.Add(entry.Key, entry.Value);
                }
                else 
                {
                    // An existing entry counts as missing if its field list is empty or its value
                    // list has no items. For example, a read entry [[], []] is replaced by the
                    // default's entry. Entries that already have fields stay as read.
                    if (((ArrayList)toRet[entry.Key]).Count == 2)
                    {
                        ArrayList fieldNames = (ArrayList)(((ArrayList)toRet[entry.Key])[0]);
                        if (fieldNames.Count == 0)
                        {
                            toRet[entry.Key] = entry.Value;
                        }
                    }
                    else if (((ArrayList)toRet[entry.Key]).Count == 0)
                    {
                        toRet[entry.Key] = entry.Value;
                    }
                }
            }
            // The field is pointed back at the merged read map, and the freshly built defaults are
            // dropped.
            m_ElementTypeToFieldNamesMap = toRet;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Pins the storage id to 420, the version to 1 and the name to "GraphDefaultsManager".
    /// Subclasses still have to supply PopulateMap.
    /// </summary>
    public abstract class GraphDefaultsManager : GraphDefaultsManagerBase
    {
        #region Constructors
        public GraphDefaultsManager() : base() {}
        #endregion Constructors

        #region Properties
        public override int Id
        {
            get { return 420; }
        }
        #region INamable Members

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        public override string Name
        {
            get
            {
                return "GraphDefaultsManager";
            }
        }
        #endregion Properties
        #endregion
    }

    public class NullGraphDefaultsManager : GraphDefaultsManager
    {
        #region Constructors

        public NullGraphDefaultsManager() : base() {}
        #endregion Constructors
        /// <summary>
        /// The defaults are an empty map, so Write with FieldsUpdated false saves an
        /// ElementTypeCount of 0.
        /// </summary>
        protected override void PopulateMap()
        {
            m_ElementTypeToFieldNamesMap = new Hashtable();
        }
        #region Variables
        #endregion Variables

        #region Properties
        #endregion Properties
    }

    /// <summary>
    /// The same storage behaviour as the graph defaults manager, under storage id 421 and its own
    /// name.
    /// </summary>
    public abstract class ProfileAttributeDefaultsManager : GraphDefaultsManagerBase
    {
        #region Constructors
        public ProfileAttributeDefaultsManager() : base() {}
        #endregion Constructors

        public override int Id
        {
            get { return 421; }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        public override string Name
        {
            get
            {
                return "ProfileAttributeDefaultsManager";
            }
        }
    }

    public class NullProfileAttributeDefaultsManager : ProfileAttributeDefaultsManager
    {
        #region Constructors
        public NullProfileAttributeDefaultsManager()
            : base()
        {
        }
        #endregion Constructors

        protected override void PopulateMap()
        {
            m_ElementTypeToFieldNamesMap = new Hashtable();
        }
    }
}
