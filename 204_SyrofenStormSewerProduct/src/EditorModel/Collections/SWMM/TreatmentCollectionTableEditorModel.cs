/*
 * Defines the editable table of treatments, each row pairing a pollutant with a treatment entry.
 * The pollutant column is a choice list filled from the current project's pollutant support
 * elements and labelled with the project's element identifier format. That column carries an edit
 * button which opens the pollutant editor. New rows and edits are always allowed.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Actions;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
    public class TreatmentCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region constructors        
        public TreatmentCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion constructors


        #region Overrides
        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true; ;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IDomainApplicationModel dam = CollectionArguments.ApplicationModel as IDomainApplicationModel;
            IDomainProject project = dam.ProjectManager.CurrentProject as IDomainProject;
            // The choices come from the pollutant element manager in the current project's domain
            // data set.
            IModelingElementManager ids = project.DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
            IEditField ief = (IEditField)CollectionFieldListManager.Field("TreatmentCollection_PollutantID");
            // The button text comes from the localized text manager. The command is attached to
            // the definition just added, which is the last entry in FieldDefinitions.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ief.Name,this, ief, ids, project.Options.ElementIdentifierFormat)); 
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["buttonEdit"],
                new SimpleCommand(new CommandDelegate(this.HandleEditPollutant))));

            ief = (IEditField)CollectionFieldListManager.Field("TreatmentCollection_Treatment");                        
            // Treatment is a plain domain field holding its default value, with no unit formatter.
            FieldDefinitions.Add(new DomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue)); 
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TreatmentCollection_PollutantID"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TreatmentCollection_Treatment"), 25));            
        }
        #endregion Overrides

        /// <summary>
        /// Runs the open-pollutant-editor action obtained from the application model's product
        /// action factory.
        /// </summary>
        private void HandleEditPollutant()
        {
            CollectionArguments.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenPollutantEditorAction().Execute();            
        }
    }
}
