/*
 * Builds a pick-only choice field for a composite outlet structure reference and adds an edit
 * command to it. The choices list the elements of the project's composite outlet structure
 * manager. The edit command reads the upstream pond ID of the element being edited and calls
 * EditCompositeOutletStructure. That method uses reflection to find the action configured on the
 * referenced support element type, runs it with topology data for the element, and writes an
 * accepted integer result back through the editor model's field definition.
 */
#region References
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Support.Library;
using System.Reflection;
using Syrofen.Domain.ModelingObjects;
using System.IO;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
#endregion

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
 {

  /// <summary>
  /// Provides functionality associated with custom ExtraEditCommands added to a FieldDefinition
  /// </summary>
  public class OutletStructureFieldDefinitionAction : ActionBase<IFieldDefinition, IQueryApplicationState>
   {
    #region Constructor

    public OutletStructureFieldDefinitionAction(IQueryApplicationState queryApplicationState, IDomainField field, IDomainElementEditorModel domainEditorModel)
      : base("OutletStructureFieldDefinitionAction", queryApplicationState)
     {
      this.DomainField = field;
      this.DomainEditorModel = domainEditorModel; 
     }

    #endregion

    #region Inherited Members

    /// <summary>
    /// Project, application model and manager are looked up once here and captured by the delegates
    /// below, so the choice list and the command use these instances when they later run.
    /// </summary>
    protected override IFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
     {
      IFieldDefinition retVal = null;

      IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
      IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
      ISupportElementManager cosManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
      // Each choice shows its Key and stores its Value, and the field is marked pick-only.
      retVal = new ChoiceDomainFieldDefinition(DomainEditorModel, DomainField, DomainField.Name, ((IEditField)DomainField).DefaultValue);

      ((ChoiceDomainFieldDefinition)retVal).ChoiceDisplayMember = "Key";
      ((ChoiceDomainFieldDefinition)retVal).ChoiceValueMember = "Value";
      ((ChoiceDomainFieldDefinition)retVal).PickOnly = true;
      ((ChoiceDomainFieldDefinition)retVal).ChoicesDelegate = new ChoicesDelegate((fieldDefinition, id) =>
        {
         // A new wrapper is built on every request, so the list reflects the manager's elements
         // and the identifier format at that moment.
         ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(cosManager, true, project.Options.ElementIdentifierFormat);
         return wrapper.AvailableChoices(fieldDefinition, id);
        }
      );

      // The command label is localized text filled with the localized name of the manager's
      // support element type.
      retVal.ExtraEditCommands.Add(
          new CommandItem(TextManager.Current["editSelectSupportElement", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(cosManager.SupportElementTypeID)]],
            new SimpleCommand(delegate()
             {
              // The pond ID is read when the command is clicked, not when the definition is built,
              // so it follows the element's current upstream pond.
              var pondField = project.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "PondOutletStructure") as IEditField;
              var pondIDField = new DomainReferenceField(pondField);

              // The returned value is discarded; any accepted result is already written to the
              // field definition inside the call.
              this.EditCompositeOutletStructure(applicationModel, DomainEditorModel, DomainField, DomainEditorModel.ElementId, (int)pondIDField.GetValue(DomainEditorModel.ElementId));
             }
            )
          )
      );

      return retVal;
    }
    #endregion

    #region private methods
    private static string GetPreferredPath(IDataSourceConnection datasource)
     {
      if (datasource is GenericDataSource)
       {
        return Path.GetDirectoryName(new Uri(((GenericDataSource)datasource).ExpectedSchemaVersionFileName).LocalPath);
       }
      else
       {
        return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
       }
     }

    private int EditCompositeOutletStructure(IApplicationModel applicationModel, IDomainElementEditorModel editorModel, IDomainField field, int elementID, int pondID)
     {
      // Collection references may hold no element, so only a negative ID stops here and ID 0 goes
      // on.
      if (field is CollectionReferenceField || field is CollectionReferenceFieldBase)
       {
        //reference collection differs from the rest, it does not have to have an element referenced.
        if (elementID < 0)
         {
          return 0;
         }
       }

      // Single-element references need an ID of at least 1; ID 0 on such a field returns 0 without
      // running any action.
      if (field is DomainElementReferenceFieldBase || field is SupportElementReferenceFieldBase)
       {
        if (elementID < 1)
         {
          return 0;
         }
       }

      IDomainDataSet theDataSet = ((applicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
      ISupportElementType oSupportElementType = (ISupportElementType)field.FieldType.GetReferenceElementType();
      string assemblyName;
      string methodName;
      IDictionary<string, string> parameters = new Dictionary<string, string>();
      // The associated action supplies a type name in assemblyName, a factory method name, and
      // extra parameters.
      oSupportElementType.GetAssociatedAction(out assemblyName, out methodName, out parameters);
      if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(methodName))
       {
        return 0;
       }

      ReferenceField referenceField = new ReferenceField((IEditField)field);
      // The support element this element currently references is passed to the factory below.
      int oSupportElementID = (int)referenceField.GetValue(elementID);

      Type actionType = null;
      IDomainProject currentProject = ((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject as IDomainProject;
      IDataSourceConnection conn = currentProject.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
      // With ActionAssemblyName, for example Foo, the type is loaded from Foo.dll in the preferred
      // folder.
      if (parameters.ContainsKey("ActionAssemblyName") && !string.IsNullOrEmpty(parameters["ActionAssemblyName"]))
       {
        string actionAssemblyName = parameters["ActionAssemblyName"];
        string assemblyLocation = Path.Combine(GetPreferredPath(conn), actionAssemblyName + ".dll");
        Assembly a = ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(assemblyLocation);
        actionType = a.GetType(assemblyName);
       }
      else
       {
        // Without it, loaded types are tried first, then the product DLL in the preferred folder;
        // any miss returns 0.
        actionType = Type.GetType(assemblyName);
        if (actionType == null)
         {
          string executableLocation = Path.Combine(GetPreferredPath(conn), "Syrofen.StormSewerProduct.dll");
          Assembly a = ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(executableLocation);
          if (a != null)
           {
            actionType = a.GetType(assemblyName);
            if (actionType == null)
             {
              return 0;
             }
           }
          else
           {
            return 0;
           }
         }
       }

      // GetActionFactory is found by name on the model's runtime type and closed over the resolved
      // action type.
      MethodInfo mi = applicationModel.GetType().GetMethod("GetActionFactory");
      if (mi != null)
       {
        mi = mi.MakeGenericMethod(actionType);
        object actionFactory = mi.Invoke(applicationModel, new object[] { });
        if (actionFactory != null)
         {

          // The factory method must take exactly topology data and an int.
          MethodInfo factory = actionFactory.GetType().GetMethod(
              methodName,
              new Type[] { typeof(IOutletStructureTopologyData), typeof(int) }
            );
          if (factory != null)
           {

            IOutletStructureTopologyData topData = new OutletStructureTopologyData(true, false, elementID, (int)field.GetValue(elementID));
            topData.PondId = pondID;

            IDomainDataSetSearch searcher = (IDomainDataSetSearch)theDataSet;
            // The first outgoing link of the element becomes the LinkId; with no links, LinkId
            // stays as the constructor set it.
            HmIDCollection coll = searcher.GetOutcomingLinkIDsFromNode(elementID);
            if (coll.Count > 0)
             {
              topData.LinkId = coll[0];
             }
            // The factory returns an action object whose parameterless Execute is called by
            // reflection.
            object row = factory.Invoke(actionFactory, new object[] { topData, oSupportElementID });
            if (row != null)
             {
              object val = row.GetType().GetMethod("Execute").Invoke(row, new object[] { });
              if (val is int)
               {
                int newValue = Convert.ToInt32(val);
                // Results above -2 are written to the field; for example -1 is stored, while -2 or
                // lower is only returned.
                if (newValue > -2 && field is IEditField && editorModel != null)
                 {

                  IDomainFieldDefinition fd = (IDomainFieldDefinition)editorModel.FieldDefinitionNamed(field.Name);
                  if (fd != null)
                   {
                    fd.SetValue(elementID, newValue);
                   }
                 }
                return newValue;
               }
             }

           }
         }
       }

      // Reached when any reflection step finds nothing or Execute returns a non-integer.
      return 0;
     }

    #endregion

    #region Properties

    private IDomainField DomainField { get; set; }

    private IDomainElementEditorModel DomainEditorModel { get; set; }
    #endregion
   }
 }
