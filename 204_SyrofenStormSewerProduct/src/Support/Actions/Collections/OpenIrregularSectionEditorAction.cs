/*
 * Builds the collection field definition that shows an irregular channel's station-elevation table
 * inside an element editor, and attaches an "edit" command that opens a modal irregular channel
 * editor. ExecuteImpl reads the application model and current project, then switches on the editor
 * model's element type to pick one of three definition classes. It adds the edit command and an
 * enabled predicate to the new definition. When the command runs, it picks an editor user-control
 * model through one of three private factory methods, wraps it in a form model, shows the dialog
 * and then commits the editor model.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Editors;
using Syrofen.StormSewer.Forms.Editors;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using IrregularChannelEditorUserControlModel = Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel;

#endregion Using Directives

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
  #region OpenIrregularSectionEditorAction

  /// <summary>
  /// Field-definition action whose base class supplies the query state, editor model and domain
  /// field that ExecuteImpl reads through DomainEditorModel and DomainField.
  /// </summary>
  public class OpenIrregularSectionEditorAction : CreateStandardCollectionFieldDefinitionAction
  {
    #region Constructors

    /// <summary>
    /// Passes all three arguments straight to the base class and adds no state of its own.
    /// </summary>
    public OpenIrregularSectionEditorAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
      : base(queryApplicationState, editorModel, domainField)
    {
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Defines the description and properties of a  Collection FieldDefinition; in essense we are changing how a generic field of 
    ///  a domainField would be displayed and interacted while in edit mode.
    /// </summary>
    ///<param name="queryApplicationState">IQueryApplicationState</param>
    /// <returns>CollectionFieldDefinition</returns>
    protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
    {
      // The application model and project are captured by both lambdas below, so they are the
      // instances current when this method ran, not when the command is clicked.
      IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
      IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

      CollectionDomainFieldDefinition chaNelFieldDefin = null;

      // The element type must be one of the five cases here, because the result is used right
      // after the switch with no null check.
      switch ((DomainElementType) DomainEditorModel.ElementTypeID)
      {
        case DomainElementType.GutterSection:
        case DomainElementType.InletType:
          // Gutter sections and inlet types share one definition class, named after the field plus
          // "Model" (a field called X yields "XModel"), and unlike the other two branches pass no
          // roughness-type argument.
          chaNelFieldDefin = new GutterIrregularChannelStationElevationCollectionFieldDefinition(DomainField.Name + "Model", typeof (GutterIrregularChannelStationElevationCollectionTableEditorModel), DomainEditorModel, (IDomainApplicationModel) applicationModel, project.NumericPresentationManager, DomainField, DomainField.Name, new CollectionEventArgs(applicationModel));

          break;

        case DomainElementType.CrossSectionNodeElementManager:
        case DomainElementType.StorageNode:
          // Cross-section managers and storage nodes use the generic channel list table model and
          // also pass "RoughnessType" as an extra argument.
          chaNelFieldDefin = new CrossSectionIrregularChannelStationElevationCollectionFieldDefinition(DomainField.Name + "Model",
                                                                                                       typeof (ChannelPhys_GenericChannelListCollectionTableEditorModel), DomainEditorModel, (IDomainApplicationModel) applicationModel, project.NumericPresentationManager, DomainField, DomainField.Name, new CollectionEventArgs(applicationModel),
                                                                                                       "RoughnessType");
          break;

        case DomainElementType.ConduitSection:
          // Conduit sections get their own definition and table model, again with the
          // "RoughnessType" argument.
          chaNelFieldDefin = new ConduitIrregularChannelStationElevationCollectionFieldDefinition(DomainField.Name + "Model", typeof (ConduitIrregularChannelStationElevationCollectionTableEditorModel), DomainEditorModel, (IDomainApplicationModel) applicationModel, project.NumericPresentationManager, DomainField, DomainField.Name, new CollectionEventArgs(applicationModel),
                                                                                                      "RoughnessType");
          break;
      }

      // The command's label comes from the text manager's "edit" entry, and its body runs only
      // when the user invokes it, not while the definition is built.
      chaNelFieldDefin.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"],
                                                             new SimpleCommand(() =>
                                                                               {
                                                                                 IrregularChannelEditorFormModel formEditorModel = null;
                                                                                 IrregularChannelEditorUserControlModelBase irregularSectionEditorModel;

                                                                                // The element type is read again at click time, and
                                                                                // each branch pairs with the definition chosen above
                                                                                // for the same type.
                                                                                switch((DomainElementType) DomainEditorModel.ElementTypeID)
                                                                                 {
                                                                                   case DomainElementType.ConduitSection:
                                                                                     irregularSectionEditorModel = this.NewConduitIrregularSectionEditorFormModel(this.DomainEditorModel, applicationModel, project.DomainDataSet);
                                                                                   break;

                                                                                  case DomainElementType.CrossSectionNodeElementManager:
                                                                                   case DomainElementType.StorageNode:
                                                                                   irregularSectionEditorModel = this.NewCrossSectionIrregularSectionEditorFormModel(this.DomainEditorModel, applicationModel, project.DomainDataSet);
                                                                                      break;

                                                                                   case DomainElementType.GutterSection:
                                                                                   case DomainElementType.InletType:
                                                                                   irregularSectionEditorModel = this.NewGutterIrregularSectionEditorFormModel(this.DomainEditorModel, applicationModel, project.DomainDataSet);
                                                                                      break;
                                                                                    // Reached only for element types the factory methods
                                                                                    // do not cover, turning an unsupported type into an
                                                                                    // exception naming that type.
                                                                                    default:
                                                                                     throw new NotImplementedException("IrregularSectionEditorType not handled for " + ((DomainElementType) DomainEditorModel.ElementTypeID).ToString());
                                                                                 }

                                                                                  // The chosen control model is wrapped in a form
                                                                                  // model bound to the same application model.
                                                                                  formEditorModel = new IrregularChannelEditorFormModel(applicationModel, irregularSectionEditorModel);

                                                                                  IrregularChannelEditorForm editorForm = new IrregularChannelEditorForm(formEditorModel);
                                                                                  // Shown modally with the application's owner window
                                                                                  // as parent, so the lambda blocks here until the
                                                                                  // dialog closes.
                                                                                  FormLibrary.ShowDialog(editorForm, applicationModel.UserInterface.OwnerWindow, true);

                                                                                  // Commit runs after every dialog close, whatever
                                                                                  // button closed it, since no dialog result is
                                                                                  // checked.
                                                                                  DomainEditorModel.Commit();
                                                                                }
                                                                               )) );

      // Disables the edit command for inlet types when the GVF pressure engine is active.
      ((CommandItem) chaNelFieldDefin.ExtraEditCommands[0]).EnabledDelegate = new SimpleBooleanDelegate(() =>
                                                                                        {
                                                                                          // Evaluated each time the command's enabled state is
                                                                                          // queried, using the engine of the currently active
                                                                                          // scenario, so switching scenarios or engines can
                                                                                          // flip the result; the engine name is matched as an
                                                                                          // exact string.
                                                                                          if (ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine" && DomainEditorModel.ElementTypeID == (int) DomainElementType.InletType)
                                                                                          {
                                                                                            return false;
                                                                                          }

                                                                                          // Every other combination of engine and element
                                                                                          // type, including gutter sections under the same
                                                                                          // engine, leaves the command enabled.
                                                                                          return true;
                                                                                        });


      // The caller receives the definition with the edit command and its enabled predicate already
      // attached.
      return chaNelFieldDefin;
    }

    /// <summary>
    /// Builds the gutter editor model used for both gutter sections and inlet types; the last two
    /// arguments are the shared model name and title key used by all three factories.
    /// </summary>
    private IrregularChannelEditorUserControlModelBase NewGutterIrregularSectionEditorFormModel (IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel, IApplicationModel applicationModel, IDomainDataSet domainDataSet)
    {
      return new IrregularChannelEditorUserControlModel.GutterDomainIrregularChannelEditorUserControlModel (irregularSectionEditorParentDomainEditorModel, applicationModel, domainDataSet, "IrregularSectionEditorFormModel", "IrregularSectionEditorForm.Title");
           }

    /// <summary>
    /// Builds the conduit editor model from the parent editor model, application model and project
    /// data set.
    /// </summary>
    private IrregularChannelEditorUserControlModelBase NewConduitIrregularSectionEditorFormModel (IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel, IApplicationModel applicationModel, IDomainDataSet domainDataSet)
    {
      return new IrregularChannelEditorUserControlModel.ConduitDomainIrregularChannelEditorUserControlModel (irregularSectionEditorParentDomainEditorModel, applicationModel, domainDataSet, "IrregularSectionEditorFormModel", "IrregularSectionEditorForm.Title");
      }

    /// <summary>
    /// Builds the cross-section editor model used for both cross-section node managers and storage
    /// nodes.
    /// </summary>
    private IrregularChannelEditorUserControlModelBase NewCrossSectionIrregularSectionEditorFormModel (IDomainElementEditorModel irregularSectionEditorParentDomainEditorModel, IApplicationModel applicationModel, IDomainDataSet domainDataSet)
    {
      return new IrregularChannelEditorUserControlModel.CrossSectionDomainIrregularChannelEditorUserControlModel (irregularSectionEditorParentDomainEditorModel, applicationModel, domainDataSet, "IrregularSectionEditorFormModel", "IrregularSectionEditorForm.Title");
    }

    #endregion Protected Methods
  }

  #endregion OpenIrregularSectionEditorAction
}
