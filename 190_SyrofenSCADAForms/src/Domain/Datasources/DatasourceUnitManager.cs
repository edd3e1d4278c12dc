using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
    /// <summary>
    /// DataSourceUnit manager <br />
    /// It manages the units for ScadaUnit and OpcUnit.
    /// </summary>
    public class DatasourceUnitManager : ObjectListManagerBase
    {
        /// <summary>
        /// Create a new <see cref="DatasourceUnitManager" />.
        /// </summary>
        /// <param name="dataSourceID">id for datasource</param>
        /// <param name="unitFields">unit fields</param>
        /// <param name="npm">for GetNumericFormatterIndex</param>
        /// <param name="unitLabelKey">for ChoiceDescription</param>
        public DatasourceUnitManager(int dataSourceID, FieldCollection unitFields, NumericPresentationManager npm, string unitLabelKey)
        {
            // The properties are set before InitializeManager runs, because the default-unit
            // lookup it triggers reads NumericPresentationManager and SupportedFields reads
            // UnitLabelKey.
            UnitLabelKey = unitLabelKey;
            DataSourceID = dataSourceID;
            UnitFields = unitFields;
            NumericPresentationManager = npm;
            // One element is added per unit field, in the order of unitFields, so Commit can later
            // match elements back to fields by name.
            InitializeManager(dataSourceID, unitFields);
        }

        private FieldCollection Fields
        {
            get;
            set;
        }

        #region Custom Code

        /// <summary>
        /// Determine the field definitions which correspond to the supported
        /// attributes of this manager.  This information is used to automatically
        /// validate the manager.
        /// </summary>
        /// <returns>FieldCollection</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Models are added to collection and attached to a grid for display at which point they should be disposed.")]
        public override FieldCollection SupportedFields()
        {
            // The field collection is built once and cached; later calls return the same instance.
            if (Fields == null)
            {
                // Define the collection of supported attributes for this manager
                Fields = new FieldCollection();
                // Each attribute must be created with a definition identifying its 
                // properties.  Property information is used by grids and editors for
                // formatting of labels and values.
                IAttributeDefinition rAttributeDefinition
                    = new DisconnectedAttributeDefinition(
                        "Label",
                        typeof(string)); // Attribute definition 

                // The definition must then be encapsulated in an attribute model by 
                // specifying the manager which will manage the object list and
                // the object list's type.  When constructing the attribute model
                // we can also specify the corresponding element property name
                // in cases where we do not want to rely upon implicitly matching names.
                IField field 
                    = new ObjectListAttributeModel(
                        rAttributeDefinition,
                        this,
                        "Label");
                // Add to our collection of supported attributes.
                Fields.Add(field);

                // Let's now repeat to support other attribute definitions
                rAttributeDefinition = new DisconnectedAttributeDefinition(
                    "Unit",
                    typeof(int),
                    string.Empty,
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    UnitLabelKey,
                    string.Empty,
                    string.Empty,
                    0);
                // The element property name is passed explicitly so the grid binds to
                // DatasourceUnit.Unit rather than relying on name matching.
                field = new ObjectListAttributeModel(
                        rAttributeDefinition,
                        this,
                        "Unit");
                Fields.Add(field);
            }
            return Fields;
        }

         /// <summary>
        /// Datasource unit manager need to update the fields in ScadaUnits datatable. The Fields in ScadaUnit should be the same
        /// to DatasourceUnits.
        /// </summary>
        public override int Commit()
        {
            // Sync unit fields with CommitUnitsToElements(int dataSourceID, FieldCollection unitFields).
            IDictionary<string, IField> unitDic = new Dictionary<string, IField>(UnitFields.Count);
            // Dictionary.Add throws on a duplicate name, so unitFields must hold unique names.
            for (int i = 0; i < UnitFields.Count; i++)
            {
                unitDic.Add(UnitFields[i].Name, UnitFields[i]);
            }

            // The only unit we want to update is the one coorsponds with this dataSourceId.
            for (int i = 0; i < this.Count; i++)
            {
                // Elements are matched to fields by name; an element whose name is not among
                // UnitFields makes the indexer throw KeyNotFoundException.
                DatasourceUnit datasourceUnit = Elements()[i] as DatasourceUnit;
                IEditField datasourceUnitField = unitDic[datasourceUnit.Name] as IEditField;
                // Only the row for this DataSourceID is written; other data sources keep their
                // units.
                datasourceUnitField.SetValue(DataSourceID, datasourceUnit.Unit);
            }
            // The unit fields are written before the base commit runs.
            return base.Commit();
        }

        private FieldCollection UnitFields
        {
            get;
            set;
        }

        private string UnitLabelKey
        {
            get;
            set;
        }

        private int DataSourceID
        {
            get;
            set;
        }

        private NumericPresentationManager NumericPresentationManager
        {
            get;
            set;
        }

        #endregion

        #region IObjectListManager Members

        /// <summary>
        /// Returns the <see cref="DatasourceUnit"/>
        /// </summary>
        public override Type ElementType
        {
            get { return typeof(DatasourceUnit); }
        }

        #endregion

        #region Protected methods

        /// <see cref="ObjectListManagerBase.NewElement(object[])" />
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object is returned.")]
        protected override object NewElement(object[] aarrayArgs)
        {
            // Null, empty and any argument count other than three all produce a blank unit.
            if (aarrayArgs == null)
            {
                return new DatasourceUnit();
            }
            else if (aarrayArgs.Length == 0)
            {
                return new DatasourceUnit();
            }
            else if (aarrayArgs != null && aarrayArgs.Length == 3)
            {
                // The expected order is name, label, unit index, matching what InitializeManager
                // passes to Add.
                return new DatasourceUnit(
                    (string)aarrayArgs[0],
                    (string)aarrayArgs[1],
                    (int)aarrayArgs[2]);
            }
            return new DatasourceUnit();
        }

        /// <summary>
        /// This method is called when a new element is added.  It allows the manager
        /// to provide defaults for new elements.
        /// </summary>
        /// <param name="position">position of new element</param>
        protected override void SetDefaultValues(int position)
        {
        }

        #endregion

        /// <summary>
        /// Initialize the manager with values from the datasource.
        /// If unit fields has no value, we will find the default values based on its name.
        /// From the old datasource dialogbox, you can see that it uses default value.
        /// For example, the velocity has as default value ft/s.
        /// </summary>
        private void InitializeManager(int dataSourceID, FieldCollection unitFields)
        {

            for (int i = 0; i < unitFields.Count; i++)
            {
                // A stored value equal to Unit.None means no unit was chosen yet, so a default
                // taken from the presentation settings is used instead and is saved on the next
                // commit.
                int unitValue = (int)unitFields[i].GetValue(dataSourceID);
                if (unitValue == (int)Unit.None.UnitIndex) // If no value exists, use default to load and save.
                {
                    unitValue = GetDefaultUnitForAttribute(unitFields[i].Name);
                }
                Add(new object[] { unitFields[i].Name, unitFields[i].Label, unitValue });
            }
        }

        /// <summary>
        /// The default unit.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private int GetDefaultUnitForAttribute(string name)
        {
            // Stays Unit.None for an unknown name or when the presentation manager has no
            // formatter of that name.
            int returnValue = (int)Unit.None.UnitIndex;
            string formatterName = string.Empty;

            // Those categories rely on the scada category in Units.xml.
            // Each attribute uses different formatter.
            switch (name)
            {
                // Names are matched exactly and case-sensitively; a field renamed elsewhere falls
                // through to the default branch and gets no unit.
                case "ScadaUnit_Concentration":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
                case "ScadaUnit_Demand":
                case "ScadaUnit_Flow":
                case "ScadaUnit_FlowSetting":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                // Head-like quantities (grade, level) share the storage-area head formatter.
                case "ScadaUnit_HydraulicGrade":
                case "ScadaUnit_HydraulicGradeSetting":
                case "ScadaUnit_Level":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;
                case "ScadaUnit_Pressure":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "ScadaUnit_RelativeClosure":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent);
                    break;
                case "ScadaUnit_Velocity":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "ScadaUnit_Power":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter);
                    break;
                case "OPCUnit_Flow":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow);
                    break;
                case "OPCUnit_Head":
                case "OPCUnit_HydraulicGrade":
                case "OPCUnit_Level":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation);
                    break;
                case "OPCUnit_Pressure":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure);
                    break;
                case "OPCUnit_Velocity":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity);
                    break;
                case "OPCUnit_Age":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Long);
                    break;
                case "OPCUnit_Concentration":
                    formatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration);
                    break;
                default:
                    // should never go here
                    break;
            }
            // Find the default display unit for the formatter.
            if (!string.IsNullOrEmpty(formatterName))
            {
                NumericFormatter formatter = NumericPresentationManager[formatterName];
                if (formatter != null)
                {
                    // The unit index is taken from the formatter's current display unit, so the
                    // default follows the user's presentation settings rather than a fixed unit.
                    returnValue = (int)UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);
                }
            }
            // If not found, return none.
            return returnValue;
        }
    }
}
