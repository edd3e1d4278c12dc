/*
 * A choice field definition for the PondMaker scenario setup table whose value applies only for
 * certain target sources. Reading a row first reads that row's TargetSource value. If that value
 * is one of the sources given at construction, the normal field value is returned; otherwise NA_ID
 * is returned.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using PondMakerScenarioSetupCollectionTableEditorModel = Syrofen.StormSewer.EditorModel.Collections.PondMaker.PondMakerScenarioSetupCollectionTableEditorModel;
using System.Collections.Generic;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public class PondMakerTargetSourceDependantFieldDefinition : ChoiceDomainFieldDefinition
    {
        /// <summary>
        /// Returned by GetValue in place of the field value for rows whose target source is not
        /// listed.
        /// </summary>
        public const int NA_ID = -1;

        private List<PondMakerTargetSourceEnum> m_TargetSourcesWhenFieldIsValid;

        public PondMakerTargetSourceDependantFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, PondMakerTargetSourceEnum targetSourceWhenFieldIsValid)
            : this(aeditormodel, anattribute, aname, adefaultValue, new PondMakerTargetSourceEnum[]{ targetSourceWhenFieldIsValid })
        {
        }

        public PondMakerTargetSourceDependantFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, PondMakerTargetSourceEnum[] targetSourcesWhenFieldIsValid)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {
            // The list is a copy, so later changes to the caller's array have no effect.
            m_TargetSourcesWhenFieldIsValid = new List<PondMakerTargetSourceEnum>(targetSourcesWhenFieldIsValid);
        }

        public override object GetValue(int aposition)
        {
            // The TargetSource column is looked up by name through the table editor model type,
            // and its value at the same position decides whether this field applies.
            IPositioningFieldDefinition pondMakerTargetSourceFieldDefinition = (IPositioningFieldDefinition)
                        PondMakerScenarioSetupCollectionTableEditorModel.BindingFieldDefinitionNamed(
                            PondMakerScenarioSetupCollectionTableEditorModel.TargetSource);
            // Example: if two sources were given at construction, a row whose target source is one
            // of them returns the base value, while a row with any other source returns -1.
            if (m_TargetSourcesWhenFieldIsValid.Contains(
                (PondMakerTargetSourceEnum)pondMakerTargetSourceFieldDefinition.GetValueAt(aposition)))
            {
                return base.GetValue(aposition);
            }

            return NA_ID;
        }

        private PondMakerScenarioSetupCollectionTableEditorModel PondMakerScenarioSetupCollectionTableEditorModel
        {
            get
            {
                return ((PondMakerScenarioSetupCollectionTableEditorModel)EditorModel);
            }
        }
    }
}
