/*
 * Edits one element's StormEventGroupID through a single choice field whose list comes from the
 * domain data set. InitializeFieldDefinitions wraps StormEventGroupID in a disconnected attribute
 * definition and registers a ChoiceFieldDefinition. That definition is set to pick-only and uses
 * HandleStormEventGroupList as its choices delegate. The data set passed to the constructor is
 * read only in that delegate. FullRefresh raises an ItemsModified change that names no items.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    public class ScenarioWizardAutoFillEditorModel : SingleElementEditorModelBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioWizardAutoFillEditorModel"/> class.
        /// </summary>
        /// <param name="aoElement">The edited element.</param>
        /// <param name="domainDataSet">The domain data set.</param>
        public ScenarioWizardAutoFillEditorModel(object aoElement, IDomainDataSet domainDataSet) : base("ScenarioWizardAutoFillEditorModel", aoElement)
        {
            DomainDataSet = domainDataSet;
        }

        /// <summary>
        /// Performs a full refresh of the editor models.
        /// </summary>
        public void FullRefresh()
        {
            // No specific items are listed, so the change type alone carries the refresh.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Initializes information about the attributes this editor model supports.
        /// </summary>
        protected override void InitializeFieldDefinitions() 
        {
            //Required to initialize lists for storm event group...
            var stormEventGroupIDAttDef = new DisconnectedAttributeDefinition("StormEventGroupID", typeof(int), string.Empty, 
                Unit.None, ChoiceValidaterFactory.Current.None(), "StormEventGroupIDLabel", string.Empty, string.Empty, 0);
            // Uses the same property name as ElementProperties, so the two must change together if
            // it is renamed.
            var stormEventGroupID = new ObjectAttributeModel(stormEventGroupIDAttDef, Element, "StormEventGroupID");
            // The definition just added is reached through FieldDefinitions.Count - 1; choices
            // display each item's Key and use its Value as the stored value.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this,
                stormEventGroupID, stormEventGroupID.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleStormEventGroupList;
        }

        /// <summary>
        /// Gets the element properties.
        /// </summary>
        /// <value>The element properties.</value>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "StormEventGroupID" };
            }
        }

        private IDomainDataSet DomainDataSet { get; set; }

        private IList HandleStormEventGroupList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // Queries storm event groups and filters their StormEventGroupType field with EqualTo
            // conditions on 5, 6 and 7.
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField typeField = supportElementManager.SupportElementField("StormEventGroupType");
            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(typeField, ComparisonOperator.EqualTo, 5);
            filterContexts.Add(typeField, ComparisonOperator.EqualTo, 6);
            filterContexts.Add(typeField, ComparisonOperator.EqualTo, 7);
            // SelectElementIDs must return an HmIDCollection, or the cast below throws. The
            // collection is disposed when the block ends, so AvailableChoices builds its list
            // before that.
            using (IHmIDDelayedCollection indices = supportElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                // LabelOnly makes each choice identified by its label alone.
                ModelingElementManagerWrapper modelingElementManagerWrapper = new ModelingElementManagerWrapper((HmIDCollection)indices, supportElementManager, true, null, ElementIdentifierFormat.LabelOnly);
                return modelingElementManagerWrapper.AvailableChoices(aifd, aintIdOrPosition);
            }
        }
    }
}
