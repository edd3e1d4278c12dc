/*
 * Defines editable list-manager fields that read and write annotation settings, plus a lookup of
 * fields by name. Each field gets its element with Manager.ElementAt and casts it to
 * ElementSymbologyAnnotationDefinition, so the manager must hold only that type. The two offset
 * fields and the height multiplier also implement IUnitizedField. The offsets are stored in
 * meters, the multiplier carries no storage unit, and GetDoubleValue unboxes GetValue.
 * FieldLookupMap indexes the supported and result fields of a domain manager by name, and a later
 * field replaces an earlier one with the same name.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// An edit field for the horizontal offset of an annotation. It is a real number that defaults
    /// to 0.0 and is stored in meters.
    /// </summary>
    public class ElementSymbologyHorizontalOffsetField : ElementListManagerEditFieldBase, IUnitizedField
    {
        #region Private members
        /// <summary>
        /// The working unit chosen by the caller. This class only stores it and converts no values
        /// itself.
        /// </summary>
        UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        #endregion Private members

        //******************************************************************

        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public override string Name
        {
            get { return "HorizontalOffset"; }
        }

        public override object DefaultValue
        {
            get { return 0.0; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            // Returns the value as stored, in the StorageUnitIndex unit, and does not convert it
            // to WorkingUnitIndex here.
            return ((ElementSymbologyAnnotationDefinition)elem).HorizontalOffset;
        }

        public override void SetValue(int position, object value)
        {
            // The value must be a boxed double. A boxed int or a null makes the unboxing cast on
            // the next line throw.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).HorizontalOffset = (double)value; 
        }       
        #endregion IField implementation

        //******************************************************************
        #region Public

        public override string Category
        {
            // The category text comes from TextManager on every read, so the setter below never
            // changes what this getter returns.
            get { return TextManager.Current["InitialOffsetFieldCategory"]; }
            set
            {
                // The value is kept in the base class, but the overriding getter above ignores it.
                base.Category = value;
            }
        }

        #endregion Public
        #region IUnitizedField implementation
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            // The offset is kept in meters. A unit-aware caller compares this with
            // WorkingUnitIndex to decide on any conversion.
            get { return UnitConversionManager.UnitIndex.Meters; }
        }

        public double GetDoubleValue(int position)
        {
            // Unboxes the object returned by GetValue as a double.
            return (double)GetValue(position);
        }

        #endregion IUnitizedField implementation

        //******************************************************************


        public ElementSymbologyHorizontalOffsetField(IElementListManager manager) : base(manager)
        {}
    }

    /// <summary>
    /// Follows the same pattern as the horizontal offset field, applied to VerticalOffset. It also
    /// uses meters for storage and 0.0 as its default.
    /// </summary>
    public class ElementSymbologyVerticalOffsetField : ElementListManagerEditFieldBase, IUnitizedField
    {
        #region Private members
        UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        #endregion Private members

        //******************************************************************

        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public override string Name
        {
            get { return "VerticalOffset"; }
        }

        public override object DefaultValue
        {
            get { return 0.0; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            // Reads the stored meter value without any unit conversion.
            return ((ElementSymbologyAnnotationDefinition)elem).VerticalOffset;
        }

        public override void SetValue(int position, object value)
        {
            // A value that is not a boxed double makes the unboxing cast throw.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).VerticalOffset = (double)value;
        }
        #endregion IField implementation

        //******************************************************************
        #region Public

        public override string Category
        {
            get { return TextManager.Current["InitialOffsetFieldCategory"]; }
            set
            {
                base.Category = value;
            }
        }

        #endregion Public
        #region IUnitizedField implementation
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Meters; }
        }

        public double GetDoubleValue(int position)
        {
            return (double)GetValue(position);
        }

        #endregion IUnitizedField implementation

        //******************************************************************

        public ElementSymbologyVerticalOffsetField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A real-valued multiplier that defaults to 1.0. Unlike the offset fields, it has no Category
    /// override.
    /// </summary>
    public class ElementSymbologyHeightMultiplierField : ElementListManagerEditFieldBase, IUnitizedField
    {
        #region Private members
        UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        #endregion Private members

        //******************************************************************

        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public override string Name
        {
            get { return "HeightMultiplier"; }
        }

        public override object DefaultValue
        {
            get { return 1.0; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).HeightMultiplier;
        }

        public override void SetValue(int position, object value)
        {
            // A value that is not a boxed double makes the unboxing cast throw.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).HeightMultiplier = (double)value;
        }
        #endregion IField implementation
        

        #region IUnitizedField implementation
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            // Reports no storage unit, unlike the meter-based offset fields.
            get { return UnitConversionManager.UnitIndex.None; }
        }

        public double GetDoubleValue(int position)
        {
            return (double)GetValue(position);
        }

        #endregion IUnitizedField implementation

        //******************************************************************

        public ElementSymbologyHeightMultiplierField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A text field for the annotation prefix. It defaults to an empty string and has no Category
    /// override.
    /// </summary>
    public class ElementSymbologyPrefixField : ElementListManagerEditFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public override string Name
        {
            get { return "Prefix"; }
        }

        public override object DefaultValue
        {
            get { return string.Empty; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).Prefix;
        }

        public override void SetValue(int position, object value)
        {
            // A null value passes the string cast and is assigned as null. Any other type throws
            // InvalidCastException.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).Prefix = (string)value;
        }
        #endregion IField implementation

        public ElementSymbologyPrefixField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A text field for the annotation suffix, matching the prefix field in type, default and
    /// casting behaviour.
    /// </summary>
    public class ElementSymbologySuffixField : ElementListManagerEditFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public override string Name
        {
            get { return "Suffix"; }
        }

        public override object DefaultValue
        {
            get { return string.Empty; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).Suffix;
        }

        public override void SetValue(int position, object value)
        {
            // A null value is stored as null, and a value that is not a string throws.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).Suffix = (string)value;
        }
        #endregion IField implementation

        public ElementSymbologySuffixField(IElementListManager manager)
            : base(manager)
        { }
    }
    /// <summary>
    /// A text field for free-form annotation text, grouped under the localized free-form settings
    /// category.
    /// </summary>
    public class ElementSymbologyFreeFormTextField : ElementListManagerEditFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public override string Name
        {
            get { return "FreeFormText"; }
        }

        public override object DefaultValue
        {
            get { return string.Empty; }
        }

        #endregion IField implementation

        //******************************************************************

        #region Public

        public override string Category
        {
            // The empty setter discards every assignment, unlike the offset fields, which forward
            // the value to the base class.
            get { return TextManager.Current["FreeFormSettingsCategory"]; }
            set
            { }
        }

        #endregion Public

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).FreeFormText;
        }

        public override void SetValue(int position, object value)
        {
            // A null value is stored as null, and a value that is not a string throws.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).FreeFormText = (string)value;
        }


        //******************************************************************

        public ElementSymbologyFreeFormTextField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A text field for free-form text that may contain line breaks. Its field name is
    /// "FreeFormTextWithReturns".
    /// </summary>
    public class ElementSymbologyFreeFormWithReturnsTextField : ElementListManagerEditFieldBase
    {

        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public override string Name
        {
            get { return "FreeFormTextWithReturns"; }
        }

        public override object DefaultValue
        {
            get { return string.Empty; }
        }

        #endregion IField implementation

        //******************************************************************

        #region Public

        public override string Category
        {
            get { return TextManager.Current["FreeFormSettingsCategory"]; }
            set
            { }
        }

        #endregion Public

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).FreeFormTextWithReturns;
        }

        public override void SetValue(int position, object value)
        {
            // A null value is stored as null, and a value that is not a string throws.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).FreeFormTextWithReturns = (string)value;
        }


        //******************************************************************

        public ElementSymbologyFreeFormWithReturnsTextField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A Boolean field, defaulting to false, that shares the free-form settings category.
    /// </summary>
    public class ElementSymbologyIsBoxedField : ElementListManagerEditFieldBase
    {

        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IsBoxed"; }
        }

        public override object DefaultValue
        {
            get { return false; }
        }

        #endregion IField implementation

        public override string Category
        {
            // The getter always returns the localized free-form category, and the empty setter
            // ignores assignments.
            get { return TextManager.Current["FreeFormSettingsCategory"]; }
            set
            { }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            return ((ElementSymbologyAnnotationDefinition)elem).IsBoxed;
        }

        public override void SetValue(int position, object value)
        {
            // Unboxing on the next line throws for null or for any value that is not a boxed bool.
            object elem = Manager.ElementAt(position);
            ((ElementSymbologyAnnotationDefinition)elem).IsBoxed = (bool)value;
        }


        //******************************************************************

        public ElementSymbologyIsBoxedField(IElementListManager manager)
            : base(manager)
        { }
    }

    /// <summary>
    /// A cache of the fields of a manager, keyed by field name. It is filled once in the
    /// constructor and not changed afterwards.
    /// </summary>
    class FieldLookupMap
    {
        #region Membership
        /// <summary>
        /// A non-generic Hashtable whose keys are field names and whose values are IField objects.
        /// </summary>
        System.Collections.IDictionary m_FieldMap = new System.Collections.Hashtable();
        #endregion Membership

        #region Construction

        public FieldLookupMap(IDomainElementManager manager)
        {
            // The manager must also implement IListManager, or this cast throws. Supported fields
            // are added before result fields, so a result field with the same name replaces the
            // supported one.
            AddFieldsToMap(((IListManager)manager).SupportedFields());
            AddFieldsToMap(manager.SupportedResultFields());
        }

        #endregion Construction

        #region Peformance
        public IField GetFieldByName(string fieldName)
        {
            // The Hashtable indexer returns null for an unknown name instead of throwing. A null
            // name throws ArgumentNullException.
            return (IField)m_FieldMap[fieldName];
        }
        #endregion Peformance

        #region Implementation

        private void AddFieldsToMap(FieldCollection fields)
        {
            for (int index = 0; index < fields.Count; ++index)
            {
                IField field = fields[index];
                // Indexer assignment overwrites a duplicate name silently, where Hashtable.Add
                // would throw.
                m_FieldMap[field.Name] = field;
            }
        }
        #endregion Implementation
    }
}
