/*
 * Builds editor field definitions for domain schema fields and the commands and reflection-driven
 * actions that edit the support elements they point to. The public IField overload builds simple
 * types directly and forwards reference, support-reference and real fields into the IDomainField
 * overload chain, which ends in the seven-argument method. Text, real and support-reference fields
 * first ask the private overload, which loads a schema-named assembly, obtains an action factory
 * through the application model's generic GetActionFactory and returns what the action's Execute
 * builds; otherwise built-in definitions are used. Non-standard field types get their read-only
 * flag from the associated-action dictionary. Support-element commands commit the editor and call
 * EditComponentElement, which runs a similar action and writes the returned id back into the
 * editor.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.Library
{
    /// <summary>
    /// Static helper with no fields: every call works only from its arguments, the current project
    /// reached through them, and the associated-action dictionaries that field and element types
    /// return.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope = "")]
    public static class GenericFieldDefinitionFactory
    {
        /// <summary>
        /// Builds a subset of choiceList ordered by values rather than by choiceList: for each
        /// entry in values it takes the first choice whose Value unboxes to that int. Example:
        /// values {3, 1, 9} against choices with Values 1, 2, 3 gives [choice 3, choice 1]; 9 has
        /// no match and is skipped, and a number repeated in values adds its choice twice. Each
        /// choice inspected must be a DictionaryEntryEx whose Value is a boxed int, or the casts
        /// throw.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "g+1")]
        public static IList FilterRoughnessList(IList choiceList, int[] values)
        {
            IList rList = new System.Collections.ArrayList();

            for (int i = 0; i < values.Length; i++)
            {
                for (int j = 0; j < choiceList.Count; j++)
                {
                    if ((int)((DictionaryEntryEx)choiceList[j]).Value == values[i])
                    {
                        rList.Add(choiceList[j]);
                        // Stops at the first match, so when several choices share a Value only the
                        // earliest one is ever taken.
                        break;
                    }
                }
            }

            return rList;
        }

        /// <summary>
        /// Returns zero or one command for editing the support element a field points to. Fields
        /// that are Referenced and implement IReferenceField always get one; any other field gets
        /// one only when its type's associated-action dictionary marks an action that edits a
        /// support element of a type present in the current project. Each command commits the
        /// editor model and then calls EditComponentElement, with the element id taken from
        /// elementIDDelegate when the command runs, not when it is built.
        /// </summary>
        public static CommandItemCollection NewSupportElementReferenceCommands(IField field, IApplicationModel applicationModel,  ElementIdDelegate elementIDDelegate, IElementEditorModel editorModel)
        {
            CommandItemCollection rResult = new CommandItemCollection();

            // Only fields that are both Referenced and IReferenceField take this path; every other
            // field falls through to the dictionary lookup below.
            if (field.FieldDataType == FieldDataType.Referenced && field is IReferenceField)
            {
                IReferenceField referenceField = (IReferenceField)field;
                // The command's caption is the localized editSelectSupportElement text with the
                // label of the element type this field references inserted.
                IElementType referenceElementType = ((IDomainField)field).FieldType.GetReferenceElementType();

                ICommandItem commandItem = new CommandItem(TextManager.Current["editSelectSupportElement", referenceElementType.Label],
                    new EditComponentCommand(field as IReferenceField,
                    arg =>
                    {
                        // Commit runs before EditComponentElement, which reads the element's
                        // current reference value through ReferenceField rather than through the
                        // editor model.
                        editorModel.Commit();
                        // arg is cast to IDomainField, so whatever EditComponentCommand hands to
                        // this action must implement it; the element id comes from the delegate at
                        // execution time.
                        EditComponentElement(applicationModel, editorModel as IDomainElementEditorModel, (IDomainField)arg, elementIDDelegate()); 
                    }));
                rResult.Add(commandItem);
            }
            else
            {
                // Both names are out values of GetAssociatedAction; only the dictionary is used in
                // this branch.
                string assemblyName = string.Empty;
                string methodName = string.Empty;

                IDictionary<string, string> dictionary;

                (field as IDomainField).FieldType.GetAssociatedAction(out assemblyName, out methodName, out dictionary);

                // Both flag keys must be present. A value that Boolean.Parse rejects (anything
                // other than true or false, case-insensitive, with surrounding whitespace allowed)
                // is swallowed by the empty catch and leaves the flag false, so no command is
                // produced.
                if (dictionary != null && dictionary.ContainsKey("HasActionDefined") && dictionary.ContainsKey("EditsSupportElement"))
                {
                    bool hasActionDefined = false;

                    try
                    {
                        hasActionDefined = Boolean.Parse(dictionary["HasActionDefined"]);
                    }
                    catch { }

                    if (hasActionDefined)
                    {
                        bool editsSupportElement = false;

                        try
                        {
                            editsSupportElement = Boolean.Parse(dictionary["EditsSupportElement"]);
                        }
                        catch { }

                        // ReferencedElementType holds the name of the support element type to
                        // edit; without that key no command is built.
                        if (editsSupportElement && dictionary != null && dictionary.ContainsKey("ReferencedElementType"))
                        {
                            string referencedElementType = dictionary["ReferencedElementType"];

                            // The lookup goes through the current project's data set, so
                            // applicationModel must be an IDomainApplicationModel whose current
                            // project is an IDomainProject.
                            IDomainProject domainProject = ((applicationModel as IDomainApplicationModel).ProjectManager.CurrentProject) as IDomainProject;
                            IDomainDataSet domainDataSet = (domainProject).DomainDataSet;

                            // Checked first so that a type name this data set does not know yields
                            // no command.
                            if (domainDataSet.DomainDataSetType().SupportElementTypeExists(referencedElementType))
                            {
                                IElementType elementType = domainDataSet.DomainDataSetType().SupportElementType(referencedElementType);

                                ICommandItem commandItem = new CommandItem(TextManager.Current["editSelectSupportElement", elementType.Label],
                                    new EditComponentCommand(field as IReferenceField,
                                    arg =>
                                    {
                                        // Unlike the direct-reference command, this action ignores
                                        // arg and passes the captured field, which is what sends
                                        // EditComponentElement into its dictionary branch for a
                                        // field that is not an IReferenceField.
                                        editorModel.Commit();
                                        EditComponentElement(applicationModel, editorModel as IDomainElementEditorModel, (IDomainField)field, elementIDDelegate());
                                    }));
                                rResult.Add(commandItem);
                            }
                        }
                    }
                }
            }
            
            // Empty rather than null when neither path applies, so callers can iterate the result
            // without a null check.
            return rResult;
        }

        /// <summary>
        /// Shortcut with no active solver; see the five-argument overload below.
        /// </summary>
        public static IFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, NumericPresentationManager npm, IProject project, IField field)
        {
            return NewDomainFieldDefinition(editorModel, npm, project, field, null);
        }

        /// <summary>
        /// Entry point for plain IField values. Boolean, text, integer and date-time fields get a
        /// DomainFieldDefinition with a fixed initial value (null, empty string, 0, or the current
        /// time) instead of the field's DefaultValue and without any read-only handling. Enumerated
        /// fields go to the choice factory, reference, support-reference and real fields are
        /// forwarded to the IDomainField overloads, and any other data type gives null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "case statement enforces non-null argument")]
        public static IFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, NumericPresentationManager npm, IProject project, IField field, string activeSolver)
        {
            switch (field.FieldDataType)
            {
                case FieldDataType.Boolean:
                    return new DomainFieldDefinition(editorModel, field, field.Name, null);
                case FieldDataType.Text:
                case FieldDataType.LongText:
                    return new DomainFieldDefinition(editorModel, field, field.Name, string.Empty);
                case FieldDataType.Integer:
                    return new DomainFieldDefinition(editorModel, field, field.Name, 0);
                case FieldDataType.Referenced:
                case FieldDataType.SupportReference:
                    // The argument's static type IDomainField selects the commands overload, so
                    // this null is the command list, not a solver name.
                    return NewDomainFieldDefinition(editorModel, npm, project, field as IDomainField, null); 
                case FieldDataType.DateTime:
                    return new DomainDateTimeFieldDefinition(editorModel, field, field.Name, DateTime.Now);
                case FieldDataType.Enumerated:
                    bool isStandard = false;
                    // Fields that are not IDomainField have no field type to ask, so they are
                    // passed to the choice factory as non-standard.
                    if (field is IDomainField)
                    {
                        isStandard = ((IDomainField)field).FieldType.IsStandardType;
                    }
                    return ChoiceFieldDefinitionFactory.New(field.Name, editorModel, (IEnumeratedField)field, isStandard, activeSolver);
                case FieldDataType.Real:
                    // An empty collection, not null, is passed; the Real branch of the target
                    // overload never reads the commands.
                    return NewDomainFieldDefinition(editorModel, npm, project, field as IDomainField, new CommandItemCollection());
                default:
                    return null;
            }
        }

        /// <summary>
        /// Adds a null active solver and continues down the overload chain.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
        public static IFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, NumericPresentationManager npm, IProject project, IDomainField field, CommandItemCollection commands)
        {
            return NewDomainFieldDefinition(editorModel, npm, project, field, commands, null);
        }

        /// <summary>
        /// Adds showNoneChoice = false; the seven-argument overload does the work.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "case statement enforces non-null argument")]
        public static IFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, NumericPresentationManager npm, IProject project, IDomainField field, CommandItemCollection commands, string activeSolver)
        {
            return NewDomainFieldDefinition(editorModel, npm, project, field, commands, activeSolver, false);
        }

        /// <summary>
        /// Builds the definition for a domain field by data type. Boolean, integer, date-time and
        /// enumerated fields are built directly from the field; text, real and support-reference
        /// fields first try the schema-defined action in the private overload and fall back to
        /// built-in definitions. Every case except Referenced and SupportReference passes its
        /// result through ApplySUDAState, so only those two ignore SUDA_IsReadOnly. Commands are
        /// attached in list order for enumerated fields and in reverse order for reference fields;
        /// other cases ignore them.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "case statement enforces non-null argument")]
        public static IFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, NumericPresentationManager npm, IProject project, IDomainField field, CommandItemCollection commands, string activeSolver, bool showNoneChoice)
        {
            IFieldDefinition rResult = null;

            switch (field.FieldDataType)
            {
                case FieldDataType.Boolean:
                    // DefaultValue is read through IEditField, so a Boolean field must implement
                    // that interface or the cast throws.
                    return ApplySUDAState(field, new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue));
                case FieldDataType.Text:
                case FieldDataType.LongText:
                    // A schema action may supply a custom text definition; null means there is no
                    // usable action or it produced no field definition, and the plain definition
                    // with the default value is used.
                    IDomainFieldDefinition domainFieldDefinition = NewDomainFieldDefinition(editorModel, project, field);
                    if (domainFieldDefinition == null)
                    {
                        domainFieldDefinition = new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue);
                    }
                    return ApplySUDAState(field, domainFieldDefinition);
                case FieldDataType.Integer:
                    return ApplySUDAState(field, new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue));
                case FieldDataType.DateTime:
                    return ApplySUDAState(field, new DomainDateTimeFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue));
                case FieldDataType.Enumerated:
                    bool isStandard = false;
                    if (field != null)
                    {
                        isStandard = field.FieldType.IsStandardType;
                    }
                    // The field is passed as IEnumeratedField, so an Enumerated field must
                    // implement that interface.
                    IFieldDefinition fieldDefinition = ChoiceFieldDefinitionFactory.New(field.Name, editorModel, (IEnumeratedField)field, isStandard, activeSolver);

                    // Commands are appended in list order after any extra commands the choice
                    // factory already put on the definition.
                    if ((commands != null) && (commands.Count > 0))
                    {
                        for (int i = 0; i < commands.Count; i++)
                        {
                            fieldDefinition.ExtraEditCommands.Add(commands[i]);
                        }
                    }
                    return ApplySUDAState(field, fieldDefinition);
                case FieldDataType.Real:
                    // If the action returns a CollectionDomainFieldDefinition that has extra
                    // commands, that definition is dropped and a UnitizedDomainFieldDefinition
                    // carrying the same commands takes its place. A collection definition without
                    // commands, or any other non-null result, is kept exactly as returned.
                    IDomainFieldDefinition tempDefinition = NewDomainFieldDefinition(editorModel, project, field);
                    if ((tempDefinition is CollectionDomainFieldDefinition) && (tempDefinition.ExtraEditCommands.Count > 0))
                    {
                        // The numeric formatter is looked up in npm by the field type's
                        // NumericFormatterName; the same lookup is used in each unitized branch
                        // below.
                        UnitizedDomainFieldDefinition tempResult =
                            new UnitizedDomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue,
                                                              npm[field.FieldType.NumericFormatterName]);
                        for (int i = 0; i < tempDefinition.ExtraEditCommands.Count; i++)
                        {
                            tempResult.ExtraEditCommands.Add(tempDefinition.ExtraEditCommands[i]);
                        }
                        tempDefinition = tempResult;
                    }
                    else if (tempDefinition == null)
                    {
                        // Fields that are not IEditField have no DefaultValue, so their unitized
                        // definition starts at 0.0.
                        if (field is IEditField)
                        {
                            tempDefinition =
                                new UnitizedDomainFieldDefinition(editorModel, field, field.Name,
                                                                  ((IEditField) field).DefaultValue,
                                                                  npm[field.FieldType.NumericFormatterName]);
                        }
                        else
                        {
                            tempDefinition =
                                new UnitizedDomainFieldDefinition(editorModel, field, field.Name, 0.0,
                                                                  npm[field.FieldType.NumericFormatterName]);
                        }
                    }
                    return ApplySUDAState(field, tempDefinition);
                case FieldDataType.Referenced:
                    // Fields that are not IReferenceField skip this block and get the plain
                    // definition at the end of the case.
                    if (field is IReferenceField)
                    {
                        // The field is rewrapped according to its concrete kind. The tests run in
                        // order, so a field that matches more than one takes the first wrapper,
                        // and a field that matches none keeps its original object.
                        if (field is IDomainElementField)
                        {
                            field = new DomainReferenceField(field as IEditField);
                        }
                        else if (field is ISupportElementField)
                        {
                            field = new SupportReferenceField(field as IEditField);
                        }
                        else if (field is CollectionReferenceFieldBase)
                        {
                            field = new CollectionReferenceField(field as IEditField);    
                        }
                        IReferenceField referenceField = (IReferenceField)field;
                        // The referenced element type decides the presentation: support element
                        // types use the choice factory with a none entry, domain element types use
                        // the single-item choices delegate further down.
                        IElementType referencedElementType = field.FieldType.GetReferenceElementType();
                        if (referencedElementType is ISupportElementType)
                        {
                            // The none entry built here carries the value 0, while the
                            // domain-element path below uses DBNull.Value for the same caption.
                            var choiceFieldDefinition = (ChoiceDomainFieldDefinition)ChoiceFieldDefinitionFactory.New(field.Name, editorModel, field, referenceField.ReferencedElementManager, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key), project.Options.ElementIdentifierFormat);
                            if (showNoneChoice)
                            {
                                // With showNoneChoice the factory's choices delegate is replaced
                                // by one that builds a new wrapper over the referenced element
                                // manager on every call.
                                choiceFieldDefinition.ChoicesDelegate = delegate(IFieldDefinition fieldDefinition, int id)
                                {
                                    var referenceElementManagerWrapper = new ModelingElementManagerWrapper(referenceField.ReferencedElementManager, true, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key), project.Options.ElementIdentifierFormat);
                                    return referenceElementManagerWrapper.AvailableChoices(fieldDefinition, id);
                                };
                            }
                            if (commands != null)
                            {
                                // Commands are added from last to first: a list [A, B, C] ends up
                                // in ExtraEditCommands as C, B, A.
                                for (int i = commands.Count - 1; i > -1; i--)
                                {
                                    choiceFieldDefinition.ExtraEditCommands.Add(commands[i]);
                                }
                            }
                            return choiceFieldDefinition;
                        }

                        // Domain element references become a pick-only choice list that displays
                        // each entry's Key and stores its Value.
                        ChoiceDomainFieldDefinition domRefFieldDef = null;
                        if (field is IEditField)
                        {
                            domRefFieldDef = new ChoiceDomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue);
                        }
                        else
                        {
                            domRefFieldDef = new ChoiceDomainFieldDefinition(editorModel, field, field.Name, 0);
                        }
                        domRefFieldDef.ChoiceDisplayMember = "Key";
                        domRefFieldDef.ChoiceValueMember = "Value";
                        domRefFieldDef.PickOnly = true;
                        domRefFieldDef.ChoicesDelegate =
                            delegate(IFieldDefinition fieldDefinition, int id)
                                {
                                    // Called with an element id; returns either a single none
                                    // entry or the choices offered by a wrapper limited to the
                                    // element currently referenced.
                                    IList retValue = new ArrayList();

                                    // The stored reference is read through the definition's
                                    // attribute, so fieldDefinition must be a
                                    // DomainFieldDefinition.
                                    ReferenceField fieldval = new ReferenceField(((DomainFieldDefinition)fieldDefinition).GetAttribute());
                                    int index = (int)fieldval.GetValue(id);

                                    // An index of 0 or below, or an id the data set no longer
                                    // contains, shows only the none entry. Example: index 0 gives
                                    // [none]; an existing index 42 gives the wrapper's choices
                                    // over the collection {42}.
                                    if ((index < 1) ||
                                        ((index > 0) && (!((IDomainProject)project).DomainDataSet.Exists(index))))
                                    {
                                        retValue.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], DBNull.Value, DictionaryEntryExStringType.Key));
                                    }

                                    else
                                    {
                                        IDomainProject domainProject = (IDomainProject) project;
                                        // The referenced element's type id picks the domain
                                        // element manager that supplies the entry.
                                        IDomainElementManager domainElementManager =
                                            domainProject.DomainDataSet.DomainElementManager(
                                                domainProject.DomainDataSet.DomainElementTypeID(index));

                                        // The wrapper is built over a collection holding only the
                                        // referenced id.
                                        ModelingElementManagerWrapper elementManagerWrapper =
                                            new ModelingElementManagerWrapper(new HmIDCollection(new[] {index}),
                                                                              domainElementManager, true, null,
                                                                              project.Options.
                                                                                  ElementIdentifierFormat);

                                        if (showNoneChoice)
                                        {
                                            // The showNoneChoice variant replaces the wrapper just
                                            // built, passing false and a none entry valued
                                            // DBNull.Value instead of true and null.
                                            elementManagerWrapper =
                                                new ModelingElementManagerWrapper(new HmIDCollection(new[] {index}),
                                                                                  domainElementManager, false,
                                                                                  new DictionaryEntryEx(
                                                                                      TextManager.Current["noneWithBrackets"],
                                                                                      DBNull.Value,
                                                                                      DictionaryEntryExStringType.
                                                                                          Key),
                                                                                  project.Options.
                                                                                      ElementIdentifierFormat);
                                        }

                                        return elementManagerWrapper.AvailableChoices(fieldDefinition, id);
                                    }

                                    // Reached only on the none path; the other path returns from
                                    // inside the else.
                                    return retValue;
                                };

                        // Reverse order again, as in the support-element branch above.
                        if (commands != null)
                        {
                            for (int i = commands.Count - 1; i > -1; i--)
                            {
                                domRefFieldDef.ExtraEditCommands.Add(commands[i]);
                            }
                        }

                        return domRefFieldDef;
                    }
                    // Referenced fields that are not IReferenceField get a plain definition
                    // holding their default value.
                    return new DomainFieldDefinition(editorModel, field, field.Name, ((IEditField)field).DefaultValue);
                case FieldDataType.SupportReference:
                    // Support-reference definitions come first from the schema action. When none
                    // is produced, a generic collection table definition is created instead,
                    // except for result fields, which get null.
                    rResult = NewDomainFieldDefinition(editorModel, project, field);
                    if ((rResult == null) && !(field is IResultField))
                    {
                        // Reports the fallback on the console before the generic definition is
                        // created.
                        Console.WriteLine(field.Name +
                                          " could not be automatically created based on schema settings.  Parameters may be missing.");

                        rResult = new CollectionDomainFieldDefinition(field.Name, typeof (GenericCollectionTableEditorModel), editorModel, npm, field, new CollectionEventArgs(project.ProjectManager.ApplicationModel));
                    }
                    return rResult;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the same object it was given. Standard field types are left as they are; for
        /// other types ReadOnly is set from the field's SUDA_IsReadOnly setting, which requires the
        /// definition to derive from FieldDefinitionBase.
        /// </summary>
        private static IFieldDefinition ApplySUDAState(IDomainField field, IFieldDefinition domainFieldDefinition)
        {
            if (field.FieldType.IsStandardType)
            {
                return domainFieldDefinition;
            }
            ((FieldDefinitionBase)domainFieldDefinition).ReadOnly = GetSUDAReadOnly(field);
            return domainFieldDefinition;
        }

        /// <summary>
        /// Reads SUDA_IsReadOnly from the field type's associated-action dictionary. A null
        /// dictionary, a missing key, or text that bool.TryParse rejects all give false, so only a
        /// value that parses as true makes the field read-only.
        /// </summary>
        public static bool GetSUDAReadOnly(IDomainField field)
        {
            string modelName, methodName;
            IDictionary<string, string> dictionary = new Dictionary<string, string>();
            field.FieldType.GetAssociatedAction(out modelName, out methodName, out dictionary);
            if (dictionary != null && dictionary.ContainsKey("SUDA_IsReadOnly"))
            {
                bool suda_IsReadOnly = false;
                if (bool.TryParse(dictionary["SUDA_IsReadOnly"], out suda_IsReadOnly))
                {
                    return suda_IsReadOnly;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the schema-defined action that edits a support element for one element and returns
        /// the id it produced, or 0 when nothing ran. For reference fields the action receives the
        /// field's stored value; for other fields it receives the value of the associated field
        /// named in the dictionary, or -2 when that field is missing or read-only. The action type
        /// is found in the named action assembly, through Type.GetType, or in the product dll in
        /// the preferred directory, and is reached through the application model's generic
        /// GetActionFactory method.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope = "")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "networkDataSet")]
        public static int EditComponentElement(IApplicationModel applicationModel, IDomainElementEditorModel editorModel, IDomainField field, int elementID)
        {
            // Collection references accept element ids from 0 up, element references need 1 or
            // more; below that the call returns 0 without running anything.
            if (field is CollectionReferenceField || field is CollectionReferenceFieldBase)
            {
                if (elementID < 0)
                {
                    return 0;
                }
            }

            if (field is DomainElementReferenceFieldBase || field is SupportElementReferenceFieldBase)
            {
                if (elementID < 1)
                {
                    return 0;
                }
            }

            ISupportElementType elementType = null;
            string tempAssemblyName;
            string tempMethodName;

            IDictionary<string, string> dictionary = new Dictionary<string, string>();
            IDictionary<string, string> lastDictionary = null;

            // -2 is what the action receives when no current reference value could be read; the
            // write-back test newId > -2 further down uses the same bound.
            int refFieldVal = -2;
            if (field is IReferenceField)
            {
                // The cast expects a reference field to point at a support element type; any other
                // element type makes it throw.
                elementType = (ISupportElementType)field.FieldType.GetReferenceElementType();
                ReferenceField fieldval = new ReferenceField((IEditField)field);
                refFieldVal = (int) fieldval.GetValue(elementID);
            }
            else
            {
                // Non-reference fields go on only when both flag keys are present (their values
                // are not parsed here), and then ReferencedElementType and AssociatedFieldName
                // must also exist or the dictionary indexers throw.
                field.FieldType.GetAssociatedAction(out tempAssemblyName, out tempMethodName, out lastDictionary);
                if (lastDictionary != null && lastDictionary.ContainsKey("HasActionDefined") && lastDictionary.ContainsKey("EditsSupportElement"))
                {
                    string referencedElementType = lastDictionary["ReferencedElementType"];
                    elementType = ((applicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet.DomainDataSetType().SupportElementType(referencedElementType);

                    string associatedFieldName = lastDictionary["AssociatedFieldName"];
                    IDomainFieldDefinition refFieldDef = (IDomainFieldDefinition)editorModel.FieldDefinitionNamed(associatedFieldName);
                    // The associated field's value is passed only when its definition exists and
                    // is editable for this element.
                    if (refFieldDef != null && refFieldDef.GetReadOnly(elementID) == false)
                    {
                        refFieldVal = (int)refFieldDef.GetValue(elementID);
                    }
                    else
                    {
                        refFieldVal = -2;
                    }
                }
            }
            // Reaching this line requires elementType to be set, which happens for reference
            // fields and for fields whose dictionary has both flag keys.
            elementType.GetAssociatedAction(out tempAssemblyName, out tempMethodName, out dictionary);
            // tempAssemblyName is used below as the type name passed to GetType; it and the method
            // name must both be non-empty.
            if (String.IsNullOrEmpty(tempAssemblyName) || String.IsNullOrEmpty(tempMethodName))
            {
                return 0;
            }
            Type actionType = null;

            IDomainProject project = ((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject as IDomainProject;

            IDataSourceConnection dataSource = project.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

            // A non-empty ActionAssemblyName names a dll in the preferred directory, and the
            // action type is then looked up inside that assembly only.
            if (dictionary.ContainsKey("ActionAssemblyName") && !String.IsNullOrEmpty(dictionary["ActionAssemblyName"]))
            {
                string assemblyName = dictionary["ActionAssemblyName"];
                string path = Path.Combine(GetPreferredPath(dataSource), assemblyName + ".dll");

                Assembly assembly = Syrofen.Support.Library.ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(path);
                actionType = assembly.GetType(tempAssemblyName);

            }
            else
            {
                // Type.GetType resolves the name from the calling assembly and the core library,
                // or from an assembly-qualified name. Failing that, the product dll in the
                // preferred directory is loaded and searched, and failure at either step returns
                // 0.
                actionType = Type.GetType(tempAssemblyName);
                if (actionType == null)
                {
                    string path = Path.Combine(GetPreferredPath(dataSource),
                                               "Syrofen.StormSewerProduct.dll");

                    Assembly assembly = Syrofen.Support.Library.ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(path);
                    if (assembly != null)
                    {
                        actionType = assembly.GetType(tempAssemblyName);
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

            // GetActionFactory is looked up by name on the application model's runtime type; if it
            // is absent the call returns 0.
            MethodInfo genericMethod = applicationModel.GetType().GetMethod("GetActionFactory");

            if (genericMethod != null)
            {
                // The generic method is closed over the resolved action type and invoked with no
                // arguments to obtain the factory.
                genericMethod = genericMethod.MakeGenericMethod(new Type[]{actionType});
                object actionfactory = genericMethod.Invoke(applicationModel, new object[]{});

                if (actionfactory != null)
                {
                    // Only an overload taking exactly one int matches; it receives refFieldVal.
                    MethodInfo actionFactoryMethod = actionfactory.GetType().GetMethod(tempMethodName, new Type[] { typeof(int) });
                    if (actionFactoryMethod != null)
                    {
                        object actionfactoryresult = actionFactoryMethod.Invoke(actionfactory, new object[]{refFieldVal});
                        if (actionfactoryresult != null)
                        {
                            // The object the factory returns must expose a parameterless Execute;
                            // a result from it that is not an int ends in 0.
                            object returnvalue = actionfactoryresult.GetType().GetMethod("Execute").Invoke(actionfactoryresult, new object[]{});
                            if (returnvalue is int)
                            {
                                int newId = Convert.ToInt32(returnvalue);

                                // Write-back needs a value above -2, an IEditField and an editor
                                // model. Example: Execute returns 17 for a reference field, so
                                // that field's definition is set to 17 for elementID and 17 is
                                // returned; a return of -2 is still returned, but nothing is
                                // written.
                                if (newId > -2 && field is IEditField && editorModel != null)
                                {
                                    if (field is IReferenceField)
                                    {
                                        IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)editorModel.FieldDefinitionNamed(field.Name);
                                        if (fieldDef != null)
                                        {
                                            fieldDef.SetValue(elementID, newId);
                                        }
                                    }
                                    else
                                    {
                                        // For non-reference fields the id goes into the associated
                                        // field, and only when that definition is editable and of
                                        // Referenced data type.
                                        string associatedFieldName = lastDictionary["AssociatedFieldName"];
                                        IDomainFieldDefinition refFieldDef = (IDomainFieldDefinition)editorModel.FieldDefinitionNamed(associatedFieldName);
                                        if (refFieldDef != null && refFieldDef.GetReadOnly(elementID) == false && refFieldDef.FieldDataType == FieldDataType.Referenced)
                                        {
                                            refFieldDef.SetValue(elementID, newId);
                                        }
                                    }
                                }
                                return newId;
                            }
                        }
                    }
                }
            }
            // A missing factory, factory method or action result ends here with 0.
            return 0;
        }


        /// <summary>
        /// Returns false for every field name.
        /// </summary>
        public static bool SupportsAutoSet(string fieldName)
        {
            return false;
        }

        /// <summary>
        /// Passes its arguments through to the form model constructor, which takes the collection
        /// definition's Name first and the reporting definition last.
        /// </summary>
        private static Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel NewCollectionFormModelElementInfo(CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdReporting, string helpID, IElementEditorModel aeditormodel, IApplicationModel aapplicationmodel, int aintElementId, int aintElementTypeId)
        {
                return new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel(collectionfielddefinition.Name, aeditormodel, collectionfielddefinition, helpID, aintElementId, aintElementTypeId, acfdReporting);
        }

        /// <summary>
        /// Reads the element's collection list, has the table editor model held in the definition's
        /// Value commit a sorted copy, and stores that copy back on the field. A null or empty
        /// sorted result leaves the stored value as it was; storing requires the field to be an
        /// IEditField.
        /// </summary>
        private static void SortCollectionAndStore(int aintElementId, SortOrder asortorder, IField acollectionfield, CollectionDomainFieldDefinition acollectionfielddefinition)
        {
            ICollectionFieldListManager cfl = (ICollectionFieldListManager)acollectionfield.GetValue(aintElementId);
            ICollectionFieldListManager cfl_Sorted = ((SelectableCollectionElementTableEditorModelBase)acollectionfielddefinition.Value).CommitSortedCollection(cfl, asortorder);

            if ((cfl_Sorted != null) && (cfl_Sorted.Count > 0))
            {
                ((IEditField)acollectionfield).SetValue(aintElementId, cfl_Sorted);
            }
        }

        /// <summary>
        /// Same as the overload above, with the table editor model supplied directly instead of
        /// taken from a definition's Value.
        /// </summary>
        private static void SortCollectionAndStore(int aintElementId, SortOrder asortorder, IField acollectionfield, SelectableCollectionElementTableEditorModelBase acollectiontable, int aintPosition)
        {
            ICollectionFieldListManager cfl = (ICollectionFieldListManager)acollectionfield.GetValue(aintElementId);
            ICollectionFieldListManager cfl_Sorted = acollectiontable.CommitSortedCollection(cfl, asortorder);

            if ((cfl_Sorted != null) && (cfl_Sorted.Count > 0))
            {
                ((IEditField)acollectionfield).SetValue(aintElementId, cfl_Sorted);
            }
        }

        /// <summary>
        /// Maps one collection name to a fixed help id; every other name gives an empty string.
        /// </summary>
        private static string GetHelpID(string name)
        {
            if (name == "CyclicTimeElevationCurve")
            {
                return "35014";
            }
            return string.Empty;
        }

        /// <summary>
        /// Chooses the directory that action assemblies are loaded from: for a GenericDataSource,
        /// the folder of its expected schema version file; otherwise the folder of the executing
        /// assembly. Both names pass through Uri.LocalPath, which turns a file URI such as the one
        /// CodeBase returns into an ordinary path.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.IO.Path.GetDirectoryName(System.String)")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Uri.#ctor(System.String)")]
        private static string GetPreferredPath(IDataSourceConnection datasource)
        {
            if (datasource is GenericDataSource)
            {
                return Path.GetDirectoryName(new Uri(((GenericDataSource)datasource).ExpectedSchemaVersionFileName).LocalPath);
            }
            else
            {
                Assembly gdsAssembly = Assembly.GetExecutingAssembly();
                return Path.GetDirectoryName(new Uri(gdsAssembly.GetName().CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// Asks a field type's schema-defined action to build the field definition. It goes on only
        /// when the associated action names a type and a method and the dictionary has a non-empty
        /// ActionAssemblyName; that dll is loaded from the preferred path, GetActionFactory is
        /// closed over the named type, the factory method taking an editor model and a domain field
        /// is invoked, and Execute's result is returned when it is an IDomainFieldDefinition. Any
        /// other outcome returns null, which the callers answer with a built-in definition or, for
        /// result fields, null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", MessageId = "0", Justification = "This function uses reflection.  If new hydraulic modules are added, this module will not be recompiled, but they will contain extra functionality that a library may or may not support.  This needs to be a try - catch block to guard against problems.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.IO.Path.Combine(System.String,System.String)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static IDomainFieldDefinition NewDomainFieldDefinition(IDomainElementEditorModel editorModel, IProject project, IDomainField field)
        {
            string assemblyName;
            string methodName;
            IDictionary<string, string> dictionary = null;

            field.FieldType.GetAssociatedAction(out assemblyName, out methodName, out dictionary);

            IDomainFieldDefinition rResult = null;
            // Unlike EditComponentElement, there is no Type.GetType or product-dll fallback:
            // without ActionAssemblyName the result is null.
            if (!String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(methodName))
            {
                // The dictionary is read here, so a field type that names an action must also
                // supply a dictionary.
                string actionAssemblyName = dictionary.ContainsKey("ActionAssemblyName") ? dictionary["ActionAssemblyName"] : null;

                if (!string.IsNullOrEmpty(actionAssemblyName))
                {
                    IDataSourceConnection dataSource = (((IDomainProject)project).DomainDataSet.DomainDataSetManager.DataSource) as IDataSourceConnection;
                    string path = Path.Combine(GetPreferredPath(dataSource), actionAssemblyName + ".dll");

                    Assembly assembly = Syrofen.Support.Library.ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(path);
                    if (assembly != null)
                    {
                        // assemblyName holds the type name looked up inside the loaded assembly.
                        Type actionType = assembly.GetType(assemblyName);

                        MethodInfo genericMethod = project.ProjectManager.ApplicationModel.GetType().GetMethod("GetActionFactory");
                        if (genericMethod != null)
                        {
                            genericMethod = genericMethod.MakeGenericMethod(new Type[] { actionType });

                            if (genericMethod != null)
                            {
                                object actionfactory = genericMethod.Invoke(project.ProjectManager.ApplicationModel, new object[] { });

                                if (actionfactory != null)
                                {
                                    // The factory method must take exactly an
                                    // IDomainElementEditorModel and an IDomainField, in that
                                    // order.
                                    MethodInfo actionFactoryMethod = actionfactory.GetType().GetMethod(methodName, new Type[] { typeof(IDomainElementEditorModel), typeof(IDomainField) });
                                    if (actionFactoryMethod != null)
                                    {
                                        object actionfactoryresult = actionFactoryMethod.Invoke(actionfactory, new object[] { editorModel, field });
                                        object returnvalue = actionfactoryresult.GetType().GetMethod("Execute").Invoke(actionfactoryresult, new object[] { });

                                        if (returnvalue is IDomainFieldDefinition)
                                        {
                                            rResult = (IDomainFieldDefinition)returnvalue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rResult;
        }
    }
}
