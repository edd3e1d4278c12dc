/*
 * Builds the editor field definitions for the gutter, lateral, conduit and pump fields of a storm
 * sewer element table, and works out the read-only state of generic fields. Each
 * New...FieldDefinition method switches on the field name and creates a pick-only choice
 * definition whose choices delegate rebuilds the list for each element id. It also hooks ValueSet
 * handlers and, for some cases, read-only delegates, and returns null for any name it does not
 * handle. When a case builds support-element reference commands, they are appended to the
 * definition's ExtraEditCommands after the switch. The two read-only methods clear the shared
 * FieldNameToEnumValueMap and SubEnumFieldNameIsVisibleMap, then run the same filter chain, whose
 * negated result is returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.EditorModel.Domain;

using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;


namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
	/// <summary>
	/// Storm Sewer implementation of DomainElementEditorModelBase.
	/// </summary>
	public abstract partial class GenericStormSewerDomainElementEditorModelBase :
		SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel, IReportEditorModelEx, IGlobalEditableEditorModel
	{		
		#region Gutter field
		/// <summary>
		/// Creates gutter Field Definition.
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Return GutterField, other fields by using CreateFieldDefiniation method.</returns>
		private IFieldDefinition NewGutterFieldDefinition(IField field)
		{
			// Remains null for any field name that no case matches, and that null is what the
			// method returns.
			IFieldDefinition gutterFd = null;
			// Only the catalog gutter ID case fills this, so only that definition gets the extra
			// reference commands.
			CommandItemCollection gutterSupportRef = null;

			switch (field.Name)
			{
				#region catalog gutter_membership
				case "Physical_GutterMaterial":
					// The gutter material list comes from HandleGutterMaterialList, and
					// PhysicalGutterMaterial_ValueSet runs after a value is set.
					gutterFd = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);

					((ChoiceDomainFieldDefinition)gutterFd).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)gutterFd).ChoiceValueMember = "Value";
					((ChoiceDomainFieldDefinition)gutterFd).PickOnly = true;
					((ChoiceDomainFieldDefinition)gutterFd).ChoicesDelegate = new ChoicesDelegate(HandleGutterMaterialList);

					((FieldDefinitionBase)gutterFd).ValueSet += new EventHandler(PhysicalGutterMaterial_ValueSet);
					break;

				#region gutter link catalog membership
				case "GutterLinkGutterType":
					// The choices are rebuilt from the enumerated Physical GutterLinkGutterType
					// field on each call, so they follow the current product and solver state
					// rather than a cached list.
					gutterFd = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);

					((ChoiceDomainFieldDefinition)gutterFd).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)gutterFd).ChoiceValueMember = "Value";

					((ChoiceDomainFieldDefinition)gutterFd).ChoicesDelegate =
						delegate( IFieldDefinition fieldDefinition, int id )
						{
							return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(
								(IEnumeratedField)DomainElementField("GutterLinkGutterType", "Physical"));
						};

					((ChoiceDomainFieldDefinition)gutterFd).PickOnly = true;
					((FieldDefinitionBase)gutterFd).ValueSet += new EventHandler(HandleGutterLinkGutterType_ValueSet);
					break;

				case "CatalogGutterType_CatalogGutterID":
					// The reference commands and the definition are both built from this wrapped
					// DomainReferenceField, not from the raw field.
					DomainReferenceField inNewField = new DomainReferenceField(field as IEditField);
					gutterSupportRef = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(inNewField, ApplicationModel,
						delegate { return ElementId; }, this);
					gutterFd = new ChoiceDomainFieldDefinition(this, inNewField, inNewField.Name, inNewField.DefaultValue);

					((ChoiceDomainFieldDefinition)gutterFd).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)gutterFd).ChoiceValueMember = "Value";

					((ChoiceDomainFieldDefinition)gutterFd).ChoicesDelegate =
						delegate( IFieldDefinition fieldDefinition, int id )
						{
							// The choices depend on two other values of the same element id: its
							// gutter link type and its GutterShape.
							IField typeField = DomainElementField("GutterLinkGutterType", "Physical");
							IDomainFieldDefinition shapeFieldDef = FieldDefinitionNamed("GutterShape") as IDomainFieldDefinition;
							// The shape is read as an int. A value of 0 or more filters the
							// catalog directly; a negative value takes the exclusion path below.
							int shape = (int)shapeFieldDef.GetValue(id);

							// Only the CatalogGutter link type reaches the catalog. Any other
							// type, and a catalog query with no matches, falls through to the list
							// that holds only the none entry.
							if ((GutterLinkGutterType)typeField.GetValue(id) == GutterLinkGutterType.CatalogGutter)
							{
								ISupportElementManager sem = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
								IField catalogShapeField = sem.SupportElementField("GutterShape");
								FilterContextCollection gutterFilters = new FilterContextCollection();

								// Example: a shape of 2 adds the single filter GutterShape EqualTo
								// 2 on the catalog gutter support elements.
								if (shape >= 0)
								{
									FilterContext fc = new FilterContext(catalogShapeField, ComparisonOperator.EqualTo, shape);
									gutterFilters.Add(fc);
								}
								else
								{
									// The product filter is saved and cleared so the next call
									// lists every GutterShape value, whether or not the active
									// product supports it.
									string filter = Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;

									Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;
									IList supportedChoices = null;
									try
									{
										supportedChoices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(
											(IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"),
											true);
									} 
									finally
									{
										// The finally block puts the saved product filter back
										// even if building the list throws, so the shared data set
										// type is never left with a null filter.
										Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = filter;
									}
									// This second list keeps the product filter and also passes
									// ActiveSolver, so it holds only the shapes usable right now.
									IList availableChoices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(
										(IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"), true, ActiveSolver);

									// Keyed by each choice's int value. A repeated value in
									// availableChoices would make Add throw.
									IDictionary<int, string> lookup = new Dictionary<int, string>(availableChoices.Count);

									for (int i = 0; i < availableChoices.Count; i++)
									{
										DictionaryEntryEx choice = (DictionaryEntryEx) availableChoices[i];
										lookup.Add((int)choice.Value, choice.Key.ToString());
									}

									// Every shape in the full list that is missing from the usable
									// list gets a NotEqualTo filter. Example: full {1,2,3} and
									// usable {1,3} give the single filter GutterShape NotEqualTo
									// 2.
									for (int i = 0; i < supportedChoices.Count; i++)
									{
										DictionaryEntryEx choice = (DictionaryEntryEx) supportedChoices[i];
										if(! lookup.ContainsKey((int)choice.Value) )
										{
											FilterContext fc = new FilterContext(catalogShapeField, ComparisonOperator.NotEqualTo, (int)choice.Value);
											gutterFilters.Add(fc);
										}
									}
								}
								
								// An empty sort collection is passed, so the IDs come back in
								// whatever order the manager returns them.
								HmIDCollection matchedIds = (HmIDCollection)sem.SelectElementIDs(new SortContextCollection(), gutterFilters);
								
								if (matchedIds.Count > 0)
								{
									// The wrapper adds a localized none entry with value 0 ahead
									// of the matched catalog gutters.
									ModelingElementManagerWrapper mew =
										new ModelingElementManagerWrapper(matchedIds, sem, true,
										new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, 0), Project.Options.ElementIdentifierFormat);
									// PreserveOrder is set, and gutterFd is captured, so by the
									// time the delegate runs it refers to this same definition.
									mew.PreserveOrder = true;
									return mew.AvailableChoices(gutterFd, id);
								}
							}

							// The fallback is never empty: it always holds the none entry with
							// value 0.
							IList emptyList = new ArrayList();
							emptyList.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, 0));
							return emptyList;
						};

					((ChoiceDomainFieldDefinition)gutterFd).PickOnly = true;

					((FieldDefinitionBase)gutterFd).ValueSet += new EventHandler(HandleCatalogGutterID_ValueSet);
					break;
				#endregion
				#endregion
			}

			// Reference commands are added one by one, and only when a definition exists and the
			// collection has items.
			if (gutterFd != null && gutterSupportRef != null && gutterSupportRef.Count > 0)
			{
				for (int i = 0; i < gutterSupportRef.Count; i++)
				{
					gutterFd.ExtraEditCommands.Add(gutterSupportRef[i]);
				}
			}
			return gutterFd;
		}

		#endregion
		#region Lateral Field
		/// <summary>
		/// Creates lateral Field Definition.
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Return lateralField, other fields by using GenerateFieldDefiniation method.</returns>
		private IFieldDefinition NewLateralFieldDefinition(IField field)
		{
			// Only Physical_LateralMaterial is handled, and every other name returns null.
			IFieldDefinition lateralFd = null;

			switch (field.Name)
			{
				case "Physical_LateralMaterial":

					// The lateral material uses HandleLateralMaterialList for its pick-only
					// choices and LateralMaterial_ValueSet after edits.
					lateralFd = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);

					((ChoiceDomainFieldDefinition)lateralFd).ChoiceDisplayMember = "Key";
					((ChoiceDomainFieldDefinition)lateralFd).ChoiceValueMember = "Value";
					((ChoiceDomainFieldDefinition)lateralFd).PickOnly = true;
					((ChoiceDomainFieldDefinition)lateralFd).ChoicesDelegate = new ChoicesDelegate(HandleLateralMaterialList);
					
					((FieldDefinitionBase)lateralFd).ValueSet += new EventHandler(LateralMaterial_ValueSet);

					break;
			}
			return lateralFd;

		}
		#endregion
		#region Conduit Field
		/// <summary>
		/// Creates Conduit Field Definition.
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Return conduitField, other fields by using GenerateFieldDefiniation method.</returns>
		private IFieldDefinition NewConduitFieldDefinition(IField field)
		{

			IFieldDefinition fd = null;
			// Filled by the catalog pipe ID and infiltration pattern cases, and appended after the
			// switch.
			CommandItemCollection conduitSupportRef = null;

			switch (field.Name)
			{
				case "Physical_Material":
					ChoiceDomainFieldDefinition materialFieldDefinition = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);
					materialFieldDefinition.ChoiceDisplayMember = "Key";
					materialFieldDefinition.ChoiceValueMember = "Value";
					materialFieldDefinition.PickOnly = true;
					materialFieldDefinition.ChoicesDelegate = new ChoicesDelegate(HandleMaterialList);
					materialFieldDefinition.ValueSet += new EventHandler(PhysicalMaterial_ValueSet);
					// Material is locked for any element whose ConduitType value is
					// CatalogConduit. The check runs per id, so changing the type changes this
					// result without rebuilding the definition.
					materialFieldDefinition.ReadOnlyDelegate = delegate(IFieldDefinition fieldDef, int id)
						{
							IDomainFieldDefinition conduitTypeFieldDef = FieldDefinitionNamed("ConduitType") as IDomainFieldDefinition;
							return (ConduitTypeEnum)conduitTypeFieldDef.GetValue(id) == ConduitTypeEnum.CatalogConduit;
						};
						
					fd = materialFieldDefinition;
					break;
				case "CatalogPipeType_CatalogPipeID":
					// Unlike the gutter case, the commands here are built from the raw field,
					// while the definition uses the wrapped inField.
					conduitSupportRef = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field, ApplicationModel,
						delegate { return ElementId; }, this);

					DomainReferenceField inField = new DomainReferenceField(field as IEditField);

					// The choices come from the catalog conduit support element manager of
					// Project.DomainDataSet, with names shown in the project's identifier format.
					fd = ChoiceFieldDefinitionFactory.New(
						inField.Name,
						this,
						inField,
						Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager),
						Project.Options.ElementIdentifierFormat
						);

					((FieldDefinitionBase)fd).ValueSet += new EventHandler(SectionSizes_ValueSet);
					((FieldDefinitionBase)fd).ReadOnlyDelegate = HandleSectionSizeReadOnly;

					(fd as DomainFieldDefinition).OrderIndex = (field as IDomainField).FieldType.OrderIndex;
					break;

				case "CatalogPipeType_CatalogPipeSize": //for fixed size conduit, the field is set readonly
					// Shares SectionSizes_ValueSet and HandleSectionSizeReadOnly with the catalog
					// pipe ID definition, so both size-related fields react the same way to edits
					// and lock together.
					fd = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);
					
					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(HandleSizes);
					(fd as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(SectionSizes_ValueSet);
					(fd as ChoiceDomainFieldDefinition).ReadOnlyDelegate = HandleSectionSizeReadOnly;

					(fd as DomainFieldDefinition).OrderIndex = (field as IDomainField).FieldType.OrderIndex;
					break;

				case "ConduitType":
					// The material read-only delegate above reads the value of this field, and
					// ConduitType_ValueSet runs after it changes.
					fd = ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField);
					((FieldDefinitionBase)fd).ValueSet += new EventHandler(ConduitType_ValueSet);
					break;

				case "InfPatternLoadType_infPattern":
					IField infPattern = new DomainReferenceField(field as IEditField);
					IReferenceField reference = field as IReferenceField;
					IElementType referenceElementType = (field as IDomainField).FieldType.GetReferenceElementType();
					conduitSupportRef = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field, ApplicationModel,
						delegate { return ElementId; }, this);

					// The definition is built on the wrapped reference field, while the commands
					// use the raw field.
					fd = new ChoiceDomainFieldDefinition(this, infPattern, infPattern.Name, (infPattern as IEditField).DefaultValue);

					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate =
						delegate( IFieldDefinition fieldDefinition, int id )
						{
							// The pick list holds the patterns whose PatternCategory equals 0,
							// plus a localized fixed entry with value 0.
							ISupportElementManager tcurMgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
							IField availablePatternTypeField = tcurMgr.SupportElementField("PatternCategory");
							FilterContextCollection filters = new FilterContextCollection();
							FilterContext fc = new FilterContext(availablePatternTypeField, ComparisonOperator.EqualTo, 0);
							filters.Add(fc);
							HmIDCollection availableIDs = (HmIDCollection)tcurMgr.SelectElementIDs(new SortContextCollection(), filters);
							ModelingElementManagerWrapper mew =
								new ModelingElementManagerWrapper(availableIDs, tcurMgr, true,
									new DictionaryEntryEx(TextManager.Current["fixed"], 0, 0), Project.Options.ElementIdentifierFormat);
							// fd is captured by the delegate and is not reassigned after this
							// case, so it is this pattern definition when the list is requested.
							return mew.AvailableChoices(fd, id);
						};

					break;

				case "IrregularChannelType_LeftBankStation":
					// The station values use the unit found at the field's storage unit index and
					// the numeric formatter named by its field type.
					fd = new StationUnitizedChoiceDomainFieldDefinition(
						this, field, field.Name, (field as IEditField).DefaultValue,
						Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((field as IUnitizedField).StorageUnitIndex),
						NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]);
					
					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(AvailableIrregularLeftBankStations);
					
					// This case adds the definition to FieldDefinitions itself and also returns
					// it, unlike most other cases.
					FieldDefinitions.Add(fd);
					break;
				case "IrregularChannelType_RightBankStation":
					fd = new StationUnitizedChoiceDomainFieldDefinition(
						this, field, field.Name, (field as IEditField).DefaultValue,
						Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((field as IUnitizedField).StorageUnitIndex),
						NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]);

					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(AvailableIrregularRightBankStations);
					// Same as the left bank, but the choices come from
					// AvailableIrregularRightBankStations.
					FieldDefinitions.Add(fd);

					break;
				case "InfiltrationLoadingUnit":
					// Infiltration units are picked from HandleInfiltrationUnitList. No ValueSet
					// handler is attached.
					fd = new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue);

					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(HandleInfiltrationUnitList);

					break;
				default:
					fd = null;

					break;
			}

			// Only the catalog pipe ID and infiltration pattern cases fill conduitSupportRef, so
			// only those definitions get these commands.
			if (fd != null && conduitSupportRef != null && conduitSupportRef.Count > 0)
			{
				for (int i = 0; i < conduitSupportRef.Count; i++)
				{
					fd.ExtraEditCommands.Add(conduitSupportRef[i]);
				}
			}
				
			return fd;
		}
		#endregion
		#region Pump Field
		/// <summary>
		/// Creates Pump Field Definition.
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Return pumpField, other fields by using GenerateFieldDefiniation method.</returns>
		private IFieldDefinition NewPumpFieldDefinition(IField field)
		{
			IFieldDefinition fd = null;
			CommandItemCollection pumpSupportRef = null;

			switch (field.Name)
			{
				#region Pattern Based Type_Pattern
				case "PatternBasedType_Pattern":
					// The definition is built on the wrapped reference field, and the commands
					// come from the raw field.
					IField pump = new DomainReferenceField(field as IEditField);
					pumpSupportRef = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(
						field, ApplicationModel, delegate
							{ return ElementId; }, this);

					fd = new ChoiceDomainFieldDefinition(this, pump, pump.Name, (pump as IEditField).DefaultValue);

					(fd as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(fd as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(fd as ChoiceDomainFieldDefinition).PickOnly = true;
					(fd as ChoiceDomainFieldDefinition).ChoicesDelegate =
						delegate( IFieldDefinition fieldDefinition, int id )
						{
							// The same pattern query as the conduit infiltration pattern, but
							// filtered to PatternCategory 3, with the fixed entry at value 0.
							ISupportElementManager tcurMgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
							IField availablePatternTypeField = tcurMgr.SupportElementField("PatternCategory");
							FilterContextCollection filters = new FilterContextCollection();
							FilterContext fc = new FilterContext(availablePatternTypeField, ComparisonOperator.EqualTo, 3);
							filters.Add(fc);
							HmIDCollection availableIDs = (HmIDCollection)tcurMgr.SelectElementIDs(new SortContextCollection(), filters);
							ModelingElementManagerWrapper mew =
								new ModelingElementManagerWrapper(availableIDs, tcurMgr, true,
									new DictionaryEntryEx(TextManager.Current["fixed"], 0, 0), Project.Options.ElementIdentifierFormat);
							return mew.AvailableChoices(fd, id);
						};

					break;
				#endregion
			default:
					fd = null;
					break;
			}

			// Only PatternBasedType_Pattern fills pumpSupportRef, so it is the only definition
			// that gets extra commands.
			if (fd != null && pumpSupportRef != null && pumpSupportRef.Count > 0)
			{
				for (int i = 0; i < pumpSupportRef.Count; i++)
				{
					fd.ExtraEditCommands.Add(pumpSupportRef[i]);
				}
			}

			return fd;
		}
		#endregion
		#region read only set up
		/// <summary>
		/// Works out a per-id read-only answer. Fields that are not editable return false when
		/// their data type is LocalizedString and true otherwise. Editable fields run the same
		/// ExcludedFields, enumerated, custom-filter, active-solver and GutterShape steps as
		/// GetGenericReadOnlyState, and the method returns the negation of the local flag.
		/// </summary>
		private bool GetGenericReturnNullvalueWhenReadOnly(IField field, IFieldDefinition fd, int id)
		{
			// Both shared maps are cleared first so that entries left by an earlier field or id do
			// not affect this result.
			FieldNameToEnumValueMap.Clear();
			SubEnumFieldNameIsVisibleMap.Clear();

            IField editField = ((DomainFieldDefinition)fd).GetAttribute();
            if (!(editField is IEditField))
            {
                if (editField.FieldDataType == FieldDataType.LocalizedString)
                {
                    // Default read only to false
                    return false;
                }
                return true;
            }

			// The flag starts true only when fd.Name is not a key in ExcludedFields. Because the
			// method returns !readOnly, a field that passes every check is reported as false.
			bool readOnly = ExcludedFields.ContainsKey(fd.Name) == false;

			IDomainField dField = editField as IDomainField;
			if (dField != null)
			{
				// For enumerated member fields the three checks are joined with &&. Evaluation
				// stops at the first false, and FilterEnumeratedField receives the starting flag
				// even when it is false.
				if (dField.FieldType.IsEnumeratedMemberField || dField.FieldType.IsSharedEnumeratedMemberField)
				{
					readOnly = FilterEnumeratedField(
						readOnly, dField, id, false,
						new Dictionary<string, bool>(), -1)
						&& ApplyCustomFilter(dField, id, false, new Dictionary<string, bool>())
						&& ApplyActiveSolver(dField);
				}
				else if (readOnly)
				{
					// Non-enumerated domain fields are checked only while the flag is still true,
					// and the custom filter is given the method's field argument rather than the
					// attribute.
					readOnly = ApplyCustomFilter(field, id, false,
						new Dictionary<string, bool>())
						&& ApplyActiveSolver(dField);
				}
			}
			else if (readOnly)
			{
				readOnly = ApplyCustomFilter(editField, id, false, new Dictionary<string, bool>())
					&& ApplyActiveSolver(dField);
			}

			// Example: for GutterShape on element type 10, with the active scenario's engine named
			// GVFPressureEngine, a true flag becomes false and the method returns true.
			if (fd.Name == "GutterShape" && ElementTypeID == 10)
			{
				if(readOnly && ActiveEngineLibrary.GetActiveNumericalEngineName(Manager.DomainDataSet, Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine")
				{
					readOnly = false;
				}
			}

			return !readOnly;
		}

		/// <summary>
		/// Per-id read-only test. Any attribute that is not an IEditField is always read-only.
		/// Otherwise the result follows the same filter chain as the method above, and then any
		/// SUDA override.
		/// </summary>
		private bool GetGenericReadOnlyState(IField field, IFieldDefinition fd, int id)
		{
			// The shared maps are reset here as well, because both methods fill them while
			// filtering.
			FieldNameToEnumValueMap.Clear();
			SubEnumFieldNameIsVisibleMap.Clear();

			IField editField = ((DomainFieldDefinition)fd).GetAttribute();
			if (!(editField is IEditField))
			{
				return true;
			}

			// Excluded fields start false, and they stay false for non-enumerated fields, because
			// the filters below run only while the flag is true.
			bool readOnly = ExcludedFields.ContainsKey(fd.Name) == false;

			IDomainField dField = editField as IDomainField;
			if (dField != null)
			{
				if (dField.FieldType.IsEnumeratedMemberField || dField.FieldType.IsSharedEnumeratedMemberField)
				{
					// FilterEnumeratedField is given -1 and a fresh dictionary, the same arguments
					// used in GetGenericReturnNullvalueWhenReadOnly.
					readOnly = FilterEnumeratedField(
						readOnly, dField, id, false,
						new Dictionary<string, bool>(), -1)
						&& ApplyCustomFilter(dField, id, false, new Dictionary<string, bool>())
						&& ApplyActiveSolver(dField);
				}
				else if (readOnly)
				{
					readOnly = ApplyCustomFilter(field, id, false,
						new Dictionary<string, bool>())
						&& ApplyActiveSolver(dField);
				}
			}
			else if (readOnly)
			{
				readOnly = ApplyCustomFilter(editField, id, false, new Dictionary<string, bool>())
					&& ApplyActiveSolver(dField);
			}

			// This gutter shape exception is the same one used in the method above.
			if (fd.Name == "GutterShape" && ElementTypeID == 10)
			{
				if(readOnly && ActiveEngineLibrary.GetActiveNumericalEngineName(Manager.DomainDataSet, Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine")
				{
					readOnly = false;
				}
			}

			// For non-standard field types, the SUDA read-only setting replaces every earlier
			// result. This applies only when the field is an IDomainField.
			if (dField != null && !dField.FieldType.IsStandardType)
			{
				// Worked case: a SUDA value of true sets readOnly to false, so the method returns
				// true no matter what the filters decided before.
				bool sudaReadOnly = GenericFieldDefinitionFactory.GetSUDAReadOnly(dField);

				readOnly = !sudaReadOnly;
			}
			// A false local flag, from exclusion or any failed filter, makes the field read-only.
			return !readOnly;
		}
		#endregion
	}
}
