/*
 * Presents a scenario comparison user options object to the editor framework as a single element
 * with one editable integer field, DifferenceColor. Commit first commits the options object itself
 * and then runs the base commit, returning the base result.
 */
namespace Syrofen.ScenarioComparison.EditorModel
{
    #region Using Directives
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;
    using Syrofen.ScenarioComparison.Application;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Framework.Support;
    #endregion


    public class ScenarioComparisonUserOptionsEditorModel : SingleElementEditorModelBase
    {
        #region Construction

        public ScenarioComparisonUserOptionsEditorModel(ScenarioComparisonUserOptions userOptions)
            : base("ScenarioComparisonUserOptions", userOptions)
        {

        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// The cast assumes Element is the ScenarioComparisonUserOptions given to the constructor;
        /// the options commit runs before the base commit.
        /// </summary>
        public override int Commit()
        {
            ((ScenarioComparisonUserOptions)Element).Commit();

            return base.Commit();
        }

        protected override void InitializeFieldDefinitions()
        {
            // The field is bound to the property named DifferenceColor on Element, typed as int
            // and labelled through the hsc.info.differenceColor text key.
            IField field = new ObjectAttributeModel(new DisconnectedAttributeDefinition("DifferenceColor", typeof(int), null, Unit.None,
                       null, "hsc.info.differenceColor", null, null, 0), Element, "DifferenceColor");
            FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);
        }

        #endregion

        #region Properties

        protected override string[] ElementProperties
        {
            get
            {
                // Keep this name in step with the field defined in InitializeFieldDefinitions.
                return new string[] { "DifferenceColor" };
            }
        }

        #endregion

    }
}
