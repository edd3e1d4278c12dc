/*
 * Describes one stored data item by form type, modeling element type, element type ID, owner, ID,
 * label and sublabel, and turns those fields into display text, sort text, lookup keys and a
 * binary record. ToString and ToSortableString build their text once and cache it, and CompareTo
 * orders headers by the ToString text. GetKey chooses between two GetKeyImpl overloads: with no
 * arguments the form type decides how the key is built, and with arguments a string key is built
 * that includes them. Read and Write move the same six fields in the same order, and the Is*
 * methods classify a header by its FormType.
 */
using System;
using System.IO;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
    [System.Diagnostics.DebuggerDisplay("{FormType}{ModelingElementType}{ElementTypeID}{Label}{Sublabel}{OwnerID}{ID}")]
    public class DataHeader : HHElementBase, IDataHeader, IDataLoader {
        private object m_tag;
        /// <summary>
        /// Filled on the first ToString call and never cleared in this class, so it keeps the field
        /// values of that moment; m_sortableString works the same way.
        /// </summary>
        private string m_toString;
        private string m_sortableString;

        public DataHeader(DataType fType, int modelingElementType, int elementTypeID, int ownerId, int id)
            : base(fType, ownerId, id) {
            ModelingElementType = modelingElementType;
            ElementTypeID = elementTypeID;
            Sublabel = string.Empty;
            // Name is taken from FormType once here; Read changes FormType later without touching
            // Name.
            Name = FormType.ToString();
            StormEventGuid = Guid.Empty;
        }

        public DataHeader(DataType fType, int modelingElementType, int elementTypeID, int ownerId, int id, string label, string sublabel)
            : this(fType, modelingElementType, elementTypeID, ownerId, id) {
            Label = label;
            Sublabel = sublabel;

            // Null becomes empty text, so Trim in ToSortableString and the string writes in Write
            // both have a value to work on.
            if (Label == null) Label = string.Empty;
            if (Sublabel == null) Sublabel = string.Empty;
        }

        public DataHeader(DataType fType, int ownerId, int id, string label, string sublabel)
            : this(fType, 0, 0, ownerId, id, label, sublabel) { }

        public override string ToString() {
            // Fields run together with no separators: FRMCHNTBL, both types 0, Label "P1",
            // Sublabel "", OwnerID 5 and ID 7 give "FRMCHNTBL00P157".
            if (string.IsNullOrEmpty(m_toString))
                m_toString = FormType.ToString() + ModelingElementType.ToString() + ElementTypeID.ToString() +
                Label + Sublabel + OwnerID.ToString() + ID.ToString();
            return m_toString;
        }

        public string ToSortableString() {
            // Label is padded to 255 columns, Sublabel to 6 and the form type name to 16, all
            // upper-cased; PadRight never cuts, so a longer label shifts later fields, and IDs
            // compare as text, so ID 10 sorts before ID 9.
            if (string.IsNullOrEmpty(m_sortableString))
                m_sortableString = (Label.Trim().PadRight(255) + Sublabel.Trim().PadRight(6) + FormType.ToString().PadRight(16)
                    + ID.ToString() + " " + OwnerID.ToString()).ToUpperInvariant();
            return m_sortableString;
        }

        public object GetKey(params object [] args) {
            // Null or empty arguments go to the overload that picks the key by FormType and may
            // return an int; any arguments give a string key.
            return args == null || (args != null && args.Length == 0) ? GetKeyImpl(FormType, ModelingElementType, ElementTypeID, OwnerID, ID, Label) :
                GetKeyImpl(FormType, ModelingElementType, ElementTypeID, OwnerID, ID, Label, args);
        }

        public IDataHeader Clone() {
            // Goes through the five-argument constructor, so Name comes from FormType again and
            // both cached strings start empty; Tag is copied as a reference.
            IDataHeader item = new DataHeader(FormType, ModelingElementType, ElementTypeID, OwnerID, ID);
            item.HYGnum = HYGnum;
            item.Label = Label;
            item.Sublabel = Sublabel;
            item.Tag = Tag;
            item.ScenarioID = ScenarioID;
            item.HeaderIndex = HeaderIndex;
            item.Suffix = Suffix;
            item.HYGnum = HYGnum;
            item.StormEventGuid = StormEventGuid;
            return item;
        }

        public int CompareTo(IDataHeader other) {
            // Compares the unseparated ToString text with culture-sensitive string.CompareTo, not
            // ToSortableString; a null other throws.
            return this.ToString().CompareTo(other.ToString());
        }

        #region IReadable Members
        public void Read(BinaryReader reader, long location) {
            // Field order must match Write; location is not read, and the element types, scenario,
            // suffix, HYGnum and storm GUID are not in the record.
            SetOwnerId(reader.ReadInt32());
            SetId(reader.ReadInt32());
            FormType = (DataType)reader.ReadInt32();
            Label = reader.ReadString();
            Sublabel = reader.ReadString();
            HeaderIndex = reader.ReadInt32();
        }

        #endregion

        #region IWriteable Members
        public void Write(BinaryWriter writer, long location) {
            writer.Write(OwnerID);
            writer.Write(ID);
            writer.Write((int)FormType);
            writer.Write(Label);
            writer.Write(Sublabel);
            writer.Write(HeaderIndex);
        }
        #endregion

        #region IDataHeader Members
        public bool IsChannel() {
            bool result = false;

            // An exact list of members, not a prefix test: FRMTBLFLOW counts as a channel, but a
            // CHN name not listed here does not.
            switch (FormType) {
                case DataType.FRMCHNTBL:
                case DataType.FRMCHNCIR:
                case DataType.FRMCHNIRREG:
                case DataType.FRMCHNPARAB:
                case DataType.FRMCHNRECT:
                case DataType.FRMCHNTRANS:
                case DataType.FRMCHNIRREGA:
                case DataType.FRMTBLFLOW:
                case DataType.FRMCHNIRREGB:
                    result = true; break;
                default:
                    result = false; break;
            }

            return result;
        }

        public bool IsNode() {
            // A prefix test on the enum name; a value with no member name prints as digits and
            // fails it.
            string formName = FormType.ToString();
            return formName.StartsWith("FRMNODE");
        }

        public bool IsLink() {
            string formName = FormType.ToString();
            return formName.StartsWith("FRMLINK");
        }

        public bool IsOther() {
            // True exactly when none of the other four tests holds.
            return !IsChannel() && !IsNode() && !IsLink() && !IsNetwork();
        }

        public bool IsNetwork() {
            bool result = false;

            switch (FormType) {
                case DataType.FRMHYDSCS0:
                case DataType.FRMRATNETMOD:
                case DataType.FRMRATNETQQP:
                case DataType.FRMHYDSBH0:
                case DataType.FRMHYDQUE:
                case DataType.FRMHYDRTK:
                case DataType.FRMHYDEPA:
                case DataType.FRMHYDEPABATCH:
                case DataType.FRMHYDTIMEAREA:
                case DataType.FRMHYDILSAX:
                case DataType.FRMRATNETMODSS:
                case DataType.FRMHYDLID:
                case DataType.FRMHYDLIDBATCH:
                    result = true; break;
                default:
                    result = false; break;
            }

            return result;
        }

        public void SetModelingElementType(int modelingElementType) {
            ModelingElementType = modelingElementType;
        }

        public void SetElementTypeID(int elementTypeID) {
            ElementTypeID = elementTypeID;
        }

        public int ModelingElementType { get; private set; }
        public int ElementTypeID { get; private set; }
        public string Name { get; private set; }
        public int HYGnum { get; set; }

        public object Tag {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public int ScenarioID { get; set; }
        public string Sublabel { get; set; }
        public int HeaderIndex { get; set; }
        public SuffixType Suffix { get; set; }
        public Guid StormEventGuid { get; set; }
        #endregion

        protected virtual string GetKeyImpl(DataType fType, int modelingElementType, int elementTypeID, int parentID, int id, string label, params object[] args) {
            // The label parameter is not read. Example: FRMTR55PEAK, 0, 0, owner 3, ID 4 and args
            // {"S"} give "FRMTR55PEAK0034S".
            string key = fType + modelingElementType.ToString() + elementTypeID.ToString() + parentID.ToString() + id.ToString();

            if (args != null) {
                for (int i = 0; i < args.Length; i++) {
                    // An argument that is itself an object array is flattened one level, and null
                    // entries inside it are skipped.
                    if (!(args[i] is Object[]))
                        key += args[i].ToString();
                    else {
                        Object[] arr = (Object[])args[i];
                        for (int j = 0; j < arr.Length; j++) {
                            if (arr[j] != null)
                                key += arr[j].ToString();
                        }
                    }
                }
            }

            return key;
        }

        protected virtual object GetKeyImpl(DataType fType, int modelingElementType, int elementTypeID, int parentID, int id, string label) {
            // This first hash is overwritten before use by the two cases that return an int; every
            // other case returns a string key.
            Pair pair = new Pair(parentID, id);
            Pair pair2 = new Pair(pair, fType);
            int key = pair2.GetHashCode();

            switch (fType) {
                case DataType.FRMBMPMIN:
                    // With the label cleared, the key depends only on owner, ID and the
                    // upper-cased type name, so headers that differ only in label share it.
                    label = string.Empty;
                    pair2 = new Pair(pair, fType.ToString().ToUpper() + label.ToUpper());
                    key = pair2.GetHashCode();
                    return key;
                case DataType.FRMCOMPUTE:
                case DataType.FRMDIAGEDIT:
                    // Owner and ID of -1 are replaced by ScenarioID: with ScenarioID 2 and both
                    // types 0, FRMCOMPUTE gives "FRMCOMPUTE0022".
                    if (parentID == -1 && id == -1)
                        return GetKeyImpl(fType, modelingElementType, elementTypeID, ScenarioID, ScenarioID, string.Empty, null);
                    else
                        return GetKeyImpl(fType, modelingElementType, elementTypeID, parentID, id, string.Empty, null);
                case DataType.FRMRNFVOLCN:
                    label = string.Empty;
                    pair2 = new Pair(pair, fType.ToString().ToUpper() + label.ToUpper());
                    key = pair2.GetHashCode();
                    return key;
                case DataType.FRMTR55PEAK:
                case DataType.FRMTR55POND:
                    return GetKeyImpl(fType, modelingElementType, elementTypeID, parentID, id, label, new Object[] { Sublabel });
                default:
                    Object[] args = null;

                    // A non-empty StormEventGuid is appended as hyphenated GUID text, so headers
                    // that differ only by storm event get different keys.
                    if (StormEventGuid != Guid.Empty)
                        args = new Object[] { StormEventGuid };

                    return GetKeyImpl(fType, modelingElementType, elementTypeID, parentID, id, label, args);
            }
        }
    }
}
