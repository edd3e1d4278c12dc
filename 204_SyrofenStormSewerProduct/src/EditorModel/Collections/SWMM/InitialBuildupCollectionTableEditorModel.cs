/*
 * Edits the initial buildup of pollutants as a table, one row per pollutant with its buildup as
 * mass per area. The pollutant column is a choice list filled from the current project's pollutant
 * manager. It carries an extra edit command that opens the pollutant editor through the storm
 * sewer action factory. AllowNew lets the user add rows.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
  public class InitialBuildupCollectionTableEditorModel:StormSewerProductCollectionElementTableEditorModelBase
  {
    public InitialBuildupCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, 
      NumericPresentationManager anpm, CollectionEventArgs arguments  )
      : base(aicflm, stringName, anpm, arguments)
    { 
    }

    public override bool AllowNew
    {
      get
      {
        return true;
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      IEditField editfield = null;
      // Both as casts give null on a type mismatch, so the application model must be an
      // IDomainApplicationModel whose current project is an IDomainProject; otherwise a later line
      // throws NullReferenceException.
      IDomainApplicationModel modelinglibrary = CollectionArguments.ApplicationModel as IDomainApplicationModel;
      IDomainProject project = modelinglibrary.ProjectManager.CurrentProject as IDomainProject;
      ISupportElementManager pollutanttags = project.DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
      editfield = (IEditField)CollectionFieldListManager.Field("InitialBuildupCollection_PollutantID");
      // The choices come from the pollutant manager and are shown in the project's element
      // identifier format; the next statement reaches this definition as the last entry, so it
      // must stay directly after this Add.
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editfield.Name, this, editfield, pollutanttags, project.Options.ElementIdentifierFormat));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
        new CommandItem(TextManager.Current["EditPollutant"],
        new SimpleCommand(new CommandDelegate(EditPollutant))));
      editfield = (IEditField)CollectionFieldListManager.Field("InitialBuildupCollection_InitialBuildup");
      // Buildup takes the MassPerArea formatter.
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
          this,
          editfield,
          editfield.Name,
          editfield.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.MassPerArea)]));
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InitialBuildupCollection_PollutantID"), 20));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InitialBuildupCollection_InitialBuildup"), 20));
    }

    private void EditPollutant()
    {
      // Fetches the action factory on each call and runs its open-pollutant-editor action.
      CollectionArguments.ApplicationModel.GetActionFactory<StormSewer.Support.Actions.StormSewerActionFactory>().GetOpenPollutantEditorAction().Execute();
    }
  }
}
