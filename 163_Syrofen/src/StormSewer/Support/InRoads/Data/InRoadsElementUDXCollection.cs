/*
 * Holds an element's user-defined field entries in a list that UDXData creates on first access, so
 * callers can append to it without a null check.
 */
using System.Collections;

namespace Syrofen.StormSewer.Support.InRoads.Data {
    public class InRoadsElementUDXCollection {
        private ArrayList _udxData;

        public InRoadsElementUDXCollection() { }

        public string[] FieldsNames() {
            return null;
        }

        public ArrayList UDXData {
            get {
                if (_udxData == null) {
                    _udxData = new ArrayList();
                }
                return _udxData;
            }
        }

    }
}
