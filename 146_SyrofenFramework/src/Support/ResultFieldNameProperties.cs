/*
 * Refers to a result field by name, label, data type and the name of its result record type,
 * adding the record type name to what the base class writes and compares.
 */
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A reference to a calculated result field, which is found again by its name and the name
    /// of its result record type.
    /// </summary>
    public class ResultFieldNameProperties : FieldNameProperties
    {
        public ResultFieldNameProperties(string name, string label, string recordTypeName, FieldDataType fieldDataType)
            : base(name, label, fieldDataType)
        {
            m_recordTypeName = recordTypeName;
        }

        /// <summary>
        /// The record type name comes from the field's ResultRecordType, so a null ResultRecordType
        /// throws here.
        /// </summary>
        public ResultFieldNameProperties(IResultField field)
            : this(field.Name, field.Label, field.ResultRecordType.Name, field.FieldDataType)
        {
        }

        public string RecordTypeName
        {
            get { return m_recordTypeName; }
        }

        public override FieldType FieldType
        {
            get { return FieldType.Result; }
        }

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
            stream.WriteAttribute("RecordTypeName", RecordTypeName);
        }

        public override bool Equals(object obj)
        {
            // Equal only when the base comparison holds and the record type names match; the &&
            // keeps the cast from running when the base check fails.
            return base.Equals(obj) && ((ResultFieldNameProperties)obj).RecordTypeName == RecordTypeName;
        }

        public override int GetHashCode()
        {
            // Keeps the base hash: objects equal here are also equal to the base, so they share
            // its hash.
            return base.GetHashCode();
        }

        private string m_recordTypeName;
    }
}
