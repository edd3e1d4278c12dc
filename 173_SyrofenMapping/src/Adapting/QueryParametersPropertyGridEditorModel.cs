/*
 * Builds the property-grid editor model for the parameters of network queries, turning each query
 * parameter field into a field definition and, for element parameters, letting the user pick an
 * element from the drawing. The constructors store the field list, feature manager and application
 * model, then InitializeFieldDefinitions switches on each parameter's label key to build a choice
 * list, a fixed enumeration or a default framework definition. Choice lists are produced on demand
 * through ChoicesDelegate callbacks that read the current project each time they run. A pick
 * starts in DoSelectionPickImpl, which records the target field name in m_currentFieldName, and
 * ends in singlePick_SelectionEnded, which writes the picked id back and clears that state.
 * Validate rebuilds definitions and reports the first choice-based one left without a value.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

using FrameworkFieldDefinition = Syrofen.Framework.Adapting.FieldDefinition;
using FrameworkNumericManager = Syrofen.Framework.Manager.NumericPresentationManager;

namespace Syrofen.Mapping.Adapting
{
   /// <summary>
   /// The attribute makes the property grid describe this model through
   /// ElementEditorModelTypeConverter. The model is not tied to one element: the element id and
   /// type members all report 0, and its values live in the query parameter fields it was given.
   /// </summary>
   [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
   public class QueryParametersPropertyGridEditorModel : SingleElementEditorModelBase, IPropertyGridEditorModel
      // Model to be used by PropertyGridEditor
   {
      /// <summary>
      /// Label key of the field whose element is being picked from the drawing. DoSelectionPickImpl
      /// sets it before the pick starts, and singlePick_SelectionEnded reads it to find the target
      /// definition, then sets it to null.
      /// </summary>
      private string m_currentFieldName = string.Empty;
      /// <summary>
      /// Query parameter fields being edited. The label-key switches cast every element to
      /// QueryParameterField, so any other element type throws InvalidCastException.
      /// </summary>
      private IList m_fields;

      /// <summary>
      /// Drives drawing selection. When it or the application model is null, DoSelectionPickImpl
      /// returns without starting a pick.
      /// </summary>
      private IFeatureManager m_featureManager;
      private IApplicationModel m_applicationModel;

      /// <summary>
      /// The pick in progress. It is non-null only between DoSelectionPickImpl and
      /// singlePick_SelectionEnded.
      /// </summary>
      private SelectionSinglePick m_selectionSinglePick;
      /// <summary>
      /// Assistance form shown during a pick. It is replaced by each new pick and is not cleared
      /// when the pick ends.
      /// </summary>
      private SelectFromDrawingAssistanceForm m_formSelectFromDrawing;

      /**
      * Signals the start of a single element selection
      * 
      * @param e A System.EventArgs that contains the event data.
      * @pre none.
      **/
      public event EventHandler SingleSelectionStarted;

      /**
  * Signals the end of a single element selection.
  *
  * @param e An EventArgs that contains the event data.
  * @pre none.
  **/
      public event SelectionEndedEventHandler SingleSelectionEnded;

      /// <summary>
      /// Uses the base constructor without a numeric presentation manager. The object passed to the
      /// base is a fresh placeholder, because this model binds to no single element.
      /// </summary>
      public QueryParametersPropertyGridEditorModel(IList afields, IFeatureManager featureManager, IApplicationModel applicationModel)
         : base("QueryParametersPropertyGridEditorModel", new object())
      {
         // Fields reads m_fields, so these assignments must come before
         // InitializeFieldDefinitions. Called earlier, it would see a null list and add no
         // definitions.
         m_fields = afields;
         m_featureManager = featureManager;
         m_applicationModel = applicationModel;

         // Populates FieldDefinitions once, in the order of the field list. Later changes to that
         // list are not reflected.
         InitializeFieldDefinitions();
      }

      /// <summary>
      /// Same as the other constructor, but passes a numeric presentation manager to the base so
      /// numeric fields can be formatted with it.
      /// </summary>
      public QueryParametersPropertyGridEditorModel(FrameworkNumericManager anumericPresentationManager, IList afields, IFeatureManager featureManager, IApplicationModel applicationModel)
         : base("QueryParametersPropertyGridEditorModel", anumericPresentationManager, new object())
      {
         m_fields = afields;
         m_featureManager = featureManager;
         m_applicationModel = applicationModel;

         InitializeFieldDefinitions();
      }

      /// <summary>
      /// Intentionally empty. Query parameters are not bound to an element id, so there is nothing
      /// to rebind.
      /// </summary>
      public void UpdateElementID(int id)
      {
         //
         // For query parameters model is not one to one with elementIDs
         //
      }

      /// <summary>
      /// Returns every definition built by InitializeFieldDefinitions. It is virtual so a derived
      /// model can hide some of them.
      /// </summary>
      public virtual IList FilteredFieldDefinitions()
      {
         return FieldDefinitions;
      }

      /// <summary>
      /// Always 0 whatever position is asked for, since the grid edits one logical element.
      /// </summary>
      public int ElementIdAt(int aiPosition)
      {
         //
         // PropertyGridModel only supports one element at a time
         //
         return 0;
      }

      /// <summary>
      /// Returns a localized error for the first choice-based parameter that still has no value, or
      /// null when every one has a value or there are no fields. It builds fresh definitions over
      /// the same fields rather than reading FieldDefinitions.
      /// </summary>
      public override string Validate()
      {
         // Reused for each field. It holds the definition just built for the current index, and
         // its last value is not used after the loop.
         IFieldDefinition fielddefition = null;
         if (Fields != null)
         {
            for (int index = 0; index < Fields.Count; index++)
            {
               // Only the element-pick parameters get dedicated definitions here. Every other
               // label key takes the default branch, and is checked only if the framework call
               // happens to return a ChoiceDomainFieldDefinition.
               switch (((Syrofen.Framework.Support.QueryParameterField)Fields[index]).QueryParameter.LabelKey)
               {
                  case "findConnectedParameter":
                     fielddefition = NewFindConnectedParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findDisconnectedParameter":
                     fielddefition = NewFindDisconnectedParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "isolateParameter":
                     fielddefition = NewFindIsolateParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findShortestPathStartParameter":
                     fielddefition = NewFindPathStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findShortestPathStopParameter":
                     fielddefition = NewFindPathStopParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "traceDownstreamParameter":
                     fielddefition = NewFindTraceDownstreamParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "traceUpstreamParameter":
                     fielddefition = NewFindTraceUpstreamParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  // These two tolerance keys are listed beside default and get the plain framework
                  // definition like any unlisted key.
                  case "nodesInCloseProximityToleranceParameterLabel":
                  case "linkSplitCandidatesToleranceParameterLabel":
                  default:
                     fielddefition = FrameworkFieldDefinition.NewFieldDefinition(this, (IField)Fields[index]);
                     break;
               }
               //
               // Make sure that a choice is always made
               //
               if (fielddefition is ChoiceDomainFieldDefinition)
               {
                  // The value is read through the binding interface, so it is the parameter's
                  // current value as the definition sees it.
                  object value = ((IBindingFieldDefinition)fielddefition).Value;
                  // The DBNull and null tests come first because unboxing either as int would
                  // throw. The value -1 is the sentinel for "nothing picked", so an unpicked
                  // parameter fails here.
                  if (value == System.DBNull.Value || value == null || (int)value == -1)
                  {
                     // The message is formatted with the field label in lower case. Validation
                     // stops at the first failing field, so later invalid fields are not reported.
                     return TextManager.Current["InvalidSelectedElement", fielddefition.Label.ToLowerInvariant()];
                  }
               }
            }
         }
         // Reached when Fields is null, empty, or every choice parameter holds a real value.
         return null;
      }

      /// <summary>
      /// Always 0: the model is not tied to one element type.
      /// </summary>
      public int ElementTypeID
      {
         get { return 0; }
      }

      /// <summary>
      /// Always 0, matching ElementIdAt.
      /// </summary>
      public int ElementId
      {
         get { return 0; }
      }

      /// <summary>
      /// Builds one definition per field and appends it to FieldDefinitions, so indexes in
      /// FieldDefinitions match indexes in Fields. A field with an unrecognized label key still
      /// gets a generic definition, so none is skipped.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         IFieldDefinition fielddefition = null;
         // A null field list leaves FieldDefinitions empty and does not throw.
         if (Fields != null)
         {
            for (int index = 0; index < Fields.Count; index++)
            {
               // The label key, not the field name, selects the kind of definition. The upstream
               // and downstream element-type keys reuse the same builder as the plain element-type
               // key.
               switch (((Syrofen.Framework.Support.QueryParameterField)Fields[index]).QueryParameter.LabelKey)
               {
                  case "duplicateLabelsElementTypeIdsParameter":
                     fielddefition = NewFindDuplicateLabelsElementTypeIdsParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findConnectedParameter":
                     fielddefition = NewFindConnectedParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findDisconnectedParameter":
                     fielddefition = NewFindDisconnectedParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "isolateParameter":
                     fielddefition = NewFindIsolateParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findShortestPathStartParameter":
                     fielddefition = NewFindPathStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "findShortestPathStopParameter":
                     fielddefition = NewFindPathStopParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "traceDownstreamParameter":
                     fielddefition = NewFindTraceDownstreamParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "traceUpstreamParameter":
                     fielddefition = NewFindTraceUpstreamParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestRegulatingValveStartParameter":
                     fielddefition = NewPathToNearestRegulatingValveStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestElementStartParameter":
                     fielddefition = NewPathToNearestElementStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "crossingPipesSelectionType":
                     fielddefition = NewCrossingPipeSelectionTypeFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "nodesInCloseProximityNodeTypeLabel":
                     fielddefition = NewProximityNodeTypeFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestElementTypeParameter":
                     fielddefition = NewPathToNearestElementTypeParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestUpstreamElementStartParameter":
                     fielddefition = NewPathToNearestUpstreamElementStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestUpstreamElementTypeParameter":
                     fielddefition = NewPathToNearestElementTypeParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestDownstreamElementStartParameter":
                     fielddefition = NewPathToNearestDownstreamElementStartParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "pathToNearestDownstreamElementTypeParameter":
                     fielddefition = NewPathToNearestElementTypeParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "selfCleansingPipesCriterionParameter":
                     // Self-cleansing criterion is the one branch cast to IEditField instead of
                     // QueryParameterField. Its definition is a fixed three-way choice.
                     fielddefition = NewSelfCleansingPipesCriterionParameterFieldDefinition((IEditField)Fields[index]);
                     break;
                  case "targetShearStressParameter":
                     fielddefition = NewTargetShearStressParameterFieldDefinition((IField)Fields[index]);
                     break;
                  case "targetVelocityParameter":
                     fielddefition = NewTargetVelocityParameterFieldDefinition((IField)Fields[index]);
                     break;
                  case "networkToProfileParameter":
                     fielddefition = NewNetworkToProfileParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  case "profileDirectionParameter":
                     fielddefition = NewProfileDirectionParameterFieldDefinition((Framework.Support.QueryParameterField)Fields[index]);
                     break;
                  // Listed with default, so these tolerance values are edited with the plain
                  // framework definition, like any key not named above.
                  case "nodesInCloseProximityToleranceParameterLabel":
                  case "linkSplitCandidatesToleranceParameterLabel":
                  default:
                     fielddefition = FrameworkFieldDefinition.NewFieldDefinition(this, (IField)Fields[index]);
                     break;
               }
               // Appended unconditionally. Every branch assigns fielddefition, so a definition
               // from an earlier iteration is never appended twice.
               FieldDefinitions.Add(fielddefition);
            }
         }
      }

      #region Implementation protected

      /// <summary>
      /// Empty: the model exposes no per-element properties, only the query parameter fields.
      /// </summary>
      protected override string[] ElementProperties
      {
         get { return new string[] { }; }
      }

      /// <summary>
      /// Application model given at construction. Project and DoSelectionPickImpl depend on it.
      /// </summary>
      protected Syrofen.Framework.Application.IApplicationModel ApplicationModel
      {
         get { return m_applicationModel; }
      }

      /// <summary>
      /// Casts the application model to IProjectApplicationModel and the current project to
      /// IDomainProject. Both casts throw InvalidCastException when the objects do not implement
      /// those interfaces.
      /// </summary>
      protected Syrofen.Framework.Application.IDomainProject Project
      {
         get { return (IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject; }
      }

      #endregion

      #region Implementation Private

      /// <summary>
      /// Builds a pick-only choice for which element types to search for duplicate labels. No
      /// drawing-pick command is added, since the choice is a type, not an element.
      /// </summary>
      private IFieldDefinition NewFindDuplicateLabelsElementTypeIdsParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         // The field's own default value becomes the definition's initial value.
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetFindDuplicateLabelsElementTypeIdsChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         // PickOnly limits the grid to the listed entries. Each entry shows its Key text and
         // stores its Value.
         newfielddef.PickOnly = true;
         return newfielddef;
      }

      /// <summary>
      /// Returns the type choices in two parts: fixed sentinel entries first, then real element
      /// types sorted by label. Sorting only typeList keeps the sentinels at the top whatever their
      /// text.
      /// </summary>
      private IList GetFindDuplicateLabelsElementTypeIdsChoices(IFieldDefinition afielddef, int aid)
      {
         IDomainProject project = ((IProjectApplicationModel)m_applicationModel).ProjectManager.CurrentProject as IDomainProject;
         ArrayList choices = new ArrayList();
         // Sentinel values: 0 means all elements, -1 all nodes, -2 all links and, when present, -3
         // all polygons.
         choices.Add(new DictionaryEntryEx(TextManager.Current["_allElements_"], 0, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["_allNodes_"], -1, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["_allLinks_"], -2, DictionaryEntryExStringType.Key));

         // The polygon entry is offered only when the project defines at least one polygon-shaped
         // element type, so a project without polygons shows three sentinels.
         if (IncludesDomainElementTypesOfShapeType(DomainElementShapeType.Polygon, project.DomainDataSet))
         {
            choices.Add(new DictionaryEntryEx(TextManager.Current["_allPolygons_"], -3, DictionaryEntryExStringType.Key));
         }

         // Every domain element type contributes one entry, labelled with its type label and
         // storing its type id.
         DomainElementTypeCollection domainTypes = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
         ArrayList typeList = new ArrayList();
         foreach (IDomainElementType domainElementType in domainTypes)
         {
            typeList.Add(new DictionaryEntryEx(domainElementType.Label, domainElementType.Id, DictionaryEntryExStringType.Key));
         }
         // Sorted with StringKeyDictionaryEntryExComparer before being appended after the
         // sentinels.
         typeList.Sort(new StringKeyDictionaryEntryExComparer());
         choices.AddRange(typeList);

         return choices;
      }

      /// <summary>
      /// Returns true as soon as any element type has the given shape, and false when none has it
      /// or the collection is empty.
      /// </summary>
      private bool IncludesDomainElementTypesOfShapeType(Syrofen.Domain.DomainElementShapeType shapeType, IDomainDataSet idomainDataSet)
      {
         DomainElementTypeCollection domainTypes = idomainDataSet.DomainDataSetType().DomainElementTypes(false);
         foreach (IDomainElementType domainElementType in domainTypes)
         {
            if (domainElementType.DomainElementShapeType() == shapeType)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Pick-only choice for the start element of a connectivity query. The extra edit command
      /// lets the user pick that element in the drawing instead of from the list.
      /// </summary>
      private IFieldDefinition NewFindConnectedParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetFindConnectedChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         // The command runs DoFindConnectedSelectionPick, which limits the pick to the element
         // types allowed for FindConnected.
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindConnectedSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Same pattern as the find-connected parameter, but with its own choices and the element
      /// types allowed for FindDisconnected.
      /// </summary>
      private IFieldDefinition NewFindDisconnectedParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetFindDisconnectedChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindDisconnectedSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Same pattern for the isolation parameter. Only this query lets outfalls be picked, because
      /// of the filter in GetAvailableElementTypeIds.
      /// </summary>
      private IFieldDefinition NewFindIsolateParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetIsolateChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindIsolateSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Start element of the shortest-path query. Its picker excludes composition groups, as do
      /// all pickers that use FindShortestPath types.
      /// </summary>
      private IFieldDefinition NewFindPathStartParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetFindPathStartChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindPathStartSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Element at which the network-to-profile path begins. Its list comes from
      /// GetNetworkToProfileChoices, while drawing picks use the FindShortestPath type filter.
      /// </summary>
      private IFieldDefinition NewNetworkToProfileParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetNetworkToProfileChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoNetworkToProfileSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Fixed two-way direction choice with no drawing pick.
      /// </summary>
      private IFieldDefinition NewProfileDirectionParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetProfileDirectionChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         return newfielddef;
      }

      /// <summary>
      /// Stop element of the shortest-path query, using the same type filter as the start element.
      /// </summary>
      private IFieldDefinition NewFindPathStopParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetFindPathStopChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindPathStopSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Start element of a downstream trace, with a drawing pick limited to TraceDownstream types.
      /// </summary>
      private IFieldDefinition NewFindTraceDownstreamParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetTraceDownstreamChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindTraceDownstreamSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Start element of an upstream trace, with a drawing pick limited to TraceUpstream types.
      /// </summary>
      private IFieldDefinition NewFindTraceUpstreamParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetTraceUpstreamChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoFindTraceUpstreamSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Start element for the nearest-regulating-valve path, with a drawing pick limited to
      /// PathToNearestRegulatingValve types.
      /// </summary>
      private IFieldDefinition NewPathToNearestRegulatingValveStartParameterFieldDefinition(Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetPathToNearestRegulatingValveStartChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(
            TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoPathToNearestRegulatingValveStartSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Choice for which nodes the proximity query covers. It has no drawing pick, and its choices
      /// come from an inline delegate.
      /// </summary>
      private IFieldDefinition NewProximityNodeTypeFieldDefinition(Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;

         // The delegate reads Project each time the list is opened, so it reflects the project
         // current at that moment, not at construction.
         newfielddef.ChoicesDelegate = delegate(IFieldDefinition fd, int id)
         {
            IList choices = new ArrayList();
            // Sentinels: 0 means all nodes and -1 means the current selection.
            choices.Add(new DictionaryEntryEx(TextManager.Current["NodeProximity_All"], 0, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["NodeProximity_Selection"], -1, DictionaryEntryExStringType.Key));

            DomainElementTypeCollection domainTypes = Project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType domainElementType in domainTypes)
            {
               DomainElementShapeType shape = domainElementType.DomainElementShapeType();

               // Keeps point-like types only: polylines, polygons, WaterLink and
               // Composed1DDomainElement are excluded. A project with a junction type and a pipe
               // type would list the two sentinels plus the junction type.
               if (shape != DomainElementShapeType.Polyline && shape != DomainElementShapeType.Polygon &&
                   domainElementType.Id != (int)DomainElementType.WaterLink && domainElementType.Id != (int)DomainElementType.Composed1DDomainElement)
               {
                  choices.Add(new DictionaryEntryEx(domainElementType.Label, domainElementType.Id, DictionaryEntryExStringType.Key));
               }
            }

            return choices;
         };
         return newfielddef;
      }

      /// <summary>
      /// Choice for which pipes the crossing-pipes query examines. It also uses an inline delegate
      /// evaluated against the current project.
      /// </summary>
      private IFieldDefinition NewCrossingPipeSelectionTypeFieldDefinition(Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = delegate(IFieldDefinition fd, int id)
         {
            IList choices = new ArrayList();
            choices.Add(new DictionaryEntryEx(TextManager.Current["CrossingPipes_All"], 0, DictionaryEntryExStringType.Key));
            // Here the selection sentinel is 1, not -1 as in the proximity choice. Code reading
            // these values must use each parameter's own convention.
            choices.Add(new DictionaryEntryEx(TextManager.Current["CrossingPipes_Selection"], 1, DictionaryEntryExStringType.Key));

            DomainElementTypeCollection domainTypes = Project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType domainElementType in domainTypes)
            {
               // Only polyline-shaped types are offered, since crossings exist only between linear
               // elements.
               if (domainElementType.DomainElementShapeType() == DomainElementShapeType.Polyline)
               {
                  choices.Add(new DictionaryEntryEx(domainElementType.Label, domainElementType.Id, DictionaryEntryExStringType.Key));
               }
            }
            return choices;
         };
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         return newfielddef;
      }

      /// <summary>
      /// Start element for the nearest-element-of-type path, with a drawing pick limited to
      /// PathToNearestElementOfType types.
      /// </summary>
      private IFieldDefinition NewPathToNearestElementStartParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetPathToNearestElementStartChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoPathToNearestElementStartSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Upstream variant of the nearest-element start parameter, with its own type filter.
      /// </summary>
      private IFieldDefinition NewPathToNearestUpstreamElementStartParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetPathToNearestUpstreamElementStartChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoPathToNearestUpstreamElementStartSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Downstream variant of the nearest-element start parameter, with its own type filter.
      /// </summary>
      private IFieldDefinition NewPathToNearestDownstreamElementStartParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetPathToNearestDownstreamElementStartChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         newfielddef.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["SelectElement"],
            new Syrofen.Framework.Support.SimpleCommand(DoPathToNearestDownstreamElementStartSelectionPick)));
         return newfielddef;
      }

      /// <summary>
      /// Element-type choice shared by the plain, upstream and downstream nearest-element queries.
      /// </summary>
      private IFieldDefinition NewPathToNearestElementTypeParameterFieldDefinition(Syrofen.Framework.Support.QueryParameterField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue);
         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetPathToNearestElementTypeChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         return newfielddef;
      }

      /// <summary>
      /// The definition is created with a default of 0 instead of the field's default value.
      /// </summary>
      private IFieldDefinition NewSelfCleansingPipesCriterionParameterFieldDefinition(IEditField field)
      {
         ChoiceDomainFieldDefinition newfielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, 0);
         // Also setting Value to 0 makes the shear-stress criterion the selected option from the
         // start, whatever the field held.
         newfielddef.Value = 0;

         newfielddef.ChoicesDelegate = new ChoicesDelegate(GetSelfCleansingPipesCriterionChoices);
         newfielddef.ChoiceDisplayMember = "Key";
         newfielddef.ChoiceValueMember = "Value";
         newfielddef.PickOnly = true;
         return newfielddef;
      }

      /// <summary>
      /// Target shear stress needs no special handling and gets the framework's default definition
      /// for the field.
      /// </summary>
      private IFieldDefinition NewTargetShearStressParameterFieldDefinition(IField aiField)
      {
         return FrameworkFieldDefinition.NewFieldDefinition(this, aiField);
      }

      /// <summary>
      /// Target velocity likewise gets the framework's default definition.
      /// </summary>
      private IFieldDefinition NewTargetVelocityParameterFieldDefinition(IField aiField)
      {
         return FrameworkFieldDefinition.NewFieldDefinition(this, aiField);
      }

      /// <summary>
      /// Single entry storing DBNull, shown as the localized "none" text. It is used when a
      /// parameter has no element yet or its element cannot be read.
      /// </summary>
      private IList GetBlankChoice(IFieldDefinition afielddef, int aid)
      {
         IList choices = new ArrayList();
         choices.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"],
               System.DBNull.Value, DictionaryEntryExStringType.Key));
         return choices;
      }

      /// <summary>
      /// Each of these wrappers passes its own label key to GetQueryChoices, so one shared method
      /// can serve every element parameter.
      /// </summary>
      private IList GetFindConnectedChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("findConnectedParameter", afielddef, aid);
      }

      private IList GetFindDisconnectedChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("findDisconnectedParameter", afielddef, aid);
      }

      private IList GetIsolateChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("isolateParameter", afielddef, aid);
      }

      private IList GetFindPathStartChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("findShortestPathStartParameter", afielddef, aid);
      }

      private IList GetFindPathStopChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("findShortestPathStopParameter", afielddef, aid);
      }

      private IList GetTraceDownstreamChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("traceDownstreamParameter", afielddef, aid);
      }

      private IList GetTraceUpstreamChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("traceUpstreamParameter", afielddef, aid);
      }

      private IList GetPathToNearestRegulatingValveStartChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("pathToNearestRegulatingValveStartParameter", afielddef, aid);
      }

      private IList GetPathToNearestElementStartChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("pathToNearestElementStartParameter", afielddef, aid);
      }

      private IList GetPathToNearestUpstreamElementStartChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("pathToNearestUpstreamElementStartParameter", afielddef, aid);
      }

      private IList GetPathToNearestDownstreamElementStartChoices(IFieldDefinition afielddef, int aid)
      {
         return GetQueryChoices("pathToNearestDownstreamElementStartParameter", afielddef, aid);
      }

      /// <summary>
      /// Lists the active junctions and reservoirs whose boundary condition type is not
      /// ConstantHead, plus the parameter's current element when it is missing from that list.
      /// Labels follow the project's element identifier format.
      /// </summary>
      private IList GetNetworkToProfileChoices(IFieldDefinition afielddef, int aid)
      {
         IList choices = new ArrayList();

         //Active Junctions
         IDomainElementManager junctionMgr = Project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
         // The boundary-condition, active-topology and label fields are looked up once per manager
         // and then read per element id.
         HmIDCollection junctionIds = junctionMgr.ElementIDs();
         IField junctionBoundaryConditionField = junctionMgr.DomainElementField("BoundaryConditionType", "BoundaryCondition");
         IField junctionIsActiveField = junctionMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         IField junctionLabelField = junctionMgr.ModelingElementField("Label");

         //Active Reservoirs
         IDomainElementManager reservoirMgr = Project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoReservoirElementManager);
         HmIDCollection reservoirIds = reservoirMgr.ElementIDs();
         IField reservoirBoundaryConditionField = reservoirMgr.DomainElementField("BoundaryConditionType", "BoundaryCondition");
         IField reservoirIsActiveField = reservoirMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         IField reservoirLabelField = reservoirMgr.ModelingElementField("Label");

         ElementIdentifierFormat elemIdFormat = Project.Options.ElementIdentifierFormat;

         // The current value is unboxed as int, so this method expects the parameter to hold an
         // int rather than null or DBNull.
         int currentFieldValue = (int)((IBindingFieldDefinition)afielddef).Value;
         bool bFoundCurrentValueInList = false;
         // -1 means no element, so it is marked as found to keep anything from being appended for
         // it.
         if(currentFieldValue == -1)
         {
            bFoundCurrentValueInList = true;
         }

         //Add junctions
         foreach (int junctionId in junctionIds)
         {
            // Both conditions must hold: an inactive element, or one with a ConstantHead boundary
            // condition, is left out.
            if ((bool)junctionIsActiveField.GetValue(junctionId) &&
                 (int)junctionBoundaryConditionField.GetValue(junctionId) != (int)BoundaryConditionType.ConstantHead
                )
            {
               string label = (string)junctionLabelField.GetValue(junctionId);
               label = GetDisplayLabel(label, junctionId, elemIdFormat);
               choices.Add(new DictionaryEntryEx(label, junctionId, DictionaryEntryExStringType.Key));

               // Records that the stored element is already in the list, so the fallback below
               // does not add it a second time.
               if(junctionId == currentFieldValue)
               {
                  bFoundCurrentValueInList = true;
               }
            }
         }

         //Add reservoirs
         foreach (int reservoirId in reservoirIds)
         {
            if ((bool)reservoirIsActiveField.GetValue(reservoirId) &&
                 (int)reservoirBoundaryConditionField.GetValue(reservoirId) != (int)BoundaryConditionType.ConstantHead
                )
            {
               string label = (string)reservoirLabelField.GetValue(reservoirId);
               label = GetDisplayLabel(label, reservoirId, elemIdFormat);
               choices.Add(new DictionaryEntryEx(label, reservoirId, DictionaryEntryExStringType.Key));

               if (reservoirId == currentFieldValue)
               {
                  bFoundCurrentValueInList = true;
               }
            }
         }

         //If the current field value was not found add it
         if(bFoundCurrentValueInList == false && Project.DomainDataSet.Exists(currentFieldValue))
         {
            // Fallback for a current value that exists but was filtered out, for example an
            // element picked from the drawing that is not an active junction or reservoir. Its
            // type id is needed to fetch the right label field.
            int domainElementTypeID = Project.DomainDataSet.DomainElementTypeID(currentFieldValue);
            IField labelField = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, domainElementTypeID);

            string label = (string)labelField.GetValue(currentFieldValue);
            label = GetDisplayLabel(label, currentFieldValue, elemIdFormat);
            // Appended last, after all junctions and reservoirs, so the grid can still show the
            // current value.
            choices.Add(new DictionaryEntryEx(label, currentFieldValue, DictionaryEntryExStringType.Key));
         }

         return choices;
      }

      /// <summary>
      /// Formats a label by identifier format: with id 12 and label J-1, IdLabel gives 12:J-1,
      /// IdOnly gives 12, and LabelOnly or any other value leaves J-1 unchanged.
      /// </summary>
      private string GetDisplayLabel(string label, int id, ElementIdentifierFormat format)
      {
         switch (format)
         {
            case ElementIdentifierFormat.IdLabel:
               label = id.ToString() + ":" + label;
               break;
            case ElementIdentifierFormat.IdOnly:
               label = id.ToString();
               break;
            case ElementIdentifierFormat.LabelOnly:
            default:
               //do nothing
               break;
         }

         return label;
      }

      /// <summary>
      /// Two entries storing the ProfileDirectionType values for upstream-to-downstream and
      /// downstream-to-upstream.
      /// </summary>
      private IList GetProfileDirectionChoices(IFieldDefinition afielddef, int aid)
      {
         IList choices = new ArrayList();

         choices.Add(new DictionaryEntryEx(TextManager.Current["UpToDown"], (int)ProfileDirectionType.UpStream2Downstream,
            DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["DownToUp"], (int)ProfileDirectionType.Downstream2Upstream,
            DictionaryEntryExStringType.Key));

         return choices;
      }

      /// <summary>
      /// Fixed list of element types for the nearest-element queries. Each entry is shown with the
      /// project's label for a DomainElementType, and its stored value is the second argument,
      /// mostly a ModelingElementType value.
      /// </summary>
      private IList GetPathToNearestElementTypeChoices(IFieldDefinition afielddef, int aid)
      {
         IDomainDataSetType domaindataset = Project.DomainDataSet.DomainDataSetType();
         IList choices = new ArrayList();

         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.BaseNodeElementManager).Label,
            (int)ModelingElementType.Nodal, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.IdahoReservoirElementManager).Label,
            (int)ModelingElementType.DomainElement, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.IdahoTankElementManager).Label,
            (int)ModelingElementType.Tank, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.ThrustBlock).Label,
            (int)ModelingElementType.Pathway, DictionaryEntryExStringType.Key));
         // The conduit and pump entries store their DomainElementType id instead of a
         // ModelingElementType value.
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.ConduitElementManager).Label,
            (int)DomainElementType.ConduitElementManager, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.IdahoPipeElementManager).Label,
            (int)ModelingElementType.DomainElement, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PumpElementManager).Label,
            (int)DomainElementType.PumpElementManager, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PumpStationElementManager).Label,
            (int)ModelingElementType.PumpStation, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.BaseValveElementManager).Label,
            (int)ModelingElementType.ControlValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.BackflowPreventer).Label,
            (int)ModelingElementType.BackflowPreventer, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.FCVElementManager).Label,
            (int)ModelingElementType.FlowControlValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.GPVElementManager).Label,
            (int)ModelingElementType.GeneralPurposeValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PBVElementManager).Label,
            (int)ModelingElementType.PressureBreakerValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PRVElementManager).Label,
            (int)ModelingElementType.PressureReducingValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PSVElementManager).Label,
            (int)ModelingElementType.PressureSustainingValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.PCV).Label,
            (int)ModelingElementType.PumpControlValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.TCVElementManager).Label,
            (int)ModelingElementType.ThrottleControlValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.TurbineElementManager).Label,
            (int)ModelingElementType.PowerGeneratingPump, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.CheckValve).Label,
            (int)ModelingElementType.CheckValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.DiaphragmValve).Label,
            (int)ModelingElementType.DiaphragmValve, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(domaindataset.DomainElementType((int)DomainElementType.VariableSpeedPumpBatteryElementManager).Label,
            (int)ModelingElementType.VariableSpeedPump, DictionaryEntryExStringType.Key));

         return choices;
      }

      /// <summary>
      /// Three criteria stored as 0 for shear stress, 1 for velocity and 2 for both. The list is
      /// allocated with capacity 3 to match.
      /// </summary>
      private IList GetSelfCleansingPipesCriterionChoices(IFieldDefinition afd, int aintId)
      {
         var choices = new ArrayList(3);
         choices.Add(new DictionaryEntryEx(TextManager.Current["hma.pipeShearStress"], 0, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["hma.pipeVelocity"],    1, DictionaryEntryExStringType.Key));
         choices.Add(new DictionaryEntryEx(TextManager.Current["hma.pipeShearAndVelocity"],2, DictionaryEntryExStringType.Key));
         return choices;
      }

      /// <summary>
      /// Builds the list shown for an element parameter: one entry for the element the parameter
      /// holds, looked up by label key. If no field has that key, the list is empty.
      /// </summary>
      private IList GetQueryChoices(string queryParameterName, IFieldDefinition afielddef, int aid)
      {
         IList choices = new ArrayList();
         // Scans every field, so several fields sharing a key would each add an entry. A blank or
         // unreadable one returns early and discards entries already added.
         for (int i = 0; i < Fields.Count; i++)
         {
            if (((Syrofen.Framework.Support.QueryParameterField)Fields[i]).QueryParameter.LabelKey == queryParameterName)
            {
               // An unset parameter (DBNull, null or -1) returns the blank choice. The null checks
               // come before the int unbox, which would throw on them.
               if (((Syrofen.Framework.Support.QueryParameterField)Fields[i]).QueryParameter.Value == System.DBNull.Value ||
                  ((Syrofen.Framework.Support.QueryParameterField)Fields[i]).QueryParameter.Value == null ||
                  (int)((Syrofen.Framework.Support.QueryParameterField)Fields[i]).QueryParameter.Value == -1)
               {
                  return GetBlankChoice(afielddef, aid);
               }

               // For example, a parameter holding 42 yields one entry storing 42, shown with
               // element 42's label in the project's identifier format.
               int id = (int)((Syrofen.Framework.Support.QueryParameterField)Fields[i]).QueryParameter.Value;
               IDomainDataSet drw = ((IDomainProject)((IProjectApplicationModel)m_applicationModel).ProjectManager.CurrentProject).DomainDataSet;

               int typeid = 0;
               string label = string.Empty;
               try
               {
                  // The label field is taken for domain element type 0. Any failure here, such as
                  // an id that no longer exists, leads to the blank choice instead of an
                  // exception.
                  IField field = drw.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                  label = (string)field.GetValue(id);
                  typeid = drw.DomainElementTypeID(id);
               }
               catch
               {
                  // Returning the blank choice lets the grid keep working when the stored element
                  // cannot be read.
                  return GetBlankChoice(afielddef, aid);
               }

               // The wrapper combines the single id, its element manager and the project's
               // identifier format so DisplayLabel formats the label the same way as the rest of
               // the application.
               ModelingElementManagerWrapper mew = new ModelingElementManagerWrapper(
                  new HmIDCollection(new int[] { id }), drw.DomainElementManager(typeid),
                  true, null, ((IProjectApplicationModel)m_applicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

               // This entry uses the two-argument DictionaryEntryEx constructor, unlike the other
               // choice entries, which pass DictionaryEntryExStringType.Key.
               choices.Add(new DictionaryEntryEx(mew.DisplayLabel(id, label), id));
            }
         }
         // Also returned when no field carries the requested label key, giving an empty list.
         return choices;
      }

      /// <summary>
      /// Each Do...SelectionPick method pairs a query type, which decides which element types can
      /// be picked, with the label key of the field that receives the result.
      /// </summary>
      private void DoFindConnectedSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.FindConnected);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "findConnectedParameter");
      }

      private void DoFindDisconnectedSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.FindDisconnected);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "findDisconnectedParameter");
      }

      private void DoFindIsolateSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.Isolate);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "isolateParameter");
      }

      private void DoFindPathStartSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.FindShortestPath);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "findShortestPathStartParameter");
      }

      /// <summary>
      /// The network-to-profile pick reuses the FindShortestPath type filter.
      /// </summary>
      private void DoNetworkToProfileSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.FindShortestPath);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "networkToProfileParameter");
      }

      private void DoFindPathStopSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.FindShortestPath);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "findShortestPathStopParameter");
      }

      private void DoFindTraceDownstreamSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.TraceDownstream);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "traceDownstreamParameter");
      }

      private void DoFindTraceUpstreamSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.TraceUpstream);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "traceUpstreamParameter");
      }

      private void DoPathToNearestRegulatingValveStartSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.PathToNearestRegulatingValve);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "pathToNearestRegulatingValveStartParameter");
      }

      private void DoPathToNearestElementStartSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.PathToNearestElementOfType);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "pathToNearestElementStartParameter");
      }

      private void DoPathToNearestUpstreamElementStartSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.PathToNearestUpstreamElementOfType);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "pathToNearestUpstreamElementStartParameter");
      }

      private void DoPathToNearestDownstreamElementStartSelectionPick()
      {
         int[] aiAvailableElementTypeIDs = GetAvailableElementTypeIds(DrawingQueryType.PathToNearestDownstreamElementOfType);
         DoSelectionPickImpl(aiAvailableElementTypeIDs, "pathToNearestDownstreamElementStartParameter");
      }

      /// <summary>
      /// Starts an interactive single-element pick from the drawing for the named field. The result
      /// arrives later in singlePick_SelectionEnded, which writes it into that field.
      /// </summary>
      private void DoSelectionPickImpl(int[] availableElementTypeIds, string fieldName)
      {
         // Without a feature manager or application model no pick can run, so the request is
         // silently ignored.
         if (FeatureManager == null || ApplicationModel == null)
         {
            return;
         }

         // Clears the current drawing selection by selecting an empty set, so the pick starts from
         // a clean state.
         FeatureManager.SelectElements(Project, new Syrofen.Framework.Support.SelectionSetItemCollection(), true);

         // Must be set before the pick begins, since the end handler uses it to find the
         // definition to update.
         m_currentFieldName = fieldName;
         SinglePick = new SelectionSinglePick(
            Project.DomainDataSet, this, fieldName, 0, availableElementTypeIds);

         // Subscribing before the pick is launched lets singlePick_SelectionEnded receive the end
         // notification however soon it is raised.
         SinglePick.SelectionEnded += singlePick_SelectionEnded;

         // Listeners learn of the pick before the application is told drawing selection has
         // started.
         OnSingleSelectionStarted();

         // StartDrawingSelection is matched by EndDrawingSelection in singlePick_SelectionEnded.
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
            Framework.Application.ApplicationChangeType.StartDrawingSelection);

         // The form is titled with the localized SelectElement text and the localized label for
         // the field's key.
         SelectFromDrawingForm = new SelectFromDrawingAssistanceForm(
            SinglePick, FeatureManager, TextManager.Current["SelectElement"], TextManager.Current[fieldName]);
         // Limits the form's find feature to the same element types the pick accepts.
         SelectFromDrawingForm.UseFind(availableElementTypeIds);

         // The owner window is enabled before the form is shown owned by it.
         FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface);
         FormLibrary.Show(SelectFromDrawingForm, ApplicationModel.UserInterface.OwnerWindow);

         // Stand-alone platforms need the IStandAloneFeatureManager cast. Other platforms use
         // DoSinglePick with a localized prompt.
         if (FeatureManager.PlatformType != PlatformType.StandAlone)
         {
            FeatureManager.DoSinglePick(SinglePick, false, TextManager.Current["hma.SelectEntity"]);
         }
         else
         {
            ((IStandAloneFeatureManager)FeatureManager).DoSingleElementPick(SinglePick);
         }
      }

      /// <summary>
      /// Lists the element type ids a drawing pick may return for a query type. It starts from
      /// every domain element type and skips some.
      /// </summary>
      private int[] GetAvailableElementTypeIds(DrawingQueryType queryType)
      {
         IDomainDataSet domainDataSet = Project.DomainDataSet;
         // Unlike the choice builders, this calls DomainElementTypes with no argument.
         DomainElementTypeCollection domainElementTypeCollection = domainDataSet.DomainDataSetType().DomainElementTypes();
         ArrayList availableElementTypeIds = new ArrayList(domainElementTypeCollection.Count);
         foreach (IDomainElementType domainElementType in domainElementTypeCollection)
         {
            switch ((DomainElementType)domainElementType.Id)
            {
               // Outfalls are allowed only for Isolate: with FindConnected an outfall type is
               // skipped, with Isolate it is kept.
               case DomainElementType.OutfallElementManager:
                  if (queryType != DrawingQueryType.Isolate)
                  {
                     continue;
                  }
                  break;
               case DomainElementType.CompositionGroupElement:
                  // Composition groups are allowed for every query type except FindShortestPath.
                  if (queryType == DrawingQueryType.FindShortestPath)
                  {
                     continue;
                  }
                  break;
               // These types are never pickable for any query type. The continue skips the Add
               // below.
               case DomainElementType.Subsecond:
               case DomainElementType.Quick:
               case DomainElementType.Unknown:
               case DomainElementType.WaterLink:
               case DomainElementType.Composed1DDomainElement:
               case DomainElementType.Meter:
               case DomainElementType.BaseOrifice:
                  continue;
            }
            // Reached by every type not skipped above, including outfalls for Isolate and
            // composition groups for non-path queries.
            availableElementTypeIds.Add(domainElementType.Id);
         }
         // ArrayList.ToArray with typeof(int) yields an int array of the kept ids in collection
         // order.
         return (int[])availableElementTypeIds.ToArray(typeof(int));
      }

      /// <summary>
      /// Lists the element type ids that remain after removing the link-like and outfall types
      /// named in the switch below.
      /// </summary>
      private int[] AvailableNodeTypeIds
      {
         get
         {
            IDomainDataSet domainDataSet = Project.DomainDataSet;
            DomainElementTypeCollection domainTypes = domainDataSet.DomainDataSetType().DomainElementTypes();
            ArrayList availableElementTypeIds = new ArrayList(domainTypes.Count);

            foreach (IDomainElementType domainElementType in domainTypes)
            {
               DomainElementType type = (DomainElementType)domainElementType.Id;
               switch (type)
               {
                  case DomainElementType.LateralLinkElementManager:
                  case DomainElementType.Conveyance:
                  case DomainElementType.Subsecond:
                  case DomainElementType.Pipeline:
                  case DomainElementType.CustomLinkElement:
                  case DomainElementType.OutfallElementManager:
                  case DomainElementType.WaterLink:
                     continue;
               }
               availableElementTypeIds.Add(domainElementType.Id);
            }

            return (int[])availableElementTypeIds.ToArray(typeof(int));
         }
      }

      /// <summary>
      /// Raised only when there is a subscriber.
      /// </summary>
      private void OnSingleSelectionStarted()
      {
         if (SingleSelectionStarted != null)
            SingleSelectionStarted(this, EventArgs.Empty);
      }

      private void OnSingleSelectionEnded(object sender, SelectionEndedEventArgs e)
      {
         if (SingleSelectionEnded != null)
            SingleSelectionEnded(sender, e);
      }

      /// <summary>
      /// Completes a pick: detaches from the pick, tells the application drawing selection has
      /// ended, writes the picked id into the recorded field, then forwards the event.
      /// </summary>
      private void singlePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
      {
         // Unsubscribing and clearing SinglePick detaches the finished pick, so it can no longer
         // call back into this model and a new one can start.
         SinglePick.SelectionEnded -= singlePick_SelectionEnded;
         SinglePick = null;

         // Sent before the value is written, so the end notification is raised even if writing the
         // value throws.
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, Framework.Application.ApplicationChangeType.EndDrawingSelection);

         // A null name means no field is waiting for this result, and nothing is written.
         if (m_currentFieldName != null)
         {
            try
            {
               // Only ids above 0 are stored, so a pick that returns 0 or a negative id leaves the
               // field unchanged. The definition is found by the label key, so this works only
               // where a definition's name equals that key.
               if(e.Id > 0)
               {
                  ((IPositioningFieldDefinition)FieldDefinitionNamed(m_currentFieldName)).SetValueAt(Position, e.Id);
               }
            }
            finally
            {
               // In finally so the recorded field name is cleared even when setting the value
               // throws, and a later pick cannot write into the wrong field.
               m_currentFieldName = null;
            }
         }

         // Forwarded with the original sender and arguments after the field is updated, so
         // listeners see the new value.
         OnSingleSelectionEnded(sender, e);
      }

      #endregion

      #region Properties Private

      /// <summary>
      /// Replaced on each pick by DoSelectionPickImpl.
      /// </summary>
      private SelectFromDrawingAssistanceForm SelectFromDrawingForm
      {
         get { return m_formSelectFromDrawing; }
         set { m_formSelectFromDrawing = value; }
      }

      /// <summary>
      /// Assigned when a pick starts and set to null when it ends.
      /// </summary>
      private SelectionSinglePick SinglePick
      {
         get { return m_selectionSinglePick; }
         set { m_selectionSinglePick = value; }
      }

      /// <summary>
      /// The list given to the constructor, read by every switch over label keys.
      /// </summary>
      private IList Fields
      {
         get { return m_fields; }
      }

      private IFeatureManager FeatureManager
      {
         get { return m_featureManager; }
      }

      #endregion
   }
}
