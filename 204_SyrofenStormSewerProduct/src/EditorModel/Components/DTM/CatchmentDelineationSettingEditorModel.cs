/*
 * Presents the catchment delineation settings of a DTM setting element as eight editable fields
 * and lets them be reset. InitializeFieldDefinitions pairs each private New...AttributeDefinition
 * factory with the wrapped Element in an ObjectAttributeModel and registers it under the field's
 * own name. Each factory describes one value: its .NET type, numeric formatter, unit, dimension
 * string and a closing literal. Read-only properties expose the file path and selection flag by
 * casting Element. ResetToDefaults delegates to the manager and then raises ItemsChanged so
 * listeners re-read the values.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    /// <summary>
    /// This is a editor model for CatchmentDelineation.  
    /// The actual values are stored in <see cref="DTMSettingElementManager"/>
    /// </summary>
    public class CatchmentDelineationSettingEditorModel : SingleElementEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="npm"><see cref="NumericPresentationManager"/> to display values</param>
        /// <param name="element">The catchment delineation element which hold all values</param>
        public CatchmentDelineationSettingEditorModel(NumericPresentationManager npm, object element)
            : base("CatchmentDelineationSettingEditorModel", npm, element)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reset setting to default.
        /// </summary>
        public void ResetToDefaults()
        {
            // The reset itself happens on the manager obtained by casting Element, so this model
            // holds no copy of the values to clear.
            DTMSettingElementManager.ResetToDefault();
            // ItemsModified is raised with an empty ArrayList, so no single item is named and
            // subscribers are only told that values changed.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }
        #endregion

        /// <summary>
        /// Each of the eight steps builds an ObjectAttributeModel from a factory definition, the
        /// wrapped Element and a name string, then registers it under field.Name. The order of the
        /// Add calls is the order of FieldDefinitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            // The same local is reassigned for every field; each FieldDefinition is created from
            // it before the next reassignment, so no definition is affected by later ones.
            field = new ObjectAttributeModel(NewSearchStepAttributeDefinition(),
                                                    Element,
                                                    "SearchStep");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewAngleStepAttributeDefinition(),
                                                    Element,
                                                    "AngleStep");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewDistanceDifferenceToStopAttributeDefinition(),
                                                    Element,
                                                    "DistanceDifferenceToStopSearch");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewCatchmentDelineationMinimumLowPointDepthAttributeDefinition(),
                                                  Element,
                                                  "CatchmentDelineationMinimumLowPointDepth");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewBendAngleToReduceStepAttributeDefinition(),
                                            Element,
                                            "BendAngleToReduceStep");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewMaxPerpendicularDistanceInSimplifyBoundaryAttributeDefinition(),
                                        Element,
                                        "MaxPerpendicularDistanceInSimplifyBoundary");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // This name string is "RunBoundarySimplify", which matches the name used inside
            // NewRunSimplifyBoundaryAttributeDefinition rather than the method's own wording.
            field = new ObjectAttributeModel(NewRunSimplifyBoundaryAttributeDefinition(),
                        Element,
                        "RunBoundarySimplify");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewGapToleranceAttributeDefinition(),
                  Element,
                  "GapTolerance");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        #region Public Properties

        /// <summary>
        /// Gets the name of the DTM file to be loaded
        /// </summary>
        public string DTMFilePath
        {
            // Casts Element to DTMSettingElement on every read, so the value always reflects the
            // element's current state; a different element type makes the cast throw.
            get { return ((DTMSettingElement)Element).DTMFilePath; }
        }

        /// <summary>
        /// Gets Wether this element need to be updated
        /// </summary>
        public bool IsSelected
        {
            // Like DTMFilePath, this reads straight through a cast of Element and keeps no cached
            // value.
            get { return ((DTMSettingElement)Element).IsSelected; }
        }

        /// <summary>
        /// Gets the DTMSettingElementManager for this editor model
        /// </summary>
        public DTMSettingElementManager DTMSettingElementManager
        {
            // The same Element is cast here to DTMSettingElementManager, which ResetToDefaults
            // depends on.
            get { return (DTMSettingElementManager)Element; }
        }

        #endregion

        /// <summary>
        /// Returns a new array on each call listing six element property names: DTMType, Label, ID,
        /// IsSelected, DTMFilePath and SourceUnit.
        /// </summary>
        protected override string[] ElementProperties
        {
            get { return new[] { "DTMType", "Label", "ID", "IsSelected", "DTMFilePath", "SourceUnit" }; }
        }

        /// <summary>
        /// Builds a double length definition named MinimumLowPointDepth in Unit.Feet with the
        /// Length formatter and the literal 0.0 as its last argument.
        /// </summary>
        private IAttributeDefinition NewDTMMinimumLowPointDepthAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("MinimumLowPointDepth",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "MinimumLowPointDepth",
                                                       "length", null, 0.0);
        }

        /// <summary>
        /// A double length definition in Unit.Feet with the Length formatter; the closing literal
        /// 1.5 is stated alongside that unit.
        /// </summary>
        private IAttributeDefinition NewSearchStepAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("SearchStep",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "SearchStep",
                                                       "length", null, 1.5);
        }
        /// <summary>
        /// An angle definition in Unit.AngleRadians with the Angle formatter, so the closing
        /// literal 0.15 is stated in radians and not degrees.
        /// </summary>
        private IAttributeDefinition NewAngleStepAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("AngleStep",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Angle),
                                                       Unit.AngleRadians,
                                                       null,
                                                       "AngleStep",
                                                       "angle", null, 0.15);
        }
        /// <summary>
        /// A length definition in Unit.Feet whose closing literal is 0.05.
        /// </summary>
        private IAttributeDefinition NewDistanceDifferenceToStopAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("DistanceDifferenceToStopSearch",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "DistanceDifferenceToStopSearch",
                                                       "length", null, 0.05);
        }

        /// <summary>
        /// A length definition in Unit.Feet whose closing literal is 0.05, the same as
        /// DistanceDifferenceToStopSearch and GapTolerance.
        /// </summary>
        private IAttributeDefinition NewCatchmentDelineationMinimumLowPointDepthAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("CatchmentDelineationMinimumLowPointDepth",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "CatchmentDelineationMinimumLowPointDepth",
                                                       "length", null, 0.05);
        }

        /// <summary>
        /// Like AngleStep, this uses Unit.AngleRadians, so the closing 0.2 is in radians.
        /// </summary>
        private IAttributeDefinition NewBendAngleToReduceStepAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("BendAngleToReduceStep",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Angle),
                                                       Unit.AngleRadians,
                                                       null,
                                                       "BendAngleToReduceStep",
                                                       "angle", null, 0.2);
        }

        /// <summary>
        /// A length definition in Unit.Feet whose closing literal is 0.1.
        /// </summary>
        private IAttributeDefinition NewMaxPerpendicularDistanceInSimplifyBoundaryAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("MaxPerpendicularDistanceInSimplifyBoundary",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "MaxPerpendicularDistanceInSimplifyBoundary",
                                                       "length", null, 0.1);
        }

        /// <summary>
        /// The only bool definition: it has no numeric formatter (string.Empty), uses Unit.None,
        /// has an empty dimension string and ends with the literal true.
        /// </summary>
        private IAttributeDefinition NewRunSimplifyBoundaryAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RunBoundarySimplify",
                                                       typeof(bool),
                                                       string.Empty,
                                                       Unit.None,
                                                       null,
                                                       "RunBoundarySimplify",
                                                       string.Empty, null, true);
        }
        /// <summary>
        /// A length definition in Unit.Feet whose closing literal is 0.05.
        /// </summary>
        private IAttributeDefinition NewGapToleranceAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("GapTolerance",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                                                       Unit.Feet,
                                                       null,
                                                       "GapTolerance",
                                                       "length", null, 0.05);
        }

    }
}
