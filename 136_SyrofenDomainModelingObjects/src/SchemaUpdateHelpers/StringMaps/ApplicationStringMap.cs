/*
 * Keeps string maps that give each old field name its new name, grouped by domain element type and
 * by support element type. Each ApplicationStringMap holds one SchemaStringMap per element type,
 * keyed by the type as an int. Each SchemaStringMap holds StringMapElement entries keyed by old
 * field name. Subclasses fill both levels from InitializeMap. ConvergeStringMap folds another
 * application's maps into this one. Lookups for a type or name with no entry return a NoChange
 * element whose new name equals the old one.
 */
using System.Collections.Generic;
namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps
{
    public abstract class ApplicationStringMap
    {
        /// <summary>
        /// Keyed by the int value of the map's DomElementType. The field initializer runs before
        /// the base constructor body, so the dictionary already exists when InitializeMap adds to
        /// it.
        /// </summary>
        Dictionary<int, DomainElementSchemaStringMap> _DomainElementSchemaStringMaps =
            new Dictionary<int, DomainElementSchemaStringMap>();

        Dictionary<int, SupportElementSchemaStringMap> _SupportElementSchemaStringMaps =
            new Dictionary<int, SupportElementSchemaStringMap>();

        /// <summary>
        /// InitializeMap is abstract and is called here, so it runs before the body of any derived
        /// constructor.
        /// </summary>
        public ApplicationStringMap()
        {
            InitializeMap();
        }

        protected abstract void InitializeMap();

        /// <summary>
        /// The other map's SchemaStringMap objects are merged in or added by reference, not copied.
        /// A later Converge into this map can therefore also change maps that the argument still
        /// holds.
        /// </summary>
        public void ConvergeStringMap(ApplicationStringMap map)
        {
            ConvergeDomainElementMaps(map._DomainElementSchemaStringMaps);
            ConvergeSupportElementMaps(map._SupportElementSchemaStringMaps);
        }

        void ConvergeDomainElementMaps(Dictionary<int, DomainElementSchemaStringMap> newMaps)
        {
            foreach (int key in newMaps.Keys)
            {
                DomainElementSchemaStringMap newSchemaMap = newMaps[key];

                // A type present in both is merged entry by entry, and the incoming entries win. A
                // type only in the new maps takes the new map object itself.
                if (_DomainElementSchemaStringMaps.ContainsKey(key))
                {
                    DomainElementSchemaStringMap oldSchemaMap = _DomainElementSchemaStringMaps[key];
                    oldSchemaMap.Converge(newSchemaMap);
                }
                else
                {
                    // Every entry in these dictionaries is stored under its own map's
                    // DomElementType, so this value matches key.
                    _DomainElementSchemaStringMaps.Add(newSchemaMap.DomElementType, newSchemaMap);
                }
            }
        }

        void ConvergeSupportElementMaps(Dictionary<int, SupportElementSchemaStringMap> newMaps)
        {

            foreach (int key in newMaps.Keys)
            {
                SupportElementSchemaStringMap newSchemaMap = newMaps[key];

                if (_SupportElementSchemaStringMaps.ContainsKey(key))
                {
                    SupportElementSchemaStringMap oldSchemaMap = _SupportElementSchemaStringMaps[key];
                    oldSchemaMap.Converge(newSchemaMap);
                }
                else
                {
                    // Keyed by SupportElType for the same reason as the domain case.
                    _SupportElementSchemaStringMaps.Add(newSchemaMap.SupportElType, newSchemaMap);
                }
            }
        }

        protected void AddDomainElementSchemaStringMap(DomainElementSchemaStringMap map)
        {
            // Dictionary.Add throws ArgumentException if a map for the same type was already
            // added.
            _DomainElementSchemaStringMaps.Add(map.DomElementType, map);
        }

        protected void AddSupportElementSchemaStringMap(SupportElementSchemaStringMap map)
        {
            _SupportElementSchemaStringMaps.Add(map.SupportElType, map);
        }


        /// <param name="isResultField">Sometimes result fields require knowledge of the source type</param>
        public StringMapElement GetNewDomainElementString(DomainElementType domType, string oldString, bool isResultField)
        {
            // The enum is cast to int because the maps are keyed by the int type. For a type with
            // no map, the fallback element has IsResultField false whatever isResultField was
            // passed.
            if (_DomainElementSchemaStringMaps.ContainsKey((int)domType))
            {
                return _DomainElementSchemaStringMaps[(int)domType].GetNewString(oldString, isResultField);
            }
            else
            {
                return GetNotChangedStringMapElement(oldString);
            }
        }

        public StringMapElement GetNewSupportElementString(SupportElementType supportType, string oldString)
        {
            if (_SupportElementSchemaStringMaps.ContainsKey((int)supportType))
            {
                // Support element lookups always pass false for isResultField.
                return _SupportElementSchemaStringMaps[(int)supportType].GetNewString(oldString, false);
            }
            else
            {
                return GetNotChangedStringMapElement(oldString);
            }
        }

        /// <summary>
        /// Like most maps, some elements changed field names throughout the version. as we evolved the schema we may have
        /// changed the name of one of the fields.
        /// </summary>
        public IList<string> GetOldDomainFieldNamesThatHaveChanged(DomainElementType domType)
        {
            // Returns a new empty list for a type with no map, never null.
            if (_DomainElementSchemaStringMaps.ContainsKey((int)domType))
            {
                DomainElementSchemaStringMap map = _DomainElementSchemaStringMaps[(int)domType];
                return map.GetOldDomainFieldNamesThatHaveChanged();
            }
            else
            {
                return new List<string>();
            }
        }

        protected StringMapElement GetNotChangedStringMapElement(string oldString)
        {
            // Used for element types that have no map. The new name equals the old one, and the
            // new source is empty.
            return new StringMapElement(oldString, oldString, "", FieldUpdateTypeEnum.NoChange, false);
        }
    }

    public abstract class SchemaStringMap
    {
        /// <summary>
        /// Keyed by old field name with the default ordinal string comparison, so "Label" and
        /// "label" are separate entries.
        /// </summary>
        Dictionary<string, StringMapElement> _Map = new Dictionary<string, StringMapElement>();

        public SchemaStringMap() 
        {
            // The abstract InitializeMap is called from the base constructor, like in
            // ApplicationStringMap. The _Map initializer has already run when it is called.
            InitializeMap();
        }

        protected abstract void InitializeMap();


        /// <summary>
        /// Every element added here is marked Change. Adding the same oldString twice throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        protected void Add(string oldString, string newString, string newSource, bool isResultField)
        {
            StringMapElement element = new StringMapElement(oldString, newString, newSource, 
                FieldUpdateTypeEnum.Change, isResultField);
            _Map.Add(oldString, element);
        }

        /// <summary>
        /// A renamed field that is no result field (the dynamic products' string maps, 137).
        /// </summary>
        protected void Add(string oldString, string newString, string newSource)
        {
            Add(oldString, newString, newSource, false);
        }


        public virtual StringMapElement GetNewString(string oldString, bool isResultField)
        {
            // A stored element is returned as it was added, so the isResultField argument only
            // matters on a miss. For example, GetNewString("X", true) with no "X" entry gives a
            // NoChange element for "X" with IsResultField true.
            if (_Map.ContainsKey(oldString))
            {
                return _Map[oldString];
            }
            else
            {
                return GetNotChangedStringMapElement(oldString, isResultField);
            }
        }

        /// <summary>
        /// Entries of the new map overwrite entries with the same old name. Other entries are
        /// added. Elements are shared between maps, which is harmless because StringMapElement has
        /// no setters.
        /// </summary>
        public void Converge(SchemaStringMap newSchemaStringMap)
        {
            Dictionary<string, StringMapElement> newMap = newSchemaStringMap._Map;

            foreach (string key in newMap.Keys)
            {
                StringMapElement element = newMap[key];

                if (_Map.ContainsKey(key))
                {
                    _Map[key] = element;
                }
                else
                {
                    // Elements are stored under their OldFieldName, so this is the same value as
                    // key.
                    _Map.Add(element.OldFieldName, element);
                }
            }
        }

        /// <summary>
        /// Lists every key. Entries are created only through Add, which marks them Change, so every
        /// listed name is a renamed field.
        /// </summary>
        public IList<string> GetOldDomainFieldNamesThatHaveChanged()
        {
            List<string> strings = new List<string>(_Map.Count);
            
            foreach(string key in this._Map.Keys)
            {
                strings.Add(key);
            }

            return strings;
        }


        protected StringMapElement GetNotChangedStringMapElement(string oldString, bool isResultField)
        {
            return new StringMapElement(oldString, oldString, "", FieldUpdateTypeEnum.NoChange, isResultField);
        }
    }

    public abstract class DomainElementSchemaStringMap : SchemaStringMap
    {
        public abstract int DomElementType { get;}
    }
    
    public abstract class SupportElementSchemaStringMap : SchemaStringMap
    {
        public abstract int SupportElType { get;}
    }

    /// <summary>
    /// Immutable record of one field rename. All values are fixed by the constructor.
    /// </summary>
    public class StringMapElement : IUpdatedFieldInformation
    {
        FieldUpdateTypeEnum _FieldUpdateElementType;
        string _OldString;
        string _NewString;
        string _NewSource;
        /// <summary>
        /// Some fields only exist in /are used on result sets.  We'll need to know wether these fields are result fields
        /// so we can actually remove and restore them automatically.
        /// </summary>
        bool m_boolIsResultField;

        public StringMapElement(string oldString, string newString, string newSource, FieldUpdateTypeEnum fieldUpdateType, bool isResultField)
        {
            _FieldUpdateElementType = fieldUpdateType;
            _OldString = oldString;
            _NewString = newString;
            _NewSource = newSource;
            m_boolIsResultField = isResultField;
        }

        public string OldFieldName { get { return _OldString; } }
        public string NewFieldName { get { return _NewString; } }
        public string NewSource { get { return _NewSource; } }
        public FieldUpdateTypeEnum FieldUpdateType { get { return _FieldUpdateElementType; } }
        public bool IsResultField { get { return m_boolIsResultField; } }
    }

}
