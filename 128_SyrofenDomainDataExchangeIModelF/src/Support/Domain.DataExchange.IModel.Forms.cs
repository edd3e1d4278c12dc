/*
 * Binds the columns of a publishing settings grid to an IModelPublishingElementTypeManager, and
 * also builds the list of searchable feature properties, runs the table chooser dialog, and saves
 * and loads the settings. Each of the six field classes holds the list manager passed to its
 * constructor and hard-casts it to IModelPublishingElementTypeManager. Each then passes a row
 * position to one getter on that manager and a row id with a value to one setter. The property
 * list manager makes one SearchableItem per supplied field, reusing the feature's own property
 * with the same name when there is one. The chooser form model builds a control model, which
 * creates one tree editor model and then keeps returning it. The serializer registers the manager
 * with a new storage manager on every call and then writes or reads it, logging any failure in
 * that step instead of throwing.
 */
#pragma warning disable CS1591

using System;
using System.Linq;
using Syrofen.Domain.DataExchange.IModel.Support;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingFlexTableManagerElementField

    /// <summary>
    /// Grid column whose cell value is whatever the publishing manager returns for the row's table
    /// source; it reports FlexTableType as its data type and IList as its value type.
    /// </summary>
    internal class IModelPublishingFlexTableManagerElementField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.ISelectableField
    {
        #region Constructors

        /// <summary>
        /// m_manager is not declared in this class, so it belongs to the base class. The typed
        /// property at the bottom casts it, so a manager of any other type is accepted here but
        /// throws InvalidCastException on the first read or write.
        /// </summary>
        public IModelPublishingFlexTableManagerElementField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region IModelPublishingFlexTableManagerElementField Members

        /// <summary>
        /// The row position is passed to the manager unchanged, so the meaning and valid range of
        /// position are whatever the manager defines.
        /// </summary>
        public override object GetValue(int position)
        {
            return IModelPublishingElementTypeManager.GetFlexTableManagerElement(position);
        }

        /// <summary>
        /// The bulk overloads have empty bodies, so a bulk or filtered set leaves the manager
        /// unchanged; only SetValue writes anything.
        /// </summary>
        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
        {
        }

        /// <summary>
        /// The value reaches the manager as a plain object with no conversion, whereas the other
        /// fields turn it into a string first.
        /// </summary>
        public void SetValue(int id, object value)
        {
            IModelPublishingElementTypeManager.SetFlexTableManagerElement(id, value);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion IModelPublishingFlexTableManagerElementField Members

        #region Field Overrides

        /// <summary>
        /// A new row starts with no table source.
        /// </summary>
        public object DefaultValue
        {
            get { return null; }
        }

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.FlexTableType; }
        }

        public override string Name
        {
            get { return "IModelPublishingFlexTableManagerElementField"; }
        }

        public override string Label
        {
            // The text is looked up by key every time Label is read, so it follows the text
            // manager's current language.
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingFlexTableManagerElementLabel"]; }
            // Assignments are dropped, so Label always returns the looked-up text.
            set { }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(System.Collections.IList); }
        }

        public string TypeCategory
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The factory's None() is called on every read, so no choice list restricts what goes into
        /// this column.
        /// </summary>
        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion Field Overrides

        #region Properties

        /// <summary>
        /// Typed view of the inherited m_manager; the cast happens on every access, so it is where
        /// a manager of the wrong type shows up.
        /// </summary>
        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingFlexTableManagerElementField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingIsFilteredField

    /// <summary>
    /// Boolean column that reports whether a row is filtered; reads return the manager's value and
    /// writes hand the manager a string.
    /// </summary>
    internal class IModelPublishingIsFilteredField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.ISelectableField
    {
        #region Constructors

        public IModelPublishingIsFilteredField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region Field Overrides

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IModelPublishingIsFilteredField"; }
        }

        public override string Label
        {
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingIsFilteredLabel"]; }
            set { }
        }

        public object DefaultValue
        {
            // A new row starts as not filtered.
            get { return false; }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(bool); }
        }

        public string TypeCategory
        {
            get { return String.Empty; }
        }

        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion Field Overrides

        #region IModelPublishingIsFilteredField Members

        /// <summary>
        /// The result comes straight from the manager; this class does not convert it to bool.
        /// </summary>
        public override object GetValue(int position)
        {
            return IModelPublishingElementTypeManager.GetIfFiltered(position);
        }

        /// <summary>
        /// Only SetValue writes; this overload and the two-argument one below leave the manager
        /// unchanged.
        /// </summary>
        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
        {
        }

        public void SetValue(int id, object value)
        {
            // Null is passed as null and anything else as its ToString() text, so a boxed true
            // reaches the manager as "True" and false as "False".
            IModelPublishingElementTypeManager.SetIfFiltered(id, value == null ? null : value.ToString());
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion IModelPublishingIsFilteredField Members

        #region Properties

        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingIsFilteredField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSelectedFlexTableProperty

    /// <summary>
    /// Wraps one field so a list can show it as a row whose Label is the field's own label.
    /// </summary>
    public class IModelPublishingSelectedFlexTableProperty
    {
        /// <summary>
        /// The field is not checked here; a null field throws NullReferenceException the first time
        /// Label is read.
        /// </summary>
        public IModelPublishingSelectedFlexTableProperty(Syrofen.Support.Support.IField field)
        {
            Field = field;
        }

        /// <summary>
        /// Set only by the constructor, so the wrapped field stays the same for the life of the
        /// object.
        /// </summary>
        public Syrofen.Support.Support.IField Field { get; private set; }

        public string Label
        {
            // Read on each access, so a change to the field's label shows up here.
            get { return Field.Label; }
            // Assignments are ignored; the label can only be changed through the wrapped field.
            set { }
        }
    }

    #endregion Class IModelPublishingSelectedFlexTableProperty
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSelectedFlexTablePropertyManager

    /// <summary>
    /// Holds one SearchableItem per field for a single feature, and edits the items through two
    /// columns, Label and Searchable.
    /// </summary>
    public class IModelPublishingSelectedFlexTablePropertyManager : Framework.Manager.SelectableObjectListManagerBase
    {
        #region Fields

        /// <summary>
        /// Built once by the constructor; SupportedFields returns this same collection each time,
        /// so callers share it.
        /// </summary>
        private Syrofen.Support.Support.FieldCollection m_fields;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Feature is stored before anything else because NewElement passes it to every item it
        /// creates.
        /// </summary>
        public IModelPublishingSelectedFlexTablePropertyManager(IFeature feature)
        {
            Feature = feature;

            InitializeFields();
        }

        #endregion Constructors

        #region IModelPublishingSelectedFlexTablePropertyManager Members

        /// <summary>
        /// Returns the collection built in InitializeFields, holding the Label and Searchable
        /// columns.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            return m_fields;
        }

        /// <summary>
        /// Rebuilds the list from the given fields. The existing elements are always removed first,
        /// so two calls with the same fields leave one item per field rather than two. An empty
        /// collection leaves the list empty. A null collection throws only after the list has been
        /// cleared, and after the attributes have been removed when clear is true.
        /// </summary>
        public void LoadProperties(Syrofen.Support.Support.FieldCollection fields, bool clear)
        {
            Elements().Clear();

            if (clear)
            {
                // "Searchable" is the same name as the bool column defined in InitializeFields, so
                // a clear removes the stored searchable flags from the feature before the items
                // are rebuilt.
                MapMobile.Library.CustomAttributesHelper.RemoveCustomAttributes(Feature, "Searchable");
            }

            // Fields are added in collection order, so the list shows them in the same order as
            // the input.
            for (var i = 0; i < fields.Count; i++)
                Add(fields[i]);
        }

        #endregion IModelPublishingSelectedFlexTablePropertyManager Members

        #region ObjectListManagerBase Overrides

        public override Type ElementType
        {
            get { return typeof(MapMobile.SearchableItem); }
        }

        /// <summary>
        /// The first argument must be an IField, or the cast throws InvalidCastException. That
        /// field is used both as the item's field and to find or create its feature property.
        /// </summary>
        protected override object NewElement(Object[] aarrayArgs)
        {
            return new MapMobile.SearchableItem((Syrofen.Support.Support.IField)aarrayArgs[0], Feature, NewFeatureProperty(Feature, (Syrofen.Support.Support.IField)aarrayArgs[0]));
        }

        /// <summary>
        /// Nothing is filled in for a new row; each item takes its state from the SearchableItem
        /// constructor.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #endregion ObjectListManagerBase Overrides

        #region Support Methods

        /// <summary>
        /// Looks for the first property in feature.Properties whose Name equals field.Name, using
        /// == (ordinal and case-sensitive). For example, a field named "Diameter" reuses the
        /// feature's "Diameter" property, while "diameter" does not match and gets a new
        /// FeatureProperty. When names repeat, the first one wins.
        /// </summary>
        private IFeatureProperty NewFeatureProperty(IFeature feature, Syrofen.Support.Support.IField field)
        {
            var property = feature.Properties.FirstOrDefault(p => p.Name == field.Name);

            // A property created here is only returned and is not added to feature.Properties by
            // this method.
            if (property == null)
                property = new MapMobile.PublishAPI.FeatureProperty(field);

            return property;
        }

        private void InitializeFields()
        {
            // Replaces any earlier collection; this method is called only from the constructor.
            m_fields = new Syrofen.Support.Support.FieldCollection();
            // The Label column is a string attribute with no backing store of its own, bound to
            // this manager under the property name "Label".
            Syrofen.Support.Support.IField field = new Framework.Manager.ObjectListAttributeModel(new Framework.Manager.DisconnectedAttributeDefinition("Label", typeof(string)), this, "Label");
            m_fields.Add(field);

            // The Searchable column is a bool with no unit and the no-op validator.
            // "SearchableLabel" is the key of the matching resource text defined below.
            field = new Framework.Manager.ObjectListAttributeModel(new Framework.Manager.DisconnectedAttributeDefinition("Searchable", typeof(bool), string.Empty, Syrofen.Support.Units.Unit.None, Framework.Support.ChoiceValidaterFactory.Current.None(), "SearchableLabel", string.Empty, string.Empty, false), this, "Searchable");
            m_fields.Add(field);
        }

        #endregion Support Methods

        #region Properties

        /// <summary>
        /// Set once in the constructor; its private setter keeps callers from switching the feature
        /// under an existing list.
        /// </summary>
        private IFeature Feature { get; set; }

        #endregion Properties
    }

    #endregion Class IModelPublishingSelectedFlexTablePropertyManager
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSelectedTableFilterField

    /// <summary>
    /// Column for the filter chosen for a row; reads and writes go to the manager's
    /// selected-table-filter pair.
    /// </summary>
    internal class IModelPublishingSelectedTableFilterField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.ISelectableField
    {
        #region Constructors

        public IModelPublishingSelectedTableFilterField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region Field Overrides

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IModelPublishingSelectedTableFilterField"; }
        }

        public override string Label
        {
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingSelectedTableFilterLabel"]; }
            set { }
        }

        public object DefaultValue
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return String.Empty; }
        }

        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion Field Overrides

        #region IModelPublishingSelectedTableFilterField Members

        public override object GetValue(int position)
        {
            // Passes the row position straight to the manager.
            return IModelPublishingElementTypeManager.GetSelectedTableFilter(position);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
        {
        }

        public void SetValue(int id, object value)
        {
            // The direct cast lets null through and throws InvalidCastException for any value that
            // is not a string.
            IModelPublishingElementTypeManager.SetSelectedTableFilter(id, (string)value);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion IModelPublishingSelectedTableFilterField Members

        #region Properties

        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingSelectedTableFilterField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSelectedTableLabelField

    /// <summary>
    /// Edit-field column for the selected table. Unlike the other field classes it implements
    /// IEditField and has no filtered SetValues overload.
    /// </summary>
    internal class IModelPublishingSelectedTableLabelField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.IEditField
    {
        #region Constructors

        public IModelPublishingSelectedTableLabelField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region IModelPublishingSelectedTableLabelField Members

        public object DefaultValue
        {
            get { return null; }
        }

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IModelPublishingSelectedTableLabelField"; }
        }

        public override string Label
        {
            // Uses the same text key as the table-source column, so both columns show the same
            // heading.
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingFlexTableManagerElementLabel"]; }
            set { }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            // Returns null, where the other fields in this file return String.Empty.
            get { return null; }
        }

        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion IModelPublishingSelectedTableLabelField Members

        #region Field Overrides

        /// <summary>
        /// Reads come from GetSelectedTableId, while SetValue below writes through
        /// SetSelectedTable.
        /// </summary>
        public override object GetValue(int position)
        {
            return IModelPublishingElementTypeManager.GetSelectedTableId(position);
        }

        public void SetValue(int id, object value)
        {
            // The direct cast lets null through and throws InvalidCastException for any value that
            // is not a string.
            IModelPublishingElementTypeManager.SetSelectedTable(id, (string)value);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion Field Overrides

        #region Properties

        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingSelectedTableLabelField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSelectedTablePathField

    /// <summary>
    /// Column for a row's selected table path, read and written through the manager's
    /// selected-table-path pair.
    /// </summary>
    internal class IModelPublishingSelectedTablePathField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.ISelectableField
    {
        #region Constructors

        public IModelPublishingSelectedTablePathField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region Field Overrides

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IModelPublishingSelectedTablePathField"; }
        }

        public override string Label
        {
            // This key is also used by IModelPublishingTablePathField, so the two path columns
            // share a heading.
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingSelectedTablePathLabel"]; }
            set { }
        }

        public object DefaultValue
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return String.Empty; }
        }

        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion Field Overrides

        #region IModelPublishingSelectedTablePathField Members

        public override object GetValue(int position)
        {
            // Passes the row position straight to the manager.
            return IModelPublishingElementTypeManager.GetSelectedTablePath(position);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
        {
        }

        public void SetValue(int id, object value)
        {
            // The direct cast lets null through and throws InvalidCastException for any value that
            // is not a string.
            IModelPublishingElementTypeManager.SetSelectedTablePath(id, (string)value);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion IModelPublishingSelectedTablePathField Members

        #region Properties

        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingSelectedTablePathField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSettingsClass

    /// <summary>
    /// Plain holder for one element type's table choice. Its properties read and write the backing
    /// fields directly with no checks, so a new instance has ID 0, a null path, false and the
    /// enum's default value until set.
    /// </summary>
    public class IModelPublishingSettingsClass
    {
        public IModelPublishingSettingsClass()
        {
        }

        public int DomainElementTypeID
        {
            get { return m_domainElementTypeID; }
            set { m_domainElementTypeID = value; }
        }

        public Application.FlexTableType FlexTableType
        {
            get { return m_flexTableType; }
            set { m_flexTableType = value; }
        }

        public string TablePath
        {
            get { return m_tablePath; }
            set { m_tablePath = value; }
        }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set { m_isSelected = value; }
        }

        private int m_domainElementTypeID;
        private String m_tablePath;
        private bool m_isSelected;
        private Application.FlexTableType m_flexTableType;
    }

    #endregion Class IModelPublishingSettingsClass
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region IModelPublishingTablePathField

    /// <summary>
    /// Column for a row's table path, read and written through the manager's table-path pair rather
    /// than the selected-table-path pair.
    /// </summary>
    internal class IModelPublishingTablePathField : Framework.Manager.ElementListManagerFieldBase, Framework.Manager.IAttributeDefinition, Syrofen.Support.Support.ISelectableField
    {
        #region Constructors

        public IModelPublishingTablePathField(Framework.Manager.IElementListManager manager)
            : base(manager)
        {
            m_manager = manager;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The hard cast happens on every access, so a manager of another type fails here on first
        /// use.
        /// </summary>
        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }

        #endregion Properties

        #region IModelPublishingTablePathField Members

        public object DefaultValue
        {
            get { return null; }
        }

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Boolean; }
        }

        public override string Name
        {
            get { return "IModelPublishingTablePathField"; }
        }

        public override string Label
        {
            get { return Syrofen.Support.Support.TextManager.Current["IModelPublishingSelectedTablePathLabel"]; }
            set { }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return String.Empty; }
        }

        public Framework.Support.IChoiceValidater Validater
        {
            get { return Framework.Support.ChoiceValidaterFactory.Current.None(); }
        }

        #endregion IModelPublishingTablePathField Members

        #region Field Overrides

        public override object GetValue(int position)
        {
            // Passes the row position straight to the manager.
            return IModelPublishingElementTypeManager.GetTablePath(position);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
        {
        }

        public void SetValue(int id, object value)
        {
            // The direct cast lets null through and throws InvalidCastException for any value that
            // is not a string.
            IModelPublishingElementTypeManager.SetTablePath(id, (string)value);
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
        }

        #endregion Field Overrides
    }

    #endregion IModelPublishingTablePathField
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class MapMobileIModelPublishingElementTypeManager

    /// <summary>
    /// Publishing element-type manager with a fixed id and name and its own settings file name.
    /// </summary>
    public class MapMobileIModelPublishingElementTypeManager : IModelPublishingElementTypeManager
    {
        #region IElementTypeManager Members

        public override int Id
        {
            // A constant, so every instance reports the same id.
            get { return 58; }
        }

        public override string Name
        {
            get { return "MapMobileIModelPublishingElementTypeManager"; }
        }

        #endregion IElementTypeManager Members

        protected override string GetFilename()
        {
            // Returns a bare file name with no folder part.
            return "MapMobileIModelPublishing.xml";
        }
    }

    #endregion Class MapMobileIModelPublishingElementTypeManager
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class PublishIModelFlexTableChooserControlModel

    /// <summary>
    /// Control model that supplies the tree editor model for the table chooser and passes on the
    /// element id it was created with.
    /// </summary>
    public class PublishIModelFlexTableChooserControlModel : Framework.Application.FlexTableEditGroupUserControlModel
    {
        #region Fields

        /// <summary>
        /// Null until NewTreeEditorModel first runs, and then reused.
        /// </summary>
        private Framework.EditorModel.FlexTableManagerTreeEditorModel m_treeModelFlexTableManager;
        private object m_tableEditorModelProvider;
        /// <summary>
        /// Passed unchanged to the tree editor model when it is created.
        /// </summary>
        private int m_currentElementId;

        #endregion Fields

        #region Constructors

        public PublishIModelFlexTableChooserControlModel(string astringName, Framework.Application.IDomainApplicationModel amodel, object tableEditorModelProvider, int currentElementId) :
            base(astringName, amodel, tableEditorModelProvider)
        {
            // The provider is also handed to the base constructor; this copy is what
            // NewTreeEditorModel uses.
            m_tableEditorModelProvider = tableEditorModelProvider;
            m_currentElementId = currentElementId;
        }

        #endregion Constructors

        #region Protected Members

        #region PublishIModelFlexTableChooserControlModel Overrides

        /// <summary>
        /// Creates the tree model on the first call and returns that same instance afterwards. The
        /// argument is ignored in favour of the provider given at construction, so a call with
        /// provider A followed by one with provider B returns one model built from the
        /// constructor's provider both times.
        /// </summary>
        public override Framework.EditorModel.FlexTableManagerTreeEditorModel NewTreeEditorModel(object tableEditorModelProvider)
        {
            if (m_treeModelFlexTableManager == null)
            {
                // Passing this makes the control model the owner of the tree model, and
                // m_currentElementId tells the tree model which element the chooser is working on.
                m_treeModelFlexTableManager = new Framework.EditorModel.FlexTableEditGroupTreeEditorModel(DomainApplicationModel, ProjectEventChannel, FlexTableDefinitionEventChannel, this, TableEditorModelProvider, m_currentElementId);
            }

            return m_treeModelFlexTableManager;
        }

        #endregion PublishIModelFlexTableChooserControlModel Overrides

        #endregion Protected Members

        #region Properties

        private object TableEditorModelProvider
        {
            get { return m_tableEditorModelProvider; }
        }

        #endregion Properties
    }

    #endregion Class PublishIModelFlexTableChooserControlModel
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class PublishIModelFlexTableChooserFormModel

    /// <summary>
    /// Form model for the table chooser dialog; it supplies the control model and lets the caller
    /// override the dialog title.
    /// </summary>
    public class PublishIModelFlexTableChooserFormModel : Framework.Application.FlexTableEditGroupFormModel
    {
        #region Fields

        /// <summary>
        /// Kept so CreateUserControlModel can pass the same provider to the control model.
        /// </summary>
        private object m_tableEditorModelProvider;
        private int m_currentElementId;

        #endregion Fields

        #region Constructors

        public PublishIModelFlexTableChooserFormModel(Framework.Application.IDomainApplicationModel aapplicationModel, object tableEditorModelProvider, Framework.Support.ISelectedElementsProvider selectionProvider, int currentElementId)
            : base(aapplicationModel, tableEditorModelProvider, selectionProvider)
        {
            m_tableEditorModelProvider = tableEditorModelProvider;
            m_currentElementId = currentElementId;
        }

        #endregion Constructors

        #region Protected Members

        #region PublishIModelFlexTableChooserFormModel Overrides

        /// <summary>
        /// Each call builds a new control model from the provider and element id stored by the
        /// constructor.
        /// </summary>
        protected override Framework.Application.FlexTableEditGroupUserControlModel CreateUserControlModel()
        {
            return new PublishIModelFlexTableChooserControlModel("PublishIModelFlexTableChooserControlModel",
                DomainApplicationModel, TableEditorModelProvider, m_currentElementId);
        }

        #endregion PublishIModelFlexTableChooserFormModel Overrides

        #endregion Protected Members

        #region Label

        /// <summary>
        /// Null until SetLabel is called; while null, Label falls back to the base title.
        /// </summary>
        private string m_label;

        /// <summary>
        /// Sets the dialog's title (the chooser names the element type it picks a table for).
        /// </summary>
        public void SetLabel(string label)
        {
            // Passing null restores the base title, because Label only uses this value when it is
            // non-null.
            m_label = label;
        }

        public override string Label
        {
            // For example, after SetLabel("Pipe") the title is "Pipe", and after SetLabel(null) it
            // is base.Label again.
            get { return m_label ?? base.Label; }
        }

        #endregion Label

        #region Properties

        private object TableEditorModelProvider
        {
            get { return m_tableEditorModelProvider; }
        }

        #endregion Properties
    }

    #endregion Class PublishIModelFlexTableChooserFormModel
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingSerializer

    /// <summary>
    /// Saves the registered publishing manager to a file and loads it back.
    /// </summary>
    public class IModelPublishingSerializer
    {
        #region Fields

        /// <summary>
        /// The manager that storage writes from and reads into; read afresh on every call.
        /// </summary>
        private IModelPublishingElementTypeManager m_iModelPublishingManager;

        #endregion Fields

        #region Constructors

        public IModelPublishingSerializer(IModelPublishingElementTypeManager iModelPublishingElementTypeManager)
        {
            m_iModelPublishingManager = iModelPublishingElementTypeManager;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Settable, so the manager can be replaced between calls; the next save or load uses the
        /// new one.
        /// </summary>
        public IModelPublishingElementTypeManager IModelPublishingManager
        {
            get { return m_iModelPublishingManager; }
            set { m_iModelPublishingManager = value; }
        }

        #endregion Properties

        #region Utility Methods

        /// <summary>
        /// Each call builds a new storage manager over a storage file named "IModelPublishing" at
        /// the given path, and registers the current manager before writing.
        /// </summary>
        public void SerializeData(String fileName)
        {
            IModelPublishingStorageManager sm = new IModelPublishingStorageManager(new IModelPublishingStorageFile("IModelPublishing", fileName));
            sm.Register(IModelPublishingManager);

            try
            {
                // Exceptions from the write are logged at Caution level and not rethrown, so the
                // caller cannot tell a failed save from a good one. Exceptions from building the
                // storage objects or registering the manager are not caught.
                sm.Write(DefaultStorageWriteContext);
            }
            catch (Exception ex)
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Caution, this, "SerializeData", ex);
            }
        }

        /// <summary>
        ///   Used to restore the publishing settings from a file.
        /// </summary>
        public IModelPublishingElementTypeManager DeserializeData(String fileName)
        {
            // A missing file returns null and leaves the registered manager untouched, so null
            // means "no saved settings" and not "read failed".
            if (!System.IO.File.Exists(fileName))
                return null;

            // Uses the same storage name and registration steps as SerializeData, so a file
            // written there is read back into the same kind of manager.
            IModelPublishingStorageManager sm = new IModelPublishingStorageManager(new IModelPublishingStorageFile("IModelPublishing", fileName));
            sm.Register(IModelPublishingManager);
            try
            {
                // Read fills the registered manager in place rather than creating a new one.
                sm.Read();
            }
            catch (Exception ex)
            {
                // Read failures are logged and swallowed, like write failures.
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Caution, this, "DeserializeData", ex);
            }
            // The same manager instance is returned whether Read succeeded or threw, so a non-null
            // result does not show that the file loaded.
            return IModelPublishingManager;
        }

        #endregion Utility Methods

        #region Properties

        /// <summary>
        /// Returns StorageWriteContext.Empty on every read; SerializeData writes with no extra
        /// context.
        /// </summary>
        protected Syrofen.Support.Storage.IStorageWriteContext DefaultStorageWriteContext
        {
            get
            {
                return Syrofen.Support.Storage.StorageWriteContext.Empty;
            }
        }

        #endregion Properties
    }

    #endregion Class IModelPublishingSerializer
}

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    #region Class IModelPublishingStorageManager

    /// <summary>
    /// Adds nothing to the base storage manager; it exists as a named type that takes a storage
    /// file.
    /// </summary>
    public class IModelPublishingStorageManager : Syrofen.Support.Storage.StorageManagerBase
    {
        #region Constructors

        public IModelPublishingStorageManager(Syrofen.Support.Storage.IStorageFile astoragefile) :
            base(astoragefile)
        {
        }

        #endregion Constructors
    }

    #endregion Class IModelPublishingStorageManager
}
#pragma warning restore CS1591

