/*
 * Builds the name-keyed field dictionaries that the control, condition and action summary fields
 * are constructed from, plus a cached list of choices for a control action's target element. Each
 * summary builder gathers fields from a manager into a Hashtable. It adds the data set's
 * PresentationUnitManager under the key NumericPresentationManager and hands the dictionary to the
 * summary field's constructor. The action builder nests dictionaries under format codes, and it
 * asks SupportsPumpPressureSettingTargetPressure whether to include pump target pressure and head
 * fields. The element list and the pressure-setting flag are static and filled on first use, so
 * every caller in the process shares them.
 */
using System;

using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.Library.Components.LogicalControls
{
	internal static class LogicalControlLibrary
	{
		#region Element list

        /// <summary>
        /// Cached result of UniqueActionElements, shared by all callers, including the group
        /// entries inserted at its front; it is rebuilt only when it is null or a caller passes
        /// refreshElementList.
        /// </summary>
        private static IList m_listElementList;

		#endregion

		#region Control summary field

		public static ControlSummaryField NewControlSummaryField(IModelingElementManager manager, bool prefixed, IField conditionSummaryField, IField actionSummaryField)
		{
			FieldCollection fieldCollection = manager.SupportedFields();
			// The extra 4 slots leave room for the presentation manager and the two summary
			// fields; the number is only the initial size and does not limit the table.
			IDictionary dictionary = new Hashtable(fieldCollection.Count + 4);

			// Supported fields go in through AddField, so when a name repeats the first field is
			// kept and the duplicate is only traced.
			for (int i = 0; i < fieldCollection.Count; i++)
				AddField(dictionary, fieldCollection[i]);

			// This entry uses Add rather than AddField, so a supported field already named
			// NumericPresentationManager makes Hashtable.Add throw ArgumentException.
			dictionary.Add("NumericPresentationManager", ((DomainDataSetBase)manager.DomainDataSet).PresentationUnitManager);
			// The two summary fields are added after the supported fields, so if one shares a name
			// with a supported field, the supported field is the one kept.
			AddField(dictionary, conditionSummaryField);
			AddField(dictionary, actionSummaryField);

			return new ControlSummaryField(dictionary, manager.DomainDataSet, prefixed);
		}

		public static ControlConditionSummaryField NewControlConditionSummaryField(IModelingElementManager manager, bool prefixed, IEditField conditionTypeField)
		{
			FieldCollection fieldCollection = manager.SupportedFields();
			IDictionary dictionary = new Hashtable(fieldCollection.Count);

			// This builder uses the indexer, unlike NewControlSummaryField, so a later field with
			// a repeated name replaces the earlier one; the presentation manager also overwrites
			// any field of that name instead of throwing.
			foreach (IField field in fieldCollection)
				dictionary[field.Name] = field;

			dictionary["NumericPresentationManager"] = ((DomainDataSetBase)manager.DomainDataSet).PresentationUnitManager;
			ControlConditionSummaryField result = new ControlConditionSummaryField(dictionary, manager.DomainDataSet, prefixed, conditionTypeField);
			return result;
		}

		public static ControlActionSummaryField NewControlActionSummaryField(ISupportElementManager manager, bool prefix, ControlActionOperatorField afieldOperator)
		{
			// Top-level map from format codes to what fills them. %e holds the element field, %a a
			// dictionary of per-element-type attribute fields, %o the operator field and %v a
			// dictionary of value fields; each nested dictionary carries its own
			// NumericPresentationManager entry.
			IDictionary dictionaryValueFields = new Hashtable(7);
			dictionaryValueFields.Add("%e", manager.SupportElementField("SimpleActionType_Element"));

			IDictionary dictionaryFormatCodes = new Hashtable(11);
			dictionaryFormatCodes.Add("SimpleActionType_Element", manager.SupportElementField("SimpleActionType_Element"));
			dictionaryFormatCodes.Add("PipeAttribute", manager.SupportElementField("PipeAttribute"));
			dictionaryFormatCodes.Add("PumpAttribute", manager.SupportElementField("PumpAttribute"));
			dictionaryFormatCodes.Add("TCVAttribute", manager.SupportElementField("TCVAttribute"));
			dictionaryFormatCodes.Add("GPVAttribute", manager.SupportElementField("GPVAttribute"));
			dictionaryFormatCodes.Add("FCVAttribute", manager.SupportElementField("FCVAttribute"));
			dictionaryFormatCodes.Add("PRVAttribute", manager.SupportElementField("PRVAttribute"));
			dictionaryFormatCodes.Add("NumericPresentationManager", ((DomainDataSetBase)manager.DomainDataSet).PresentationUnitManager);
			dictionaryValueFields.Add("%a", dictionaryFormatCodes);

			dictionaryValueFields.Add("%o", afieldOperator);

			IDictionary dictionaryValues = new Hashtable(23);
			dictionaryValues.Add("SimpleActionType_Element", manager.SupportElementField("SimpleActionType_Element"));
			dictionaryValues.Add("ActionPipeStatus", manager.SupportElementField("ActionPipeStatus"));
			dictionaryValues.Add("ActionPumpStatus", manager.SupportElementField("ActionPumpStatus"));
			dictionaryValues.Add("PumpAttribute", manager.SupportElementField("PumpAttribute"));
			dictionaryValues.Add("ActionPumpSettingType_RelativeSpeedFactor", manager.SupportElementField("ActionPumpSettingType_RelativeSpeedFactor"));

			// The target pressure and target head entries are added only when the data set's
			// control action type defines the target pressure field; otherwise the values
			// dictionary has neither key.
			if (SupportsPumpPressureSettingTargetPressure(manager.DomainDataSet))
			{
				dictionaryValues.Add("ActionPumpPressureSettingType_TargetPressure", manager.SupportElementField("ActionPumpPressureSettingType_TargetPressure"));
				dictionaryValues.Add("ActionPumpHeadSettingType_TargetHead", manager.SupportElementField("ActionPumpHeadSettingType_TargetHead"));
			}

			dictionaryValues.Add("TCVAttribute", manager.SupportElementField("TCVAttribute"));
			dictionaryValues.Add("TCVStatus", manager.SupportElementField("TCVStatus"));
			dictionaryValues.Add("ActionTCVSettingType_HeadlossCoefficient", manager.SupportElementField("ActionTCVSettingType_HeadlossCoefficient"));
			dictionaryValues.Add("FCVAttribute", manager.SupportElementField("FCVAttribute"));
			dictionaryValues.Add("FCVStatus", manager.SupportElementField("FCVStatus"));
			dictionaryValues.Add("ActionFCVSettingType_Discharge", manager.SupportElementField("ActionFCVSettingType_Discharge"));
			dictionaryValues.Add("GPVAttribute", manager.SupportElementField("GPVAttribute"));
			dictionaryValues.Add("GPVStatus", manager.SupportElementField("GPVStatus"));
			dictionaryValues.Add("PRVAttribute", manager.SupportElementField("PRVAttribute"));
			dictionaryValues.Add("ActionPressureValveStatus", manager.SupportElementField("ActionPressureValveStatus"));
			dictionaryValues.Add("ActionPressureValveSettingType_HydraulicGrade", manager.SupportElementField("ActionPressureValveSettingType_HydraulicGrade"));
			dictionaryValues.Add("ActionPressureValveSettingType_Pressure", manager.SupportElementField("ActionPressureValveSettingType_Pressure"));
			dictionaryValues.Add("ActionCollection", manager.SupportElementField("ActionCollection"));
			dictionaryValues.Add("ActionCollectionCount", manager.SupportElementField("ActionCollectionCount"));
			dictionaryValues.Add("IdahoControlAction_Description", manager.SupportElementField("IdahoControlAction_Description"));
			dictionaryValues.Add("NumericPresentationManager", ((DomainDataSetBase)manager.DomainDataSet).PresentationUnitManager);
			dictionaryValueFields.Add("%v", dictionaryValues);

			dictionaryValueFields.Add("NumericPresentationManager", ((DomainDataSetBase)manager.DomainDataSet).PresentationUnitManager);
			// The ControlActionType field is passed on its own, beside the format-code map built
			// above.
			return new ControlActionSummaryField(manager.SupportElementField("ControlActionType"), dictionaryValueFields, manager.DomainDataSet, prefix);
		}

		#endregion

		#region Control action element list

		/// <summary>
		/// Builds a list with all the elements that are valid as actions.
		/// </summary>
		/// <param name="elementTypeID"> type of element that will be included when the first value in the returned list is "Selected".
		/// It should be set with the element type on which the Control is to be applied. This will cause the first entry to be "Selected Valve" instead of "Selected" </param>
        /// <param name="product"> some product installations add only a few of the group action elements to the list </param>
        public static IList UniqueActionElements(IField actionElementField, IModelingElementManager manager, ElementIdentifierFormat elementIdentifierFormat, 
                                                 SupportElementType elementTypeID, HmiProductBeta product, bool refreshElementList, HmIDCollection additionalIDs)
		{            
            // Once a list is cached and refreshElementList is false, every other argument of the
            // call is ignored and the earlier list comes back unchanged.
            if( m_listElementList == null || refreshElementList )
            {
                IField field = actionElementField;

                // The inserts below cast this list to ArrayList, so a list of any other type would
                // make the cast throw InvalidCastException.
                m_listElementList = UniqueValueLibrary.GetChoicesFor( field, null, manager, elementIdentifierFormat, additionalIDs, elementTypeID );

                // The All filter entry carries the value 0; it is inserted after the switch, so it
                // always ends up at index 0.
                DictionaryEntryEx dictAll = new DictionaryEntryEx(TextManager.Current["AllFilter"], 0);

                //Support for PRV's, PSV's etc
                DictionaryEntryEx dictAllValves = null;

                // Each group entry is inserted at index 0, so they end up in reverse of the code
                // order. For the one listed product the list starts with All, current selection,
                // all pipes, all pumps, PRV, PBV, PSV, FCV, GPV, TCV and pump stations, then the
                // element choices; any other product gets only the All entry.
                switch( product )
                {
                     case HmiProductBeta.WaterGEMS:

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPumpStations"], -700);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllTCV"], -61);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllGPV"], -62);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllFCV"], -60);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPSV"], -65);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPBV"], -66);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPRV"], -64);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPumps"], -68);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_AllPipes"], -69);
                    ((ArrayList)m_listElementList).Insert(0, dictAllValves);

					dictAllValves = new DictionaryEntryEx(TextManager.Current["Actions_CurrentSelection"], -20);
					((ArrayList)m_listElementList).Insert(0, dictAllValves);

                    break;

                // The products Cooper_ProHydraulics, WFS_Sewerage and OpenFlows_Fullbore had a case here (all pump
                // stations, all pumps, all pressure pipes, current selection); HmiProductBeta names none of them.

                // The DC editions (WaterGEMS_DC_Standalone, WaterGEMS_DC_Engine, H2OMap_DC_Engine) added no group
                // entries; HmiProductBeta names none of them.
                }

                ((ArrayList)m_listElementList).Insert(0, dictAll);
            }

            // The shared instance itself is returned, so a caller that changes it changes what
            // every later call returns.
            return m_listElementList;
		}

		#endregion

        private static bool? m_supportsPumpPressureSettingTargetPressure;
        public static bool SupportsPumpPressureSettingTargetPressure( IDomainDataSet domainDataSet )
        {
            // The flag is computed from the first data set passed in and then kept for the
            // process; later calls return that cached value whatever data set they pass.
            if( m_supportsPumpPressureSettingTargetPressure == null ) 
            {
                m_supportsPumpPressureSettingTargetPressure =(domainDataSet.DomainDataSetType().SupportElementType((int)SupportElementType.IdahoControlActionElementManager).FieldTypeExists("ActionPumpPressureSettingType_TargetPressure"));
            }

            return m_supportsPumpPressureSettingTargetPressure.Value;
        }

        /// <summary>
        /// Keeps the first field registered under a name; a duplicate is written to the trace at
        /// Debug2 with the hash codes of both fields and otherwise dropped.
        /// </summary>
        private static void AddField(System.Collections.IDictionary dictionary, IField field)
        {
			if (dictionary.Contains(field.Name))
			{
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, typeof(LogicalControlLibrary), "AddField", "Field '" + field.Name + "' already added.  Original Field:  " + dictionary[field.Name].GetHashCode().ToString() + "; New Field:  " + field.GetHashCode().ToString());
				return;
			}
			dictionary.Add(field.Name, field);
		}
	}
}
