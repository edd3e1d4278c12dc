/*
 * Builds choice field definitions (drop-down style fields) for editor models and returns them
 * through IChoiceFieldDefinition. The New overloads form chains: shorter ones fill in defaults
 * such as a null default value, a null solver or pick-only true, then pass them to a longer
 * overload. Some overloads cast that result back to the concrete ChoiceDomainFieldDefinition or
 * ChoiceFieldDefinition to set more properties. Fixed choice lists come from the
 * NewFactoryChoiceList overloads as ArrayLists of DictionaryEntryEx items, with the label as Key
 * and the stored value as Value. That is why those fields get "Key" and "Value" as their display
 * and value members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using static Syrofen.Framework.Support.ChoiceMapping;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Every member is static and the constructor is private, so the class is only used through its
	/// factory methods.
	/// </summary>
	public sealed class ChoiceFieldDefinitionFactory
	{
		#region Method - Factory - Domain Fields

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IField aifield, ChoicesDelegate adelegate)
		{
			// A null default value is passed on, so the field starts without one.
			return New(asName, aeditormodel, aifield, adelegate, null);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IField aifield, ChoicesDelegate adelegate, object aobjectDefaultValue)
		{
			// The default value goes into the constructor; the choices are not fixed here but come
			// from the delegate assigned next.
			ChoiceDomainFieldDefinition ibcfd = new ChoiceDomainFieldDefinition(aeditormodel, aifield, asName, aobjectDefaultValue);
				//# Object-Specific - User - Field
			ibcfd.ChoicesDelegate = adelegate;
			return ibcfd;
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			FieldDelegate afieldDelegate, ChoicesDelegate adelegate)
		{
			// This variant resolves its field through a FieldDelegate instead of a fixed IField
			// and takes no default value.
			ChoiceDomainFieldDefinition ibcfd = new ChoiceDomainFieldDefinition(aeditormodel, afieldDelegate, asName);
				//# Object-Specific - User - Field
			ibcfd.ChoicesDelegate = adelegate;
			return ibcfd;
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IField aifield, ChoicesDelegate adelegate, bool aboolPickOnly)
		{
			return New(asName, aeditormodel, aifield, adelegate, aboolPickOnly, null);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IField aifield, ChoicesDelegate adelegate, bool aboolPickOnly, object aobjectDefaultValue)
		{
			// The cast holds because the overload above always creates a
			// ChoiceDomainFieldDefinition.
			ChoiceDomainFieldDefinition ibcfd = (ChoiceDomainFieldDefinition)New(asName, aeditormodel,
				aifield, adelegate, aobjectDefaultValue); //# Object-Specific - User - Field
			ibcfd.PickOnly = aboolPickOnly;
			return ibcfd;
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IEnumeratedField aienumeratedfield)
		{
			// A null solver means the enumerated members are later listed without any solver or
			// product filtering.
			return New(asName, aeditormodel, aienumeratedfield, null);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IEnumeratedField aienumeratedfield, string activeSolver)
		{
			// Fields built this way count as standard fields, so their labels are looked up in
			// TextManager rather than read from the members.
			return New(asName, aeditormodel, aienumeratedfield, true, activeSolver);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IEnumeratedField aienumeratedfield, bool aboolIsStandardField)
		{
			return New(asName, aeditormodel, aienumeratedfield, aboolIsStandardField, null);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel,
			IEnumeratedField aienumeratedfield, bool aboolIsStandardField, string activeSolver)
		{
			// Goes through the pick-only IField overload with a null ChoicesDelegate; a fixed
			// Choices list built from the enumerated members is set instead.
			ChoiceDomainFieldDefinition ibcfd = (ChoiceDomainFieldDefinition)New(asName, aeditormodel,
				aienumeratedfield, null, true); //# Object-Specific - User - Field
			ibcfd.Choices = NewFactoryChoiceList(aienumeratedfield, aboolIsStandardField, activeSolver);
			ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
			ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
			return ibcfd;
		}


		public static IChoiceFieldDefinition New(IDomainElementEditorModel aeditorModel, IResultTimeVariantField resultEnumeratedField, IScenarioManager scenarioManager)
		{
			EditorModel.ChoiceResultTimeVariantFieldDefinition ibcfd =
				new EditorModel.ChoiceResultTimeVariantFieldDefinition(aeditorModel, resultEnumeratedField, scenarioManager);
			// The result field is cast to IEnumeratedField, so it must implement that interface or
			// an InvalidCastException is thrown; labels use the standard-field lookup and no
			// solver filter applies.
			ibcfd.Choices = NewFactoryChoiceList((IEnumeratedField) resultEnumeratedField);
			ibcfd.ChoiceDisplayMember = "Key";
			ibcfd.ChoiceValueMember = "Value";
			return ibcfd;
		}

		/// <summary>
		/// Same as the time-variant overload above, but builds the non-time-variant result
		/// definition.
		/// </summary>
		public static IChoiceFieldDefinition New(IDomainElementEditorModel aeditorModel, IResultNonTimeVariantField resultEnumeratedField, IScenarioManager scenarioManager)
		{
			EditorModel.ChoiceResultNonTimeVariantFieldDefinition ibcfd =
				new EditorModel.ChoiceResultNonTimeVariantFieldDefinition(aeditorModel, resultEnumeratedField, scenarioManager);
			ibcfd.Choices = NewFactoryChoiceList((IEnumeratedField) resultEnumeratedField);
			ibcfd.ChoiceDisplayMember = "Key";
			ibcfd.ChoiceValueMember = "Value";
			return ibcfd;
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel, IField aifield,
			IModelingElementManager amanager, ElementIdentifierFormat identifierFormat)
		{
			// A null default value is passed on to the overload that takes one.
			return New(asName, aeditormodel, aifield, amanager, null, identifierFormat);
		}

		public static IChoiceFieldDefinition New(string asName, IDomainElementEditorModel aeditormodel, IField aifield,
			IModelingElementManager amanager, object aobjectDefaultValue, ElementIdentifierFormat identifierFormat)
		{
			// convert a manager to a delegate
			ModelingElementManagerWrapper mewrapper = new ModelingElementManagerWrapper(amanager, true, identifierFormat);
			// the delegate is used to create the choiceFieldDefinition
			ChoiceDomainFieldDefinition ibcfd =
				(ChoiceDomainFieldDefinition)
				New(asName, aeditormodel, aifield, mewrapper.NewChoicesDelegate(), true, aobjectDefaultValue); //# Object-Specific - User - Field
			// formats the choice field as String and Guid
			ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
			// The "Value" name picks the element value, not the label, as the stored field value.
			ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
			return ibcfd;
		}

		#endregion

		#region Method - Factory - Disconnected Fields

		public static IChoiceFieldDefinition New(string asName,
			DisconnectedElementEditorModelBase aeditormodel, IField aifield, ChoicesDelegate adelegate)
		{
			// Disconnected fields take no default value; the choices come only from the delegate.
			ChoiceFieldDefinition ibcfd = new ChoiceFieldDefinition(aeditormodel, aifield, asName);
				//# Object-Specific - User - Field
			ibcfd.ChoicesDelegate = adelegate;
			return ibcfd;
		}

		public static IChoiceFieldDefinition New(string asName,
			DisconnectedElementEditorModelBase aeditormodel, IField aifield, ChoicesDelegate adelegate,
			bool aboolPickOnly)
		{
			// The cast holds because the overload above always creates a ChoiceFieldDefinition.
			ChoiceFieldDefinition ibcfd =
				(ChoiceFieldDefinition) New(asName, aeditormodel, aifield, adelegate);
			ibcfd.PickOnly = aboolPickOnly;
			return ibcfd;
		}

		/// <summary>
		/// Accepts any IElementEditorModel and lets the caller name the display and value members
		/// instead of the factory's "Key"/"Value".
		/// </summary>
		public static IChoiceFieldDefinition New(string asName, IElementEditorModel aeditorModel, IField aifield, ChoicesDelegate adelegate, bool aboolPickOnly,
			string choiceDisplayMember, string choiceValueMember)
		{
            ChoiceFieldDefinition ibcfd = new ChoiceFieldDefinition(aeditorModel, aifield, asName);
			ibcfd.ChoicesDelegate = adelegate;
			ibcfd.PickOnly = aboolPickOnly;
			ibcfd.ChoiceDisplayMember = choiceDisplayMember;
			ibcfd.ChoiceValueMember = choiceValueMember;
			return ibcfd;
		}

        public static IChoiceFieldDefinition New(string asName, DisconnectedElementEditorModelBase aeditormodel,
            IAttributeDefinition aiattributedefinition)
        {
            ChoiceFieldDefinition ibcfd = (ChoiceFieldDefinition)New(asName, aeditormodel,
                (IField)aiattributedefinition, null, true); //# Object-Specific - User - Field
            ibcfd.Choices = NewFactoryChoiceList(aiattributedefinition);
            ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
            ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
	        // This is the only overload in this factory that turns DoMapping off.
	        ibcfd.DoMapping = false;
            return ibcfd;
        }

        /// <summary>
        /// Creates a ChoiceFieldDefinition based on an attribute definition and corresponding dimension.
        /// </summary>
        public static IChoiceFieldDefinition New(string asName, DisconnectedElementEditorModelBase aeditormodel, IAttributeDefinition aiattributedefinition, Dimension adimension)
        {
	          ChoiceFieldDefinition ibcfd = new ChoiceFieldDefinition(aeditormodel, (IField)aiattributedefinition, asName);
            // A Unitless dimension yields an empty list, so the field then has no choices.
            ibcfd.Choices = NewFactoryChoiceList(adimension);
            ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
            ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
            ibcfd.PickOnly = true;
            return ibcfd;
        }

		/// <summary>
		/// Creates a ChoiceFieldDefinition based on an attribute definition and corresponding dimension.
		/// </summary>
		public static IChoiceFieldDefinition New(string asName, ListManagerEditorModelBase aeditormodel, IAttributeDefinition aiattributedefinition, Dimension adimension)
		{
		  // Same as the disconnected overload above, for a list manager editor model.
		  ChoiceFieldDefinition ibcfd = new ChoiceFieldDefinition(aeditormodel, (IField)aiattributedefinition, asName);
		  ibcfd.Choices = NewFactoryChoiceList(adimension);
		  ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
		  ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
		  ibcfd.PickOnly = true;
		  return ibcfd;
		}

        public static IChoiceFieldDefinition New(string asName, DisconnectedElementEditorModelBase aeditormodel, 
                    IAttributeDefinition aiattributedefinition, DimensionDelegate adimensiondelegate)
        {
            ChoiceFieldDefinition ibcfd = new ChoiceFieldDefinition(aeditormodel, (IField)aiattributedefinition, asName);
            // remap origional dimension delegate from the attribute defintion to choice mapping delegate
            ibcfd.ChoiceMappingDelegate = new DimensionDelegateWrapper(adimensiondelegate).NewChoiceMappingDelegate();
            ibcfd.PickOnly = true;
            return ibcfd;
        }

		#region Temporary until disconnected have Get ModelingObject

		/// <summary>
		/// Mirrors the domain-field manager overload, but builds the definition through the
		/// disconnected pick-only overload.
		/// </summary>
		public static IChoiceFieldDefinition New(string asName,
			DisconnectedElementEditorModelBase aeditormodel, IField aifield,
			IModelingElementManager amanager, object aobjectDefaultValue, ElementIdentifierFormat identifierFormat)
		{
			// convert a manager to a delegate
			ModelingElementManagerWrapper mewrapper = new ModelingElementManagerWrapper(amanager, true, identifierFormat);
			// the delegate is used to create the choiceFieldDefinition
			ChoiceFieldDefinition ibcfd =
				(ChoiceFieldDefinition) New(asName, aeditormodel, aifield, mewrapper.NewChoicesDelegate(), true); //# Object-Specific - User - Field
			// formats the choice field as String and Guid
			ibcfd.ChoiceDisplayMember = FactoryChoiceDisplayMember;
			ibcfd.ChoiceValueMember = FactoryChoiceValueMember;
			return ibcfd;
		}

		#endregion

		#endregion

		#region Property - Factory - Choice Members

		private static string FactoryChoiceDisplayMember
		{
			// The factory's choice-list elements keep their label in Key, so this names the
			// displayed member.
			get { return "Key"; }
		}

		private static string FactoryChoiceValueMember
		{
			// The element's stored value is in Value, so this names the member written back to the
			// field.
			get { return "Value"; }
		}

		#endregion

		#region NewFactoryChoiceList

		public static System.Collections.IList NewFactoryChoiceList(Dimension adimension)
		{
			// Unitless returns an empty list early, so AvailableUnitsSorted is never read for it.
			if (adimension == Dimension.Unitless)
			{
				return new ArrayList(0);
			}
            IList lstSorted = adimension.AvailableUnitsSorted;
            // Capacity matches the unit count; the units keep their sorted order, with each Unit's
            // Label as key and the Unit object itself as value.
            IList lstFactory = new ArrayList(lstSorted.Count);
			for (int iIndex = 0;
				iIndex < lstSorted.Count;
				iIndex++)
			{
                lstFactory.Add(NewFactoryChoiceListElement(((Unit)lstSorted[iIndex]).Label, lstSorted[iIndex]));
			}
			return lstFactory;
		}

		public static System.Collections.IList NewFactoryChoiceList(IAttributeDefinition aiad)
		{
			IList lstFactory = new ArrayList();
			// Each mapping association becomes one element in the mapping's own order; unlike the
			// enumerated-field list, this list is not sorted.
			IList lst = aiad.Validater.Mapping().Associations;
			int n = lst.Count;
			for (int i = 0; i < n; i++)
			{
				Association apiassociation = (Association) lst[i];
				lstFactory.Add(NewFactoryChoiceListElement(apiassociation.DisplayMember, apiassociation.ValueMember));
			}
			return lstFactory;
		}

		public static System.Collections.IList NewFactoryChoiceList(IEnumeratedField aief)
		{
			return NewFactoryChoiceList(aief, true);
		}

		public static System.Collections.IList NewFactoryChoiceList(IEnumeratedField aief, bool aboolIsStandardField)
		{
			 return NewFactoryChoiceList(aief, aboolIsStandardField, null);
		}

		public static System.Collections.IList NewFactoryChoiceList(IEnumeratedField aief, bool aboolIsStandardField, string activeSolver)
		{
			IList lstFactory = new ArrayList();

				// Copies the members into a list so the variable can later be replaced by a
				// filtered list; with no solver the full copy is used as is.
				IList<IEnumeratedMember> lstmember = new List<IEnumeratedMember>(aief.GetEnumeratedMembers());

				// check for solver numerical engine support
				if (!string.IsNullOrEmpty(activeSolver) )
				{
						if( aief is IDomainField )
						{
								if ( ( (IDomainField) aief ).FieldType is IFieldTypeEx )
								{
									string currentProductFilter = null;
									IDomainDataSetType ds = null;
									//if current field doesn't support key column, GetDomainDataSetType() will through an exception. Just catch it and default to null
									try
									{
										// A field type that cannot supply a data set type throws
										// NotSupportedException; ds then stays null and the
										// members are filtered by product instead.
										ds = ( (IFieldTypeEx) ( (IDomainField) aief ).FieldType ).GetDomainDataSetType();
									}
									catch( System.NotSupportedException )
									{
										ds = null;
									}
									try
									{
										if (ds != null)
										{
											// Saves the active product filter, clears it, filters
											// by numerical engine, and restores the filter in
											// finally so it comes back even if filtering throws.
											currentProductFilter = ds.ActiveProductFilter;
											// disable filtering by product type first
											( (IFieldTypeEx) ( (IDomainField) aief ).FieldType ).GetDomainDataSetType().ActiveProductFilter = null;
											lstmember = FieldLibrary.GetFilteredEnumeratedMembersByNumericalEngineType( aief, activeSolver );
										}
										else {
											lstmember = FieldLibrary.GetFilteredEnumeratedMembersByProduct(aief, activeSolver );
										}
									}
									finally
									{
										// If the saved filter was null, clearing it changed
										// nothing, so there is nothing to restore.
										if( currentProductFilter != null )
										{
											// restore the current filtering type
											( (IFieldTypeEx) ( (IDomainField) aief ).FieldType ).GetDomainDataSetType().ActiveProductFilter = currentProductFilter;
										}
									}
								}
								else
								{
									lstmember = FieldLibrary.GetFilteredEnumeratedMembersByProduct( aief, activeSolver );
								}
						}
				}


			int n = lstmember.Count;
			for (int i = 0; i < n; i++)
			{
				IEnumeratedMember aiem = lstmember[i];
				string sLabel = string.Empty;
				// Standard fields take their label from TextManager, keyed on
				// "fieldname_membername" in lower case, e.g. field "Status" and member "Open" give
				// "status_open".
				if (aboolIsStandardField)
				{
					StringBuilder esbKey = new StringBuilder();
					esbKey.Append(aief.Name);
					esbKey.Append("_");
					esbKey.Append(aiem.Name);
					sLabel = TextManager.Current[esbKey.ToString().ToLowerInvariant()];
				}
				else
				{
					// Non-standard fields use each member's own Label unchanged.
					sLabel = aiem.Label;
				}
				lstFactory.Add(NewFactoryChoiceListElement(sLabel, aiem.EnumerationValue));
			}

			// sort the list
			((ArrayList) lstFactory).Sort(new StringKeyDictionaryEntryExComparer());

			return lstFactory;
		}

		public static System.Collections.IList NewFactoryChoiceList(Type atypeEnum)
		{
			IList lstFactory = new ArrayList();
			// GetValues and GetNames return matching orders, so index i pairs each value with its
			// name.
			Array aarray = Enum.GetValues(atypeEnum);
			string[] aastrName = Enum.GetNames(atypeEnum);
			int n = aarray.Length;
			for (int i = 0; i < n; i++)
			{
				StringBuilder esbKey = new StringBuilder();
				// The text key drops the last four characters of the type name, e.g. "ColorType"
				// and member "Red" give "color_red"; a type name shorter than four characters
				// throws ArgumentOutOfRangeException.
				esbKey.Append(atypeEnum.Name.Substring(0, atypeEnum.Name.Length - 4));
				esbKey.Append("_");
				esbKey.Append(aastrName[i]);
				string sLabel = TextManager.Current[esbKey.ToString().ToLowerInvariant()];
				// Unboxing with (int) requires the enum's underlying type to be int; any other
				// underlying type throws InvalidCastException.
				lstFactory.Add(NewFactoryChoiceListElement(sLabel, (int) aarray.GetValue(i)));
			}
			return lstFactory;
		}

		/// <summary>
		/// Only the given values are listed, in the order passed, unsorted; an empty call returns
		/// an empty list.
		/// </summary>
		public static System.Collections.IList NewFactoryChoiceList<TEnum>(params TEnum[] enumValues)
		{
			// convert enum value to string
			string[] aastrName = new string[enumValues.Length];
			for (int i = 0; i < enumValues.Length; i++)
			{
				// Enum.GetName returns null for a value the enum does not define, so its key would
				// end in just the trailing underscore.
				aastrName[i] = Enum.GetName(typeof(TEnum), enumValues[i]);
			}

			IList lstFactory = new ArrayList();
			string baseType = typeof(TEnum).Name;
			// The same key rule as the Type overload applies: the type name minus its last four
			// characters, then an underscore.
			string baseKey = baseType.Substring(0, baseType.Length - 4) + "_";

			for (int i = 0; i < enumValues.Length; i++)
			{
				StringBuilder esbKey = new StringBuilder();
				esbKey.Append(baseKey);
				esbKey.Append(aastrName[i]);
				string sLabel = TextManager.Current[esbKey.ToString().ToLowerInvariant()];
				// Convert.ToInt32 accepts any enum underlying type but throws OverflowException
				// for values outside the int range.
				lstFactory.Add(NewFactoryChoiceListElement(sLabel, Convert.ToInt32(enumValues[i])));
			}
			return lstFactory;
		}

		private static object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			// The label goes in Key and the value in Value, which matches the "Key"/"Value" member
			// names set on the fields.
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		private ChoiceFieldDefinitionFactory()
		{
		}
		#endregion

    }
}
