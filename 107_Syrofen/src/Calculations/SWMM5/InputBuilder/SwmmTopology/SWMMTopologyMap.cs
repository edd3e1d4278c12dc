/*
 * Records, for each element ID, the node or link entry built for the engine input. Each entry has
 * a label, an index and a fixed-size array of typed, named fields. A subclass gives the field
 * count and fills the array in ApplyFields, which the base constructor calls; values are then read
 * and written by field index as plain objects. SwmmTopologyMap keeps nodes and links in separate
 * dictionaries, so a node and a link may share an ID. Both lookups throw for an unmapped ID, so
 * callers check IsMappedNode or IsMappedLink first.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public enum SwmmMapFieldType
    {
        Integer,
        Double
    }

    public abstract class SwmmTopologyElement
    {
        /// <summary>
        /// Marks an element with no ID yet; ElementID returns this value until SetElementID is
        /// called.
        /// </summary>
        public const int NON_ELEMENT = -1;
        private SwmmTopologyElementField[] _FieldData;
        private string _ElementLabel;
        /// <summary>
        /// Stays 0 until SetIndex is called, which looks the same as a real first index.
        /// </summary>
        private int _Index;
        private int _ElementID = NON_ELEMENT;

        
        /// <summary>
        /// FieldCount and ApplyFields run before the derived constructor body, so their overrides
        /// may rely only on constants, not on values that body sets.
        /// </summary>
        public SwmmTopologyElement(string elementLabel)
        {
            _ElementLabel = elementLabel;
            _FieldData = new SwmmTopologyElementField[FieldCount];
            ApplyFields();
        }

        public void SetElementID(int elementID)
        {
            _ElementID = elementID;
        }

        public void SetIndex(int index)
        {
            _Index = index;
        }


        /// <summary>
        /// Apply fields to the _fieldData
        /// </summary>
        protected abstract void ApplyFields();

        public string ElementLabel
        {
            get { return _ElementLabel; }
        }

        public int Index
        {
            get { return _Index; }
        }

        public int ElementID
        {
            get { return _ElementID; }
        }

        protected abstract int FieldCount
        {
            get;
        }

        /// <summary>
        /// An index at or beyond FieldCount throws IndexOutOfRangeException, and a slot ApplyFields
        /// left empty throws NullReferenceException.
        /// </summary>
        public void SetValue(int fieldIndex, object val)
        {
            _FieldData[fieldIndex].Value = val;
        }

        public object GetValue(int fieldIndex)
        {
            return _FieldData[fieldIndex].Value;
        }

        /// <summary>
        /// The field type is stored, but SetValue accepts any object without checking it against
        /// that type.
        /// </summary>
        protected void AddField(int fieldIndex, string fieldName, SwmmMapFieldType fieldType)
        {
            SwmmTopologyElementField field = new SwmmTopologyElementField(fieldName, fieldType);
            _FieldData[fieldIndex] = field;
        }
    }

    /// <summary>
    /// Represents each field entry, which will have a name
    /// and a value
    /// </summary>
    public class SwmmTopologyElementField
    {
        private SwmmMapFieldType _FieldType;
        private string _FieldName;
        private object _Value;

        public SwmmTopologyElementField(string fieldName, SwmmMapFieldType fieldType)
        {
            _FieldName = fieldName;
            _FieldType = fieldType;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", _FieldName, Value);
        }

        public SwmmMapFieldType FieldType
        {
            get { return _FieldType; }
        }
        
        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }

    public class SwmmTopologyMap
    {
        private Dictionary<int, SwmmNodeElement> _NodeData = new Dictionary<int,SwmmNodeElement>();
        private Dictionary<int, SwmmLinkElement> _LinkData = new Dictionary<int, SwmmLinkElement>();


        public SwmmTopologyMap()
        { }

        public int NodeCount
        {
            get
            {
                return _NodeData.Count;
            }
        }

        public bool IsMappedNode(int elementID)
        {
            return _NodeData.ContainsKey(elementID);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID that is not mapped.
        /// </summary>
        public SwmmNodeElement GetNodeElement(int elementID)
        {
            return _NodeData[elementID];
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the ID is already mapped as a node.
        /// </summary>
        internal void ApplyNodeElement(int elementID, SwmmNodeElement node)
        {
            _NodeData.Add(elementID, node);
        }

        public SwmmLinkElement GetLinkElement(int elementID)
        {
            return _LinkData[elementID];
        }

        public int LinkCount
        {
            get
            {
                return _LinkData.Count;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the ID is already mapped as a link.
        /// </summary>
        internal void ApplyLinkElement(int elementID, SwmmLinkElement link)
        {
            _LinkData.Add(elementID, link);
        }

        public bool IsMappedLink(int elementID)
        {
            return _LinkData.ContainsKey(elementID);
        }
    }
}
