/*
 * Builds the fixed list of hydrology column filter choices, each pairing a localized label with a
 * HydrologyColumnFilterType. The manager's constructor fills that list at once through Load. The
 * manager also describes the element's two properties as fields for the object list base class.
 * The field collection and the name-to-field map are created together and lazily, on the first
 * call to SupportedFields, Field or the FieldMap getter, so the two always hold the same fields.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.Alternatives
{
    /// <summary>
    /// One filter choice: Filter holds the display text and FilterType the kind of hydrology column
    /// it selects. Both stay unset until the manager or a caller assigns them.
    /// </summary>
    public class HydrologyColumnFilterElement
    {
        private string m_stringFilterLabel;
        private HydrologyColumnFilterType m_filterType;

        public HydrologyColumnFilterElement()
        {
        }

        public string Filter
        {
            get { return m_stringFilterLabel; }
            set { m_stringFilterLabel = value; }
        }

        public HydrologyColumnFilterType FilterType
        {
            get { return m_filterType; }
            set { m_filterType = value; }
        }
    }

    public class HydrologyColumnFilterElementManager : ObjectListManagerBase
    {
        /// <summary>
        /// Ordered fields handed out by SupportedFields; null until InitializeFields runs.
        /// </summary>
        private FieldCollection m_fields;
        /// <summary>
        /// The same fields keyed by Name for Field lookups, built in the same pass as m_fields.
        /// </summary>
        private IDictionary<string, IField> m_fieldMap;

        public HydrologyColumnFilterElementManager(bool isMelrevik)
        {
            // The list is filled during construction, so a new manager already holds every filter
            // choice, in the order Load adds them.
            Load(isMelrevik);
        }

        /// <summary>
        /// Returns null rather than throwing when name is not one of the two registered names,
        /// "Filter" or "FilterType". Going through FieldMap builds the fields first if needed.
        /// </summary>
        public IField Field(string name)
        {
            if (FieldMap.ContainsKey(name))
            {
                return FieldMap[name];
            }

            return null;
        }

        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                InitializeFields();
            }

            return m_fields;
        }

        public override Type ElementType
        {
            get { return typeof(HydrologyColumnFilterElement); }
        }

        /// <summary>
        /// Expects the arguments in the order of the pairs Load passes to Add: the label string
        /// first, then the filter type. Any other order or type fails at the casts with an
        /// InvalidCastException, and fewer than two arguments fail on the index.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            HydrologyColumnFilterElement filterElement = new HydrologyColumnFilterElement();
            filterElement.Filter = (string)aarrayArgs[0];
            filterElement.FilterType = (HydrologyColumnFilterType)aarrayArgs[1];

            return filterElement;
        }

        protected override void SetDefaultValues(int aiPosition)
        {
            // Not used yet but required by the abstract method.
        }

        #region Support

        /// <summary>
        /// Rebuilds both collections from new instances, so a second call replaces the fields
        /// rather than adding them twice.
        /// </summary>
        private void InitializeFields()
        {
            m_fields = new FieldCollection();
            // m_fieldMap must be assigned before FieldMap is used below. Otherwise the getter
            // would see null, call InitializeFields again and recurse without end.
            m_fieldMap = new Dictionary<string, IField>();

            IAttributeDefinition definition = null;
            IField field = null;

            definition = new DisconnectedAttributeDefinition(
                                    "Filter",
                                    typeof(string),
                                    string.Empty,
                                    Unit.None,
                                    ChoiceValidaterFactory.Current.None(),
                                    "FilterLabel",
                                    string.Empty,
                                    string.Empty,
                                    string.Empty);

            // The third argument names the element property this field reads, matching
            // HydrologyColumnFilterElement.Filter.
            field = new ObjectListAttributeModel(definition, this, "Filter");

            m_fields.Add(field);
            // Dictionary.Add throws on a repeated key, so each field name registered here must be
            // unique.
            FieldMap.Add(field.Name, field);

            // Built like the Filter definition except for the value type and the last argument,
            // which is HydrologyColumnFilterType.All instead of an empty string.
            definition = new DisconnectedAttributeDefinition(
                                    "FilterType",
                                    typeof(HydrologyColumnFilterType),
                                    string.Empty,
                                    Unit.None,
                                    ChoiceValidaterFactory.Current.None(),
                                    "FilterTypeLabel",
                                    string.Empty,
                                    string.Empty,
                                    HydrologyColumnFilterType.All);

            field = new ObjectListAttributeModel(definition, this, "FilterType");

            m_fields.Add(field);
            FieldMap.Add(field.Name, field);
        }


        /// <summary>
        /// Lazily built map: the first access calls InitializeFields, which also fills m_fields.
        /// </summary>
        private IDictionary<string, IField> FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    InitializeFields();
                }

                return m_fieldMap;
            }
        }

        /// <summary>
        /// Each label is looked up in TextManager.Current by key whenever a manager is built. The
        /// Add order sets the order of the choices, with All first and TimeArea last.
        /// </summary>
        private void Load(bool isMelrevik)
        {
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_All"], HydrologyColumnFilterType.All);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_fLoss"],
                HydrologyColumnFilterType.fLoss);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_GreenAmpt"],
                HydrologyColumnFilterType.GreenAmpt);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_Groundwater"],
                HydrologyColumnFilterType.Groundwater);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_Horton"],
                HydrologyColumnFilterType.Horton);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_GenericUH"],
                HydrologyColumnFilterType.GenericUH);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_ModifiedRational"],
                HydrologyColumnFilterType.ModifiedRational);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_Rational"],
                HydrologyColumnFilterType.ModifiedRational);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_RationalUK"],
                HydrologyColumnFilterType.RationalUK);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_RTKUH"],
                HydrologyColumnFilterType.RTKUH);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_SCSCN"],
                HydrologyColumnFilterType.SCSCN);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_SCSUH"],
                HydrologyColumnFilterType.SCSUH);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_SWMMRunoff"],
                HydrologyColumnFilterType.SWMMRunoff);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_InitialLoss"],
                HydrologyColumnFilterType.InitialLossConstantFraction);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_ConstantLoss"],
                HydrologyColumnFilterType.InitialLossConstantLossRate);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_ILSAX"],
                HydrologyColumnFilterType.ILSAX);
            Add(Syrofen.Support.Support.TextManager.Current["HydrologyFilter_TimeArea"],
                HydrologyColumnFilterType.TimeArea);
        }

        #endregion Support
    }
}
