/*
 * Holds one user-defined field for an element as a name, a value and a data type, and maps that
 * type to the text naming its table column type; AddTableNameUDX in InRoadsElement fills one of
 * these for each table-name field and appends it to the element's UDX list.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Globalization;

namespace Syrofen.StormSewer.Support.InRoads.Data {
    public class InRoadsDomainElementUDX {
        private string _fieldName;
        private object _fieldValue;
        private FieldDataType _fieldDataType;

        public InRoadsDomainElementUDX() { }

        /// <summary>
        /// Text fields always map to a column 255 wide; a type with no case here throws
        /// IndexOutOfRangeException instead of returning text.
        /// </summary>
        public string GetDDLText() {
            switch (_fieldDataType) {
                case FieldDataType.Integer:
                    return "Long";
                case FieldDataType.Real:
                    return "IEEEDouble";
                case FieldDataType.Text:
                    return string.Format(CultureInfo.InvariantCulture, "Text ({0})", 255);
                case FieldDataType.DateTime:
                    return "DateTime";
                case FieldDataType.Boolean:
                    return "Bit";
                default:
                    break;
            }
            throw new IndexOutOfRangeException();
        }



        public string FieldName {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        public object FieldValue {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        public FieldDataType FieldType {
            get { return _fieldDataType; }
            set { _fieldDataType = value; }
        }
    }
}
