/*
 * Wraps one field so that all its values are read in a single call on first use and then served
 * from the kept dictionary. Writes go straight to the underlying field, which must support
 * editing. Reading a chosen set of IDs is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class BulkReadFieldWrapper : FieldWrapperBase {

        private IDictionary _SourceData;

        private Syrofen.Support.Support.IField _SourceField;

        public BulkReadFieldWrapper(Syrofen.Support.Support.IField field) : base(field.Name) {
            _SourceField = field;
        }

        private IDictionary SourceData{
            get {
                if (_SourceData == null) {
                    _SourceData = _SourceField.GetValues();
                }
                return _SourceData;
            }
        }

        public override object GetValue(int elementID) {
            return this.SourceData[elementID];
        }

        public override IDictionary GetValues() {
            return this.SourceData;
        }


        public override IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids) {
            throw new NotSupportedException();
        }


        /// <summary>
        /// The field must implement IEditField, otherwise the cast throws InvalidCastException.
        /// </summary>
        public override void SetValue(int id, object value) {
            ((Syrofen.Support.Support.IEditField)_SourceField).SetValue(id, value);
        }
    }
}
