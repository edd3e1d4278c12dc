using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Extends the ObjectListManagerBase to represent three default Hydro35Element and a connection to the database for entry.
    /// </summary>
    public class Hydro35ElementManager : ObjectListManagerBase
    {
        #region Vars

        private FieldCollection m_fields;
        private IDictionary m_fieldMap;
        private int m_intStormEventGroupID;

        #endregion // Vars

        /// <summary>
        /// Initializes a new instance of the Hydro35ElementManager class.
        /// </summary>
        public Hydro35ElementManager(int stormEventGroupID, IDomainDataSet domainDataSet)
        {
            m_intStormEventGroupID = stormEventGroupID;
            InitializeFields();
            ISupportElementManager seManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // Three fixed rows, in order: the 5, 15 and 60 minute depths, each pairing the
            // two-year with the hundred-year field.
            Add(new object[] { seManager.SupportElementField("Hydro35Type_TwoYearFiveMinuteDepth"), seManager.SupportElementField("Hydro35Type_OneHundredYearFiveMinuteDepth") });
            Add(new object[] { seManager.SupportElementField("Hydro35Type_TwoYearFifteenMinuteDepth"), seManager.SupportElementField("Hydro35Type_OneHundredYearFifteenMinuteDepth") });
            Add(new object[] { seManager.SupportElementField("Hydro35Type_TwoYearSixtyMinuteDepth"), seManager.SupportElementField("Hydro35Type_OneHundredYearSixtyMinuteDepth") });
        }

        /// <summary>
        /// Gets or sets the SupportedFields
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// NOT SUPPORTED: Adds an element to the list.
        /// </summary>
        public override int Add()
        {
            // Rows can only be added with a pair of fields, as the constructor does.
            throw new System.NotSupportedException("Add() not directly supported.");
        }

        /// <summary>
        /// This operatation is not the same as the Add() method called underneith called with type argumented array.
        /// </summary>
        public override object Add(object[] aarrayArgs)
        {
            // The list is capped at three rows; once full, further adds return the last row and
            // change nothing.
            if (Count == 3)
            {
                return ListManager[Count - 1];
            }
            return base.Add(aarrayArgs);
        }

        /// <summary>
        /// NOT SUPPORTED: Deletes an element from the list in the specified position.
        /// </summary>
        public override void Delete(int aiIndex)
        {
            throw new System.NotSupportedException("Delete not supported.");
        }

        /// <summary>
        /// NOT SUPPORTED: Inserts an element in the list in the specified position.
        /// </summary>
        public override object Insert(int position, object[] aarrayArgs)
        {
            throw new System.NotSupportedException("Insert not supported.");
        }

        /// <summary>
        /// Gets the element type of the items in the list manager.
        /// </summary>
        public override System.Type ElementType
        {
            get { return typeof(Hydro35Element); }
        }

        /// <summary>
        /// Creates new Hydro35Element's
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            // The arguments must be two IEditField values, two-year first and then hundred-year,
            // or the cast throws.
            return new Hydro35Element(StormEventGroupID, (IEditField)aarrayArgs[0], (IEditField)aarrayArgs[1]);
        }

        /// <summary>
        /// NOT SUPPORTED
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        /// <summary>
        /// This function creates the fields for the TwoYr and 100Yr fields.
        /// </summary>
        private void InitializeFields()
        {
            IAttributeDefinition ada = null;
            // Fields are built before the rows are added in the constructor; both use inches,
            // default to 0 and are bound to the Hydro35Element properties of the same name.
            ada = new DisconnectedAttributeDefinition("TwoYrVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inches), Unit.Inches,
                Framework.Support.ChoiceValidaterFactory.Current.None(), "TwoYrVolumeLabel", string.Empty, string.Empty, 0.0);
            Fields.Add(new ObjectListAttributeModel(ada, this, "TwoYrVolume"));
            // Each field is also indexed by its property name.
            FieldMap["TwoYrVolume"] = Fields[Fields.Count - 1];

            ada = new DisconnectedAttributeDefinition("HundredYrVolume", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inches), Unit.Inches,
                Framework.Support.ChoiceValidaterFactory.Current.None(), "HundredYrVolumeLabel", string.Empty, string.Empty, 0.0);
            Fields.Add(new ObjectListAttributeModel(ada, this, "HundredYrVolume"));
            FieldMap["HundredYrVolume"] = Fields[Fields.Count - 1];
        }

        /// <summary>
        /// Gets the field collection for the list manager
        /// </summary>
        private FieldCollection Fields
        {
            get
            {
                if (m_fields == null)
                {
                    m_fields = new FieldCollection(2);
                }
                return m_fields;
            }
        }

        /// <summary>
        /// Gets a map of fields to unique ids.
        /// </summary>
        private IDictionary FieldMap
        {
            get
            {
                if (m_fieldMap == null)
                {
                    m_fieldMap = new Hashtable(2);
                }
                return m_fieldMap;
            }
        }

        /// <summary>
        /// Gets the storm event group id.
        /// </summary>
        private int StormEventGroupID
        {
            get { return m_intStormEventGroupID; }
        }
        
    }

}
