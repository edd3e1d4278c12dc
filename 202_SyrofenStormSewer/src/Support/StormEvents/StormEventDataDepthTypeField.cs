/*
 * Presents a storm event group's data type as display text, and uses the depth type text instead
 * when the data type is DepthStormEventType. At construction it finds the StormEventDataType and
 * StormEventDepthType fields of the storm event group support element manager. It also builds two
 * lookup tables from enum position to localized name. Reads go through GetStormType. Id, Notes,
 * Label and Category pass through to the data type field, and Name adds 2 to that field's name so
 * the two names differ.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventDataDepthTypeField : IField
    {
        #region private member(s)

        private IDomainDataSet m_dataset;
        private IField m_fieldStormEventDataType;
        private IField m_fieldStormEventDepthType;
        /// <summary>
        /// Both tables map enum position to localized text. The constructor arguments are initial
        /// capacities, not limits.
        /// </summary>
        private IDictionary m_dictionaryStormEventDataType = new Hashtable(3);
        private IDictionary m_dictionaryStormEventDepthType = new Hashtable(2);

        #endregion

        #region Construtor(s)

        public StormEventDataDepthTypeField(IDomainDataSet adataset)
        {
            m_dataset = adataset;
            Initialize();
        }
        #endregion

        #region Public Method(s)

        public object GetValue(int id)
        {
            return GetStormType(id);
        }

        /// <summary>
        /// The keys come from the data type field's raw values for the requested IDs, and each
        /// value is replaced by the text from GetStormType.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return ToStormTypes(StormEventDataTypeField.GetValues(ids));
        }

        public IDictionary GetValues()
        {
            return ToStormTypes(StormEventDataTypeField.GetValues());
        }

        public int Id
        {
            get { return StormEventDataTypeField.Id; }
        }

        public string Notes
        {
            get { return StormEventDataTypeField.Notes; }
            set { StormEventDataTypeField.Notes = value; }
        }
        public string Name
        {
            get { return StormEventDataTypeField.Name + "2"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Enumerated; }
        }

        public string Label
        {
            get { return StormEventDataTypeField.Label; }
            set { StormEventDataTypeField.Label = value; }
        }

        public string Category
        {
            get { return StormEventDataTypeField.Category; }
            set { StormEventDataTypeField.Category = value; }
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// The keys must be boxed ints, because each one is cast back to an element ID.
        /// </summary>
        private IDictionary ToStormTypes(IDictionary rawValues)
        {
            IDictionary values = new Hashtable(rawValues.Count);
            foreach (object key in rawValues.Keys)
            {
                values[key] = GetStormType((int)key);
            }
            return values;
        }

        void Initialize()
        {
            ISupportElementManager manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            m_fieldStormEventDataType = manager.SupportElementField("StormEventDataType");
            m_fieldStormEventDepthType = manager.SupportElementField("StormEventDepthType");

            // Enum.GetNames lists the names in order of their values, and the loop stores them
            // under positions 0, 1, 2 and so on. The later lookup by (int) cast finds the right
            // text only while the enum values run 0, 1, 2 without gaps. Each text key is the
            // lowercased field name, an underscore and the lowercased enum name, for example
            // stormeventdatatype_depthstormeventtype.
            string[] names = Enum.GetNames(typeof(StormEventDataTypeEnum));
            for (int i = 0; i < names.Length; i++)
            {
                StormEventDataTypeTable.Add(i, TextManager.Current["StormEventDataType".ToLower(CultureInfo.InvariantCulture) + "_" + names[i].ToLower(CultureInfo.InvariantCulture)]);
            }

            names = Enum.GetNames(typeof(StormEventDepthTypeEnum));
            for (int i = 0; i < names.Length; i++)
            {
                StormEventDepthTypeTable.Add(i, TextManager.Current["StormEventDepthType".ToLower(CultureInfo.InvariantCulture) + "_" + names[i].ToLower(CultureInfo.InvariantCulture)]);
            }
        }

        /// <summary>
        /// Returns empty text for ID 0, for IDs that are not support elements, and for support
        /// elements whose type ID differs from the one checked below. These checks run before the
        /// data type field is read.
        /// </summary>
        string GetStormType(int aintId)
        {
            if (aintId == 0)
            {
                return string.Empty;
            }

            if (DomainDataSet.ModelingElementType(aintId) != ModelingElementType.SupportElement)
            {
                return string.Empty;
            }

            if (DomainDataSet.SupportElementTypeID(aintId) != 105)
            {
                return string.Empty;
            }

            StormEventDataTypeEnum type;

            type = (StormEventDataTypeEnum)StormEventDataTypeField.GetValue(aintId);

            // Depth-type events show the depth type text in place of the generic data type text.
            if (type == StormEventDataTypeEnum.DepthStormEventType)
            {
                StormEventDepthTypeEnum type2 = (StormEventDepthTypeEnum)StormEventDepthTypeField.GetValue(aintId);

                return (string)StormEventDepthTypeTable[(int)type2];
            }

            return (string)StormEventDataTypeTable[(int)type];
        }

        #endregion

        #region Public Property(s)

        IDomainDataSet DomainDataSet
        {
            get { return m_dataset; }
        }

        IField StormEventDataTypeField
        {
            get { return m_fieldStormEventDataType; }
        }

        IField StormEventDepthTypeField
        {
            get { return m_fieldStormEventDepthType; }
        }

        IDictionary StormEventDataTypeTable
        {
            get { return m_dictionaryStormEventDataType; }
        }

        IDictionary StormEventDepthTypeTable
        {
            get { return m_dictionaryStormEventDepthType; }
        }

        #endregion
    }
}
