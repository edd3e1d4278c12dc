/*
 * Exposes named, typed fields whose values are computed on demand from a dataset, plus a
 * collection that finds them by position or by name. Each DgnDbField keeps a dataset and a
 * delegate and runs the delegate on every read of Value, so no value is stored. The collection
 * keeps fields in insertion order and builds its name index only on the first lookup by name. Any
 * field must therefore be added before that first lookup, or it can be reached only by index.
 */
using System.Collections.Generic;
using Syrofen.Support.Cad;

namespace Syrofen.DgnPlatform
{
    internal class DgnDbField : ICADField
    {
        internal DgnDbField(ICADFileDataSet dataset, string fieldName, CADFieldType fieldType, GetValueDelegate getValue)
        {
            m_name = fieldName;
            m_type = fieldType;
            m_dataset = dataset;
            m_getValue = getValue;
        }

        public virtual string Name { get { return m_name; } }

        public virtual CADFieldType Type { get { return m_type; } }

        /// <summary>
        /// The delegate runs against the stored dataset on every read, so the result follows the
        /// dataset's current state.
        /// </summary>
        public virtual object Value { get { return m_getValue(m_dataset); } }

        internal delegate object GetValueDelegate(ICADFileDataSet dataset);

        private string m_name;
        private CADFieldType m_type;
        private ICADFileDataSet m_dataset;
        private GetValueDelegate m_getValue;
    }

    public static class DgnDbStaticFieldName
    {
        /// <summary>
        /// These are public static fields, not constants, so code elsewhere could reassign them.
        /// </summary>
        public static string Area = "Area";
        public static string Category = "Category";
        public static string CentroidX = "CentroidX";
        public static string CentroidY = "CentroidY";
        public static string CentroidZ = "CentroidZ";
        public static string Color = "Color";
        public static string ECClassId = "ECClassId";
        public static string ECInstanceId = "ECInstanceId";
        public static string Elevation = "Elevation";
        public static string Entity = "Entity";
        public static string Handle = "Handle";
        public static string Length = "Length";
        public static string Linetype = "Linetype";
        public static string Perimeter = "Perimeter";
        public static string Priority = "Priority";
        public static string Text = "Text";
        public static string Thickness = "Thickness";
        public static string Transparency = "Transparency";
    }

    internal class DgnDbFieldCollection : ICADFieldCollection
    {
        private Dictionary<string, ICADField> m_mappedFields;
        private List<ICADField> m_fields;

        internal DgnDbFieldCollection()
        {
            m_mappedFields = null;
            m_fields = new List<ICADField>();
        }

        internal void Add(ICADField field)
        {
            m_fields.Add(field);
        }


        #region ICADFieldCollection Membres

        public virtual ICADField GetField(string fieldName)
        {
            // The index is built once and never rebuilt; later Add calls do not update it.
            if (m_mappedFields == null)
            {
                m_mappedFields = new Dictionary<string, ICADField>(m_fields.Count);
                foreach (ICADField field in m_fields)
                {
                    // Dictionary.Add throws ArgumentException when two fields share a name.
                    m_mappedFields.Add(field.Name, field);
                }
            }

            ICADField valueV;
            if (m_mappedFields.TryGetValue(fieldName, out valueV))
            {
                return valueV;
            }
            // Unknown names give null instead of throwing.
            return null;
        }

        public virtual ICADField GetField(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
            return m_fields[index];
        }

        public virtual int Count { get { return m_fields.Count; } }

        public virtual ICADField this[string index] { get { return GetField(index); } }

        public virtual ICADField this[int index] { get { return GetField(index); } }

        #endregion
    }
}
