/*
 * Common shape for objects that give read and write access to one field's values by element ID. It
 * lets the data manager store every read strategy in one map keyed by FieldLabel.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public abstract class FieldWrapperBase
    {
        public abstract object GetValue(int elementID);
        public abstract IDictionary GetValues();
        public abstract IDictionary GetValues(HmIDCollection ids);



        public string FieldLabel {
            get;
            private set;
        }

        public FieldWrapperBase(string fieldLabel) {
            this.FieldLabel = fieldLabel;
        }

        public abstract void SetValue(int id, object value);
    }
}
