/*
 * Exposes one field of an alternative record through the common wrapper interface. Values are read
 * through a reader that may be shared by several wrappers. All values for this label are fetched
 * on first access and kept. Reading a chosen set of IDs and writing both throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class AlterReadFieldWrapper : FieldWrapperBase {

        private IDictionary _SourceData;
        private IAlternativeRecordDataReader _SourceReader;

        public AlterReadFieldWrapper(string fieldLabel, IAlternativeRecordDataReader reader) : base(fieldLabel) {
            _SourceReader = reader;
        }

        /// <summary>
        /// Fetches once, on first access. If the reader returns null, the next access asks the
        /// reader again.
        /// </summary>
        private IDictionary SourceData {
            get {
                if (_SourceData == null) {
                    _SourceData = _SourceReader.GetValues(this.FieldLabel);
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


        public override void SetValue(int id, object value) {
            throw new NotSupportedException();
        }
    }
}