namespace Syrofen.Domain.DataExchange.IModel.Forms.Resources {
    using System;
    
    
    /// <summary>
    /// Looks up localized text by key. Every property fetches its string when it is read, using
    /// Culture when one is set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SyrofenStrings {
        /// <summary>
        /// Created on the first ResourceManager access and kept for all later lookups.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null by default. ResourceManager.GetString treats a null culture as the current UI
        /// culture, so lookups follow the thread's UI language unless Culture is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SyrofenStrings() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // No lock is taken, so two threads reading at the same moment may each build a
                // manager, and the last assignment is the one kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is this class's full name, resolved against this assembly. If
                    // the embedded resources are renamed or moved, lookups fail with
                    // MissingManifestResourceException. A key that is missing from resources that
                    // do exist returns null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syrofen.Domain.DataExchange.IModel.Forms.Resources.SyrofenStrings", typeof(SyrofenStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Setting Culture affects every later lookup through every property of this class.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Features.
        /// </summary>
        internal static string allProperties {
            get {
                // Every property below follows this pattern: the key is the property's own name,
                // passed with resourceCulture.
                return ResourceManager.GetString("allProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appending to the file will require elevated system privileges and, potentially, a restart of the application.
        ///
        ///Continue?.
        /// </summary>
        internal static string appendEnsurePermissions {
            get {
                // The text ends with a question, so it is meant for a yes/no prompt.
                return ResourceManager.GetString("appendEnsurePermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;OK.
        /// </summary>
        internal static string buttonOk {
            get {
                // The ampersand in the text marks the access key, so the O in OK is the keyboard
                // shortcut.
                return ResourceManager.GetString("buttonOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish to Personal Portal.
        /// </summary>
        internal static string checkBoxPublishToPersonalPortal {
            get {
                return ResourceManager.GetString("checkBoxPublishToPersonalPortal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Table.
        /// </summary>
        internal static string chooseElementTypeFlexTable {
            get {
                return ResourceManager.GetString("chooseElementTypeFlexTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Table(s)....
        /// </summary>
        internal static string ChooseTable {
            get {
                return ResourceManager.GetString("ChooseTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Selection.
        /// </summary>
        internal static string clearSelection {
            get {
                return ResourceManager.GetString("clearSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Error
        ///
        ///Error attempting to access {0}.
        ///
        ///Extraneous exception information is available in the log file.
        ///
        ///Please contact Technical Support for additional assistance..
        /// </summary>
        internal static string couldNotAccessFile {
            get {
                // Has one placeholder, {0}, so it must be formatted with a single argument, the
                // file being accessed.
                return ResourceManager.GetString("couldNotAccessFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...
        /// </summary>
        internal static string ellipsis {
            get {
                return ResourceManager.GetString("ellipsis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while trying to export table to Excel.
        ///
        ///Export was cancelled..
        /// </summary>
        internal static string errorDuringExport {
            get {
                return ResourceManager.GetString("errorDuringExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error parsing enum: {0}.
        /// </summary>
        internal static string errorParsingEnum {
            get {
                // Has one placeholder, {0}, filled with the text that failed to parse.
                return ResourceManager.GetString("errorParsingEnum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string ExportFormatChooserFormTitle {
            get {
                return ResourceManager.GetString("ExportFormatChooserFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to False.
        /// </summary>
        internal static string FilterFalse {
            get {
                // Paired with FilterTrue below; the two give the display text for a boolean
                // filter's values.
                return ResourceManager.GetString("FilterFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True.
        /// </summary>
        internal static string FilterTrue {
            get {
                return ResourceManager.GetString("FilterTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flex Tables{0}.
        /// </summary>
        internal static string FlexTableExportSerializePath {
            get {
                // The placeholder {0} follows "Flex Tables" directly, so whatever the caller
                // passes is appended with no separator.
                return ResourceManager.GetString("FlexTableExportSerializePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        internal static string flexTableExportTitle {
            get {
                return ResourceManager.GetString("flexTableExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gathering Publishing Settings....
        /// </summary>
        internal static string hddif_info_gatheringSettingsToPublish {
            get {
                return ResourceManager.GetString("hddif_info_gatheringSettingsToPublish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        internal static string hfwfc_FlexTableManagerUserControlFormTitleFlexTableElementLabel {
            get {
                return ResourceManager.GetString("hfwfc_FlexTableManagerUserControlFormTitleFlexTableElementLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to itwinimodel##.
        /// </summary>
        internal static string imodelfiltertext {
            get {
                // The IsFiltered field asks TextManager.Current for the key
                // IModelPublishingIsFilteredLabel, not this one.
                return ResourceManager.GetString("imodelfiltertext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Type.
        /// </summary>
        internal static string IModelPublishingElementTypeLabel {
            get {
                return ResourceManager.GetString("IModelPublishingElementTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Source.
        /// </summary>
        internal static string IModelPublishingFlexTableManagerElementLabel {
            get {
                // The key IModelPublishingFlexTableManagerElementLabel is also the one the
                // table-source and selected-table columns request from TextManager.Current.
                return ResourceManager.GetString("IModelPublishingFlexTableManagerElementLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify Table Attributes.
        /// </summary>
        internal static string IModelPublishingFormModel {
            get {
                return ResourceManager.GetString("IModelPublishingFormModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string IModelPublishingFormModelFlexTable {
            get {
                return ResourceManager.GetString("IModelPublishingFormModelFlexTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtered.
        /// </summary>
        internal static string IModelPublishingIsFilteredLabel {
            get {
                // The IsFiltered field asks TextManager.Current for the key
                // IModelPublishingIsFilteredLabel.
                return ResourceManager.GetString("IModelPublishingIsFilteredLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Type.
        /// </summary>
        internal static string IModelPublishingSelectedTableFilterLabel {
            get {
                // The selected-table-filter column asks TextManager.Current for this key.
                return ResourceManager.GetString("IModelPublishingSelectedTableFilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        internal static string IModelPublishingSelectedTablePathLabel {
            get {
                // Both path columns ask TextManager.Current for this key.
                return ResourceManager.GetString("IModelPublishingSelectedTablePathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined.
        /// </summary>
        internal static string IModelPublishingTablesPreDefined {
            get {
                return ResourceManager.GetString("IModelPublishingTablesPreDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        internal static string IModelPublishingTablesProject {
            get {
                return ResourceManager.GetString("IModelPublishingTablesProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared.
        /// </summary>
        internal static string IModelPublishingTablesShared {
            get {
                return ResourceManager.GetString("IModelPublishingTablesShared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The table selected is not valid for this element type.
        ///
        ///Please select an appropriate table and retry..
        /// </summary>
        internal static string incorrectTableForthisElementType {
            get {
                return ResourceManager.GetString("incorrectTableForthisElementType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path must exist and be valid..
        /// </summary>
        internal static string invalidPath {
            get {
                return ResourceManager.GetString("invalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filename:.
        /// </summary>
        internal static string labelFilename {
            get {
                return ResourceManager.GetString("labelFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder:.
        /// </summary>
        internal static string labelFolder {
            get {
                return ResourceManager.GetString("labelFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format:.
        /// </summary>
        internal static string labelFormat {
            get {
                return ResourceManager.GetString("labelFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish in 3D.
        /// </summary>
        internal static string m_checkBoxPublishElementsIn3D {
            get {
                return ResourceManager.GetString("m_checkBoxPublishElementsIn3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish Hydraulic Model.
        /// </summary>
        internal static string MapIModelPublishingFormModel {
            get {
                return ResourceManager.GetString("MapIModelPublishingFormModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The module failed because Microsoft Excel 2007 or higher was not detected..
        /// </summary>
        internal static string missingExcel2007OrLater {
            get {
                return ResourceManager.GetString("missingExcel2007OrLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Mobile Publishing Settings.
        /// </summary>
        internal static string mmpimodelText {
            get {
                return ResourceManager.GetString("mmpimodelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string none {
            get {
                return ResourceManager.GetString("none", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} successfully published to: 
        ///{1}.
        /// </summary>
        internal static string PublishedToPortalFrom {
            get {
                // Takes two arguments in order: {0} is the name of what was published and {1} is
                // where it was published to, on the next line.
                return ResourceManager.GetString("PublishedToPortalFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to publishing....
        /// </summary>
        internal static string publishingEyeCandy {
            get {
                return ResourceManager.GetString("publishingEyeCandy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while attempting to publish from {1} to Personal Portal.
        ///
        ///Item {0} could not be added..
        /// </summary>
        internal static string PublishToPortalFailedMessage {
            get {
                // {1} appears before {0} in the text, so with String.Format(text, "A", "B") the
                // message names B as the source and A as the item that could not be added.
                return ResourceManager.GetString("PublishToPortalFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Given a shared digitial signature key or certificate has been utilized.
        ///
        ///A reference can not be created from a read only file..
        /// </summary>
        internal static string ReferenceNotCreated {
            get {
                return ResourceManager.GetString("ReferenceNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset settings to default?.
        /// </summary>
        internal static string resetSettings {
            get {
                // Has the same text as resetSettingsExportToExcel but its own key, so changing one
                // leaves the other unchanged.
                return ResourceManager.GetString("resetSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset settings to default?.
        /// </summary>
        internal static string resetSettingsExportToExcel {
            get {
                return ResourceManager.GetString("resetSettingsExportToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset?.
        /// </summary>
        internal static string resetSettingsPrompt {
            get {
                // Has the same text as resetSettingsPromptExportToExcel but is looked up under its
                // own key.
                return ResourceManager.GetString("resetSettingsPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset?.
        /// </summary>
        internal static string resetSettingsPromptExportToExcel {
            get {
                return ResourceManager.GetString("resetSettingsPromptExportToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searchable.
        /// </summary>
        internal static string SearchableLabel {
            get {
                // The Searchable column defined in InitializeFields names this key as its label.
                return ResourceManager.GetString("SearchableLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        internal static string selectAll {
            get {
                return ResourceManager.GetString("selectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all attributes.
        /// </summary>
        internal static string SelectAllAttributes {
            get {
                return ResourceManager.GetString("SelectAllAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify elements to export:.
        /// </summary>
        internal static string specifyElementsToExport {
            get {
                return ResourceManager.GetString("specifyElementsToExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select attributes to include for search.
        /// </summary>
        internal static string specifyPropertiesToExport {
            get {
                // Goes with SelectAllAttributes and UnselectAllAttributes, which are the texts for
                // ticking or clearing every searchable attribute at once.
                return ResourceManager.GetString("specifyPropertiesToExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unselect all attributes.
        /// </summary>
        internal static string UnselectAllAttributes {
            get {
                return ResourceManager.GetString("UnselectAllAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue anyway?.
        /// </summary>
        internal static string wantToContinue {
            get {
                // A short yes/no question, often shown after a warning such as
                // appendEnsurePermissions.
                return ResourceManager.GetString("wantToContinue", resourceCulture);
            }
        }
    }
}
