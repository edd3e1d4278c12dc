/*
 * Holds one visibility rule tied to a field, keeping both the field object and the names needed to
 * find that field again, plus bool, string, double, int and unit values for comparison. Assigning
 * Field calls DisseminateData, which overwrites the stored name, type names, data type and, for
 * unitized fields, the storage unit with values read from the field itself. Initialize works the
 * other way round: while Field is still null, it uses the stored name and type names to look the
 * field up in an IDomainDataSet, either as a result field or through a domain element manager.
 * Clone copies the field and every stored value into a new rule with the same ID.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// A workspace field visibility rule
    /// </summary>
    public class WorkspaceFieldVisiblityRule : IWorkspaceFieldVisiblityRule, ICloneable
    {
        #region Properties

        #region Written variables

        /// <summary>
        /// The ID is set only by the constructor; there is no setter.
        /// </summary>
        private int m_intID;
        private String m_stringLabel;
        private String m_stringName;
        /// <summary>
        /// Written only through the Field setter, which keeps the name and type fields below in
        /// step with the field.
        /// </summary>
        private Syrofen.Support.Support.IField m_field;
        private FieldDataType m_fieldDataType;
        /// <summary>
        /// These four type names and m_stringName are what Initialize uses to find the field again.
        /// DisseminateData resets all four to string.Empty before filling the ones that match the
        /// field's kind, so a field that is neither a result field nor a domain element field
        /// leaves all four empty.
        /// </summary>
        private string m_stringDomainElementTypeName;
        private string m_stringAlternativeTypeName;
        private String m_stringResultRecordTypeName;
        private String m_stringNumericalEngineTypeName;

        /// <summary>
        /// Compare values in several types; this class only stores them and copies them in Clone.
        /// </summary>
        private bool m_boolValue;
        private String m_stringValue;
        private double m_doubleValue;
        /// <summary>
        /// Set by DisseminateData only when the field is an IUnitizedField; otherwise it keeps its
        /// earlier value.
        /// </summary>
        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private int m_intValue;

        #endregion

        #region Public interface

        #region Writing

        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            get
            {
                return m_intID;
            }
        }

        /// <summary>
        /// Read-only does nothing.
        /// </summary>
        public IModelingElementManager Manager
        {
            get
            {
                // Always returns null.
                return null;
            }
        }

        /// <summary>
        /// Read-only does nothing.
        /// </summary>
        public ModelingElementType ModelingElementType
        {
            get
            {
                // Builds a new instance on each read, so two reads never return the same object.
                return new ModelingElementType();
            }
        }

        /// <summary>
        /// Read-only does nothing.
        /// </summary>
        public String Notes
        {
            get
            {
                return null;
            }

            // The assigned value is discarded, and Notes always reads as null.
            set
            {
            }
        }

        /// <summary>
        /// Label
        /// </summary>
        public String Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
                m_stringLabel = value;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public String Name
        {
            get
            {
                return m_stringName;
            }
            set
            {
                m_stringName = value;
            }
        }

        /// <summary>
        /// Field
        /// </summary>
        public IField Field
        {
            get
            {
                return m_field;
            }
            set
            {
                // Assigning the same field again does not rerun DisseminateData. Assigning null
                // stores null, but DisseminateData then does nothing, so the stored name and type
                // names survive and Initialize can look the field up again.
                if (m_field != value)
                {
                    m_field = value;
                    this.DisseminateData();
                }
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return m_fieldDataType;
            }
            set
            {
                m_fieldDataType = value;
            }
        }

        /// <summary>
        /// Specifies whether this is a result field.
        /// </summary>
        public bool IsResultField
        {
            get
            {
                // Both names must be non-null and non-empty. For example, a rule with a
                // ResultRecordTypeName but an empty NumericalEngineTypeName gives false, and
                // Initialize then treats it as a domain element field.
                return (ResultRecordTypeName != null &&
                    NumericalEngineTypeName != null &&
                    ResultRecordTypeName.Length > 0 &&
                    NumericalEngineTypeName.Length > 0);
            }
        }

        /// <summary>
        /// DomainElementTypeName
        /// </summary>
        public string DomainElementTypeName
        {
            get
            {
                return m_stringDomainElementTypeName;
            }
            set
            {
                m_stringDomainElementTypeName = value;
            }
        }

        /// <summary>
        /// AlternativeTypeName
        /// </summary>
        public string AlternativeTypeName
        {
            get
            {
                return m_stringAlternativeTypeName;
            }
            set
            {
                m_stringAlternativeTypeName = value;
            }
        }

        /// <summary>
        /// ResultRecordTypeName
        /// </summary>
        public String ResultRecordTypeName
        {
            get
            {
                return m_stringResultRecordTypeName;
            }
            set
            {
                m_stringResultRecordTypeName = value;
            }
        }

        /// <summary>
        /// NumericalEngineTypeName
        /// </summary>
        public String NumericalEngineTypeName
        {
            get
            {
                return m_stringNumericalEngineTypeName;
            }
            set
            {
                m_stringNumericalEngineTypeName = value;
            }
        }


        /// <summary>
        /// BoolValue
        /// </summary>
        public bool BoolValue
        {
            get
            {
                return m_boolValue;
            }
            set
            {
                m_boolValue = value;
            }
        }

        /// <summary>
        /// StringValue
        /// </summary>
        public String StringValue
        {
            get
            {
                return m_stringValue;
            }
            set
            {
                m_stringValue = value;
            }
        }

        /// <summary>
        /// DoubleValue
        /// </summary>
        public double DoubleValue
        {
            get
            {
                return m_doubleValue;
            }
            set
            {
                m_doubleValue = value;
            }
        }

        /// <summary>
        /// StorageUnitIndex
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return m_storageUnitIndex;
            }
            set
            {
                m_storageUnitIndex = value;
            }
        }

        /// <summary>
        /// IntValue
        /// </summary>
        public int IntValue
        {
            get
            {
                return m_intValue;
            }
            set
            {
                m_intValue = value;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Only the ID is set here. The name and type names start as null, so Initialize returns at
        /// once until Name is assigned.
        /// </summary>
        public WorkspaceFieldVisiblityRule(int id)
        {
            m_intID = id;
        }

        #endregion

        #region Inherited members

        public FieldCollection SupportedFields()
        {
            // Returns a new, empty collection on every call.
            return new FieldCollection();
        }

        #endregion

        #region ICloneable members


        #region ICloneable Members

        /// <summary>
        /// Copies the entire object.
        /// </summary>
        public object Clone()
        {
            // Clone copies the field, the stored names, the data type, the compare values, the
            // unit and the label. Setting Field on the copy runs DisseminateData there, and the
            // name, type names, data type and unit are then overwritten with this rule's values,
            // so a copy made before Initialize can still rebuild its field.
            WorkspaceFieldVisiblityRule manager = new WorkspaceFieldVisiblityRule(Id);
            manager.Field = this.Field;
            manager.Name = this.Name;
            manager.DomainElementTypeName = this.DomainElementTypeName;
            manager.AlternativeTypeName = this.AlternativeTypeName;
            manager.ResultRecordTypeName = this.ResultRecordTypeName;
            manager.NumericalEngineTypeName = this.NumericalEngineTypeName;
            manager.FieldDataType = this.FieldDataType;
            manager.BoolValue = this.BoolValue;
            manager.DoubleValue = this.DoubleValue;
            manager.StorageUnitIndex = this.StorageUnitIndex;
            manager.IntValue = this.IntValue;
            manager.StringValue = this.StringValue;
            manager.Label = this.Label;
            return manager;
        }

        #endregion

        #endregion

        #region Miscellaneous functions

        /// <summary>
        /// Does nothing once Field is set, so calling it again after a successful lookup leaves the
        /// rule unchanged.
        /// </summary>
        public void Initialize(IDomainDataSet domainDataSet)
        {
            if (Name == null)
                return;
            // These two checks stop only when all four names are empty or all four are null. A
            // mix, such as three null and one empty, goes on to the lookup.
            if ((DomainElementTypeName == string.Empty) &&
                (NumericalEngineTypeName == string.Empty) &&
                (ResultRecordTypeName == string.Empty) &&
                (AlternativeTypeName == string.Empty))
                return;
            if ((DomainElementTypeName == null) &&
                (NumericalEngineTypeName == null) &&
                (ResultRecordTypeName == null) &&
                (AlternativeTypeName == null))
                return;

            if (Field == null)
            {
                // Result fields store no domain element type name, so they are found through the
                // field manager and the manager is chosen by DomainElementTypeName for the others.
                IDomainElementManager domainElementManager = IsResultField ? null : domainDataSet.DomainElementManager(DomainElementTypeName);

                if (IsResultField)
                {
                    // Assigning Field here runs DisseminateData, which rewrites the stored names
                    // from the field that was found.
                    Field = domainDataSet.FieldManager.ResultField(Name, NumericalEngineTypeName, ResultRecordTypeName);
                }
                else if (AlternativeTypeName != string.Empty)
                {
                    // Taken whenever AlternativeTypeName differs from string.Empty, and that
                    // includes null.
                    Field = domainElementManager.DomainElementField(Name, AlternativeTypeName);
                }
                else
                {
                    Field = domainElementManager.ModelingElementField(Name);
                }
            }
        }

        private void DisseminateData()
        {
            // A null field leaves every stored value as it was.
            if (Field != null)
            {
                // Clearing first stops names from an earlier field of another kind from surviving.
                // For example, switching from a result field to a domain element field empties the
                // result record and engine names, so IsResultField becomes false.
                m_stringAlternativeTypeName = string.Empty;
                m_stringDomainElementTypeName = string.Empty;
                m_stringResultRecordTypeName = string.Empty;
                m_stringNumericalEngineTypeName = string.Empty;
                m_stringName = string.Empty;

                m_stringName = Field.Name;
                if ((Field is IResultField))
                {
                    IResultField resultField = (IResultField)Field;
                    m_stringResultRecordTypeName = resultField.ResultRecordType.Name;
                    m_stringNumericalEngineTypeName = resultField.NumericalEngineType.Name;
                }
                else if (Field is IDomainElementField)
                {
                    IDomainElementField domainElementField = (IDomainElementField)Field;
                    m_stringDomainElementTypeName = domainElementField.DomainElementType.Name;
                    m_stringAlternativeTypeName = domainElementField.AlternativeType.Name;
                }
                // The unit is updated only for unitized fields; for any other field,
                // StorageUnitIndex keeps its earlier value.
                if (Field is IUnitizedField)
                {
                    StorageUnitIndex = ((IUnitizedField)Field).StorageUnitIndex;
                }
                m_stringName = Field.Name;
                // The data type is taken from the field and replaces any value set through the
                // FieldDataType property.
                this.FieldDataType = Field.FieldDataType;
            }
        }

        #endregion
    }
}
