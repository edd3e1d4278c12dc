/*
 * Passes every read and write straight to the underlying field with no caching. It is the only
 * wrapper here that supports reading a chosen set of IDs.
 */
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class SingleReadFieldWrapper : FieldWrapperBase {

        private Syrofen.Support.Support.IField _SourceField;

        public SingleReadFieldWrapper(Syrofen.Support.Support.IField field) : base(field.Name) {
            _SourceField = field;
        }

        public override object GetValue(int elementID) {
            return _SourceField.GetValue(elementID);
        }

        public override IDictionary GetValues() {
            return _SourceField.GetValues();
        }

        public override IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids) {
            return _SourceField.GetValues(ids);
        }

        /// <summary>
        /// Writes need the field to implement IEditField, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void SetValue(int id, object value) {
            ((Syrofen.Support.Support.IEditField)_SourceField).SetValue(id, value);
        }
    }
}
