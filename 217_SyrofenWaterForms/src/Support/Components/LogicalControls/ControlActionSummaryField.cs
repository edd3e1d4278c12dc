/*
 * Turns a control action's description template into display text by replacing the masks %#, %e,
 * %a, %o, %v and %u with labels, localized attribute and status text, and formatted values from
 * the domain data set. ExpandDescription picks the template and hands each mask it finds to the
 * inherited ExpandMask, and the Expand* overrides here build the mask texts. For pumps, TCVs, FCVs
 * and pressure valves, the attribute step stores the chosen attribute and a set flag. The next
 * value or unit step reuses that attribute and clears the flag, so %a is expanded before %v and
 * %u. Composite actions expand each member action recursively and join the results with commas.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Library.Components.LogicalControls;
using System;
using System.Text;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
   /// <summary>
   /// Holds cached field handles and per-kind attribute state. That state lives on the instance, so
   /// the attribute, value and unit expansions of one action rely on running in mask order on this
   /// same object.
   /// </summary>
   public class ControlActionSummaryField : ControlSummaryFieldBase
   {
      /// <summary>
      /// Field whose value for each id is a ControlActionTypeEnum. It is the only field handed in
      /// from outside, and it decides between simple and composite handling in every method below.
      /// </summary>
      private readonly IField m_fieldActionType;
      private IField m_fieldControlActionLabelField;
      private IField m_fieldNotes;
      private IField m_fieldExpandedDescription;
      /// <summary>
      /// The pump attribute recorded by the last %a expansion. When m_boolPumpAttributeSet is true,
      /// GetPumpAction and GetPumpActionUnit use this value instead of reading PumpAttribute again,
      /// and both clear the flag once they have used it.
      /// </summary>
      private PumpAttributeEnum m_typePumpAttribute;
      private bool m_boolPumpAttributeSet;
      /// <summary>
      /// The TCV attribute recorded by GetTCVAttribute. Only GetTCVAction reads it, because TCVs
      /// have no unit handler.
      /// </summary>
      private TCVAttributeEnum m_typeTCVAttribute;
      private bool m_boolTCVAttributeSet;
      /// <summary>
      /// Starts at the status attribute. GetFCVAttribute overwrites it and sets the flag, and the
      /// FCV value and unit steps read the FCVAttribute field themselves whenever the flag is
      /// false.
      /// </summary>
      private FCVAttributeEnum m_typeFCVAttribute = FCVAttributeEnum.ActionFCVStatusType;
      private bool m_boolFCVAttributeSet;
      /// <summary>
      /// Shared by PRV, PSV and PBV actions. It starts at the status attribute and follows the same
      /// set-flag-then-clear pattern as the FCV state above.
      /// </summary>
      private PRVAttributeEnum m_typePRVAttribute = PRVAttributeEnum.ActionPressureValveStatusType;
      private bool m_boolPRVAttributeSet;
      /// <summary>
      /// Cache of Label fields keyed by domain element type id, filled one type at a time by
      /// GetDomainElementLabelField.
      /// </summary>
      private IHmIDToObjectDictionary m_dictionaryLabelFields;
      private IField m_fieldDescriptionField;

      /// <summary>
      /// Only the action type field is stored here. The dictionary, the data set and the prefix
      /// flag go to the base class, and every other field is fetched on first use.
      /// </summary>
      public ControlActionSummaryField(IField afieldActionType, System.Collections.IDictionary adictionaryFields, IDomainDataSet adataSet,
          bool aboolIsPrefixed)
          : base(adictionaryFields, adataSet, aboolIsPrefixed)
      {
         m_fieldActionType = afieldActionType;
      }

      #region IField Members

      /// <summary>
      /// Prefixed and plain instances report different names. The prefixed form also quotes element
      /// labels and wraps simple actions in braces together with their action label.
      /// </summary>
      public override string Name
      {
         get
         {
            return IsPrefixed ? "ControlActionSummaryFieldPrefixed" : "ControlActionSummaryField";
         }
      }

      /// <summary>
      /// Returns the template for whatever id is currently in m_intTempId. Callers that need the
      /// template of a specific action save m_intTempId, set it to that id, read this property, and
      /// then restore the saved value.
      /// </summary>
      public override object DefaultValue
      {
         get
         {
            return GetDefaultValue(m_intTempId);
         }
      }

      #endregion

      /// <summary>
      /// Returns an empty string for null input. Otherwise the template comes from the action
      /// itself, not from the argument. If DefineDescription is false, simple actions use the
      /// default masks and composite actions use "%v". If it is true, the stored description is
      /// used, with "text" treated as empty. Every valid mask that is present is then replaced, and
      /// in prefixed mode simple actions are wrapped with their label.
      /// </summary>
      protected override string ExpandDescription(string astringUnExpandedDescription, int aintId)
      {
         if (astringUnExpandedDescription == null)
         {
            return "";
         }

         string strDescription = astringUnExpandedDescription;


         if (astringUnExpandedDescription == "text")
         {
            int intTempId = m_intTempId;
            m_intTempId = aintId;

            astringUnExpandedDescription = (string)DefaultValue;

            m_intTempId = intTempId;
         }

         // Read once and used both to choose the template and to decide on the prefix wrapping at
         // the end.
         bool boolIsSimple = ((ControlActionTypeEnum)ControlActionTypeField.GetValue(aintId) == ControlActionTypeEnum.SimpleActionType);

         // This flag field is looked up on every call, unlike the lazily cached fields at the
         // bottom of the class.
         IField fieldControlActionDefineDescription = DomainDataSet.FieldManager.SupportElementField("IdahoControlAction_DefineDescription",
             55);

         if ((bool)fieldControlActionDefineDescription.GetValue(aintId) == false)
         {
            if (boolIsSimple)
            {
               // Joins the default masks with single spaces and leaves no trailing space. With the
               // five defaults the result is "%e %a %o %v %u".
               int intLength = DefaultMasks.Length;
               StringBuilder stringDefaultMask = new StringBuilder();
               for (int I = 0; I < intLength; I++)
               {
                  if (I == (intLength - 1))
                  {
                     stringDefaultMask.Append(DefaultMasks[I]);
                  }
                  else
                  {
                     stringDefaultMask.Append(DefaultMasks[I] + " ");
                  }
               }
               strDescription = stringDefaultMask.ToString();
            }
            else
            {
               // Composite actions show only their value mask, which ExpandValueMask turns into
               // the comma-joined list of member descriptions.
               strDescription = "%v";
            }
         }
         else
         {
            strDescription = (string)DescriptionField.GetValue(aintId);
            // A stored "text" becomes empty, so no masks are expanded. In prefixed mode a simple
            // action then yields "{label:  }".
            if (strDescription == "text")
            {
               strDescription = string.Empty;
            }
         }

         // Masks are visited in list order, so %a is expanded before %v and %u and the attribute
         // state it records is ready for them. Replace swaps every occurrence of a mask for a
         // single expansion, and masks that are not present are never expanded at all.
         foreach (string strMask in ValidMasks)
         {
            int intIndex = strDescription.IndexOf(strMask);

            if (intIndex > -1)
            {
               strDescription = strDescription.Replace(strMask, ExpandMask(strMask, aintId));
            }
         }

         if (IsPrefixed)
         {
            if (boolIsSimple)
            {
               // Example: label "A1" and expanded text "X" give "{A1:  X}", with two spaces after
               // the colon. Composite actions are never wrapped.
               strDescription = "{" + (string)ControlActionLabelField.GetValue(aintId) + ":  " + strDescription + "}";
            }
         }

         return strDescription;
      }

      #region ForExpandDescriptions

      /// <summary>
      /// The element-label mask always resolves to the action's own label, whatever the mask text
      /// is.
      /// </summary>
      protected override string ExpandControlElementLabel(string astringMask, int aintId)
      {
         return (string)ControlActionLabelField.GetValue(aintId);
      }

      /// <summary>
      /// For this mask, Fields holds a single field, and its string value for the id is returned
      /// unchanged.
      /// </summary>
      protected override string ExpandOperator(string astringMask, int aintId)
      {
         IField field = (IField)Fields[astringMask];
         string strAction = (string)field.GetValue(aintId);

         return strAction;
      }

      /// <summary>
      /// The mask's field holds an element id. A positive id that exists yields that element's
      /// label, quoted in prefixed mode. A positive id no longer in the data set yields the
      /// deletedElement text. Null, DBNull, zero or a negative id yields NoControlElement.
      /// </summary>
      protected override string ExpandElementMask(string astringMask, int aintId)
      {
         IField field = (IField)Fields[astringMask];
         object objectElementValue = field.GetValue(aintId);

         if (objectElementValue != null && objectElementValue != System.DBNull.Value)
         {
            int intId = (int)objectElementValue;
            if (intId > 0)
            {
               if (DomainDataSet.Exists(intId))
               {
                  // Label fields differ per element type, so the type is resolved first and its
                  // field is taken from the GetDomainElementLabelField cache.
                  IField fieldElementLabel = GetDomainElementLabelField(DomainDataSet.DomainElementTypeID(intId));
                  if (IsPrefixed)
                  {
                     return "\"" + (string)fieldElementLabel.GetValue(intId) + "\"";
                  }
                  return (string)fieldElementLabel.GetValue(intId);
               }
               else
               {
                  return TextManager.Current["deletedElement"];
               }
            }
         }

         return TextManager.Current["NoControlElement"];
      }

      /// <summary>
      /// For this mask, Fields holds a dictionary of fields rather than a single field. The target
      /// element is read through a ReferenceField wrapped around SimpleActionType_Element, and the
      /// element's type chooses the attribute text. Types without a case, and missing or
      /// non-positive ids, return the mask unchanged, so it stays literally in the description.
      /// </summary>
      protected override string ExpandActionMask(string astringMask, int aintId)
      {
         System.Collections.IDictionary dictionaryFields = (System.Collections.IDictionary)Fields[astringMask];
         IField elementField = new ReferenceField((IField)dictionaryFields["SimpleActionType_Element"] as IEditField);
         object objectElementValue = elementField.GetValue(aintId);

         if (objectElementValue != null && objectElementValue != System.DBNull.Value)
         {
            // This value is used as an element id and passed to DomainElementTypeID to find which
            // handler applies.
            int intTargetElementTypeId = (int)elementField.GetValue(aintId);
            if (intTargetElementTypeId > 0)
            {
               switch ((DomainElementType)DomainDataSet.DomainElementTypeID(intTargetElementTypeId))
               {
                  case DomainElementType.IdahoPipeElementManager:
                     return GetPipeAttribute(astringMask, aintId, dictionaryFields);

                  case DomainElementType.StandardPumpElementManager:
                  // Both pump kinds share one attribute handler and the same m_typePumpAttribute
                  // state.
                  case DomainElementType.VariableSpeedPumpBatteryElementManager:
                     return GetPumpAttribute(astringMask, aintId, dictionaryFields);

                  case DomainElementType.TCVElementManager:
                     return GetTCVAttribute(astringMask, aintId, dictionaryFields);

                  case DomainElementType.GPVElementManager:
                     // GPVs have one fixed attribute text and record no attribute state, unlike
                     // the other valve kinds.
                     return FastGetResourceStringForKey("gpvattribute_actiongpvstatustype");
                  case DomainElementType.FCVElementManager:
                     return GetFCVAttribute(astringMask, aintId, dictionaryFields);

                  case DomainElementType.PRVElementManager:
                  case DomainElementType.PSVElementManager:
                  // PRVs, PSVs and PBVs share the pressure valve handlers and the
                  // m_typePRVAttribute state.
                  case DomainElementType.PBVElementManager:
                     return GetPressureValveAttribute(astringMask, aintId, dictionaryFields);
               }
            }
         }

         return astringMask;
      }

      /// <summary>
      /// Simple actions expand to the target element's status or setting. Composite actions expand
      /// to the list of member descriptions. Any other action type leaves the mask unchanged.
      /// </summary>
      protected override string ExpandValueMask(string astringMask, int aintId)
      {
         switch ((ControlActionTypeEnum)ControlActionTypeField.GetValue(aintId))
         {
            case ControlActionTypeEnum.SimpleActionType:
               return ExpandSimpleActionValueMask(astringMask, aintId);

            case ControlActionTypeEnum.CompositeActionType:
               return ExpandCompositeActionValueMask(astringMask, aintId);
         }

         return astringMask;
      }

      /// <summary>
      /// Units are always looked up through the %v field dictionary, whatever mask is passed in,
      /// because the element and setting fields live there. Only FCVs, pressure valves and pumps
      /// can have a unit. Every other case, including a missing target, returns empty, so the mask
      /// disappears from the text.
      /// </summary>
      protected override string ExpandUnitMask(string astringMask, int aintId)
      {
         System.Collections.IDictionary dictionaryFields = (System.Collections.IDictionary)Fields["%v"];
         IField elementField = new ReferenceField((IField)dictionaryFields["SimpleActionType_Element"] as IEditField);

         object objectElementValue = elementField.GetValue(aintId);

         if (objectElementValue != null && objectElementValue != System.DBNull.Value)
         {
            int intTargetElementTypeId = (int)elementField.GetValue(aintId);
            if (intTargetElementTypeId > 0)
            {
               switch ((DomainElementType)DomainDataSet.DomainElementTypeID(intTargetElementTypeId))
               {
                  case DomainElementType.FCVElementManager:
                     return GetFCVUnit(astringMask, aintId, dictionaryFields);

                  case DomainElementType.PRVElementManager:
                  case DomainElementType.PSVElementManager:
                  case DomainElementType.PBVElementManager:
                     return GetPressureValveUnit(astringMask, aintId, dictionaryFields);

                  case DomainElementType.StandardPumpElementManager:
                  case DomainElementType.VariableSpeedPumpBatteryElementManager:
                     return GetPumpActionUnit(astringMask, aintId, dictionaryFields);

                  default:
                     return string.Empty;
               }
            }
         }

         return string.Empty;
      }

      /// <summary>
      /// Only CompositeActionType counts as composite; any other stored type is treated as not
      /// composite.
      /// </summary>
      protected override bool GetIsComposite(int id)
      {
         return (ControlActionTypeEnum)ControlActionTypeField.GetValue(id) == ControlActionTypeEnum.CompositeActionType;
      }

      /// <summary>
      /// The finished summary is written into the action's Notes field through IEditField.
      /// </summary>
      protected override void SaveSummary(int aintId, string astringSummary)
      {
         ((IEditField)NotesField).SetValue(aintId, astringSummary);
      }

      /// <summary>
      /// Compares the new text with the stored expanded description and writes only when they
      /// differ, so an unchanged summary causes no write.
      /// </summary>
      protected override void SaveExpandedDescription(int aintId, string astringDescription)
      {
         string strExpandedDescription = (string)ExpandedDescription.GetValue(aintId);
         if (strExpandedDescription != astringDescription)
         {
            ((IEditField)ExpandedDescription).SetValue(aintId, astringDescription);
         }
      }

      #endregion

      #region Misc

      /// <summary>
      /// Unlike the default list, this list includes %#. Its order puts %a ahead of %v and %u,
      /// which the attribute state depends on.
      /// </summary>
      protected override string[] GetValidMasks()
      {
         return new string[] { "%#", "%e", "%a", "%o", "%v", "%u" };
      }

      /// <summary>
      /// The mask order used to build the template of a simple action that has no defined
      /// description.
      /// </summary>
      protected override string[] GetDefaultMasks()
      {
         return new string[] { "%e", "%a", "%o", "%v", "%u" };
      }

      #endregion

      #region Helper Methods
      /// <summary>
      /// Ids below 1 reset m_intTempId to -1 and return the standard template. Composite actions
      /// return "%v". Otherwise the stored description is returned, unless it is null, empty or
      /// "text", which also give the standard template. COLON holds a double-quote character, so
      /// the standard template is {"%e" %a %o %v}, with the element label in quotes.
      /// </summary>
      private string GetDefaultValue(int elementId)
      {
         const char COLON = '"';
         if (elementId < 1)
         {
            m_intTempId = -1;
            return @"{" + COLON + @"%e" + COLON + @" %a %o %v}";
         }

         // For composite actions the stored description is never consulted.
         if ((ControlActionTypeEnum)ControlActionTypeField.GetValue(elementId) == ControlActionTypeEnum.CompositeActionType)
         {
            return "%v";
         }

         object objDescription = DescriptionField.GetValue(elementId);
         if (objDescription == null || (objDescription != null && (((string)objDescription == string.Empty) || ((string)objDescription == "text"))))
         {
            return @"{" + COLON + @"%e" + COLON + @" %a %o %v}";
         }
         else
         {
            return (string)objDescription;
         }
      }

      /// <summary>
      /// The cache is sized to the number of domain element types when it is first created here.
      /// Each type's Label field is then fetched once and reused.
      /// </summary>
      private IField GetDomainElementLabelField(int aintDomainElementType)
      {
         if (m_dictionaryLabelFields == null)
         {
            m_dictionaryLabelFields = new HmIDToObjectHashtable(DomainDataSet.DomainDataSetType().DomainElementTypes().Count);
         }

         if (LabelFields[aintDomainElementType] == null)
         {
            LabelFields[aintDomainElementType] = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, aintDomainElementType);
         }

         return (IField)LabelFields[aintDomainElementType];
      }

      /// <summary>
      /// Dispatches on the target element's type, like ExpandActionMask, to the handler that
      /// formats the status or numeric setting. Missing targets and unhandled types return the mask
      /// unchanged.
      /// </summary>
      private string ExpandSimpleActionValueMask(string astringMask, int aintId)
      {
         System.Collections.IDictionary dictionaryFields = (System.Collections.IDictionary)Fields[astringMask];
         IField elementField = new ReferenceField((IField)dictionaryFields["SimpleActionType_Element"] as IEditField);

         object objectElementValue = elementField.GetValue(aintId);

         if (objectElementValue != null && objectElementValue != System.DBNull.Value)
         {
            int intTargetElementTypeId = (int)elementField.GetValue(aintId);
            if (intTargetElementTypeId > 0)
            {
               switch ((DomainElementType)DomainDataSet.DomainElementTypeID(intTargetElementTypeId))
               {
                  case DomainElementType.IdahoPipeElementManager:
                     return GetPipeStatus(astringMask, aintId, dictionaryFields);

                  case DomainElementType.StandardPumpElementManager:
                  case DomainElementType.VariableSpeedPumpBatteryElementManager:
                     return GetPumpAction(astringMask, aintId, dictionaryFields);

                  case DomainElementType.TCVElementManager:
                     return GetTCVAction(astringMask, aintId, dictionaryFields);

                  case DomainElementType.FCVElementManager:
                     return GetFCVAction(astringMask, aintId, dictionaryFields);

                  case DomainElementType.PRVElementManager:
                  case DomainElementType.PSVElementManager:
                  case DomainElementType.PBVElementManager:
                     return GetPressureValveAction(astringMask, aintId, dictionaryFields);

                  case DomainElementType.GPVElementManager:
                     return GetGPVAction(astringMask, aintId, dictionaryFields);
               }
            }
         }

         return astringMask;
      }

      /// <summary>
      /// Builds a comma-separated list of the member actions' expanded descriptions. A member count
      /// of zero gives the NoControlElement text. Members whose id is missing, non-positive or no
      /// longer in the data set are skipped.
      /// </summary>
      private string ExpandCompositeActionValueMask(string astringMask, int aintId)
      {
         System.Collections.IDictionary dictionaryFields = (System.Collections.IDictionary)Fields[astringMask];
         IField fieldCollectionCount = (IField)dictionaryFields["ActionCollectionCount"];
         // This count, not the number of rows actually emitted, decides where separators go. With
         // a count of 3 and members expanding to "a", "b" and "c", the result is "a, b, c".
         int intRealCount = (int)fieldCollectionCount.GetValue(aintId);

         if (intRealCount == 0)
         {
            return TextManager.Current["NoControlElement"];
         }

         IField fieldActionCollection = (IField)dictionaryFields["ActionCollection"];
         ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)fieldActionCollection.GetValue(aintId);
         IField fieldControlElementToAction = collectionFieldListManager.Field("ActionCollection_ControlAction");
         IField fieldControlActionDescription = (IField)dictionaryFields["IdahoControlAction_Description"];
         string strReturned = "";

         // Values of the member-id field, indexed by row position from 0 to Count - 1.
         System.Collections.IDictionary dictionaryCollection = fieldControlElementToAction.GetValues();

         for (int i = 0; i < collectionFieldListManager.Count; i++)
         {
            if (dictionaryCollection[i] != null && dictionaryCollection[i] != System.DBNull.Value)
            {
               int intControlActionId = (int)dictionaryCollection[i];
               if (intControlActionId > 0)
               {
                  if (DomainDataSet.Exists(intControlActionId))
                  {
                     string strDefinition = (string)fieldControlActionDescription.GetValue(intControlActionId);
                     // A member that still holds "text" gets its default template through the
                     // m_intTempId swap, and that template is written back, so later expansions
                     // find a real template.
                     if (strDefinition == "text")
                     {
                        int intTempId = m_intTempId;
                        m_intTempId = intControlActionId;
                        strDefinition = (string)DefaultValue;
                        ((IEditField)fieldControlActionDescription).SetValue(intControlActionId, strDefinition);

                        // Restores the saved id so that later DefaultValue reads see the caller's
                        // id again.
                        m_intTempId = intTempId;
                     }

                     if (!IsPrefixed)
                     {
                        const char COLON = '"';
                        string strProposedExpandedDesc = ExpandMask("%e", intControlActionId);
                        if (strProposedExpandedDesc == TextManager.Current["NoControlElement"])
                        {
                           if ((strDefinition == @"{" + COLON + @"%e" + COLON + @" %a %o %v}") || (strDefinition == @"{" + COLON + @"%e" + COLON + @" %a %o %v %u}"))
                           {
                              if (i < intRealCount - 1)
                              {
                                 strReturned += "<none>, ";
                              }
                              else
                              {
                                 strReturned += "<none>";
                              }
                              continue;
                           }
                        }

                        // The member's definition is passed to the inherited SetValue, and then
                        // its description is expanded recursively with the member's own id.
                        SetValue(intControlActionId, strDefinition);
                        string strExpandedDescription = ExpandDescription(strDefinition, intControlActionId);
                        if (i < intRealCount - 1)
                        {
                           strReturned += strExpandedDescription + ", ";
                        }
                        else
                        {
                           strReturned += strExpandedDescription;
                        }
                     }
                     else
                     {
                        SetValue(intControlActionId, strDefinition);
                        string strExpandedDescription = ExpandDescription(strDefinition, intControlActionId);
                        if (i < intRealCount - 1)
                        {
                           strReturned += strExpandedDescription + ", ";
                        }
                        else
                        {
                           strReturned += strExpandedDescription;
                        }
                     }
                  }
               }
            }
         }

         return strReturned;
      }

      #region Pipe Status

      /// <summary>
      /// Pipes have a single attribute, so the fixed status text is returned without reading any
      /// field.
      /// </summary>
      private string GetPipeAttribute(string astringMask, int aintId, System.Collections.IDictionary afieldsAction)
      {
         return TextManager.Current["pipeattribute_actionpipestatustype"];
      }

      /// <summary>
      /// The status is translated only when the field holds a boxed int. Null, DBNull, any other
      /// value type and unknown statuses all return the mask unchanged.
      /// </summary>
      private string GetPipeStatus(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldStatus = (IField)afieldsValue["ActionPipeStatus"];

         object objectStatus = fieldStatus.GetValue(aintId);

         if (objectStatus is int)
         {
            switch ((ActionPipeStatusEnum)objectStatus)
            {
               case ActionPipeStatusEnum.OpenType:
                  return FastGetResourceStringForKey("actionpipestatus_opentype");

               case ActionPipeStatusEnum.OffType:
                  return FastGetResourceStringForKey("actionpipestatus_offtype");

               default:
                  return astringMask;
            }
         }

         return astringMask;
      }
      #endregion

      #region Pump Status
      /// <summary>
      /// For each of the four known attributes, records the attribute, sets m_boolPumpAttributeSet
      /// and returns the attribute's localized name. An unknown value clears the flag and returns
      /// the mask.
      /// </summary>
      private string GetPumpAttribute(string astringMask, int aintId, System.Collections.IDictionary afieldsAction)
      {
         IField fieldElementStatusType = (IField)afieldsAction["PumpAttribute"];
         switch ((PumpAttributeEnum)fieldElementStatusType.GetValue(aintId))
         {
            case PumpAttributeEnum.ActionPumpStatusType:
               {
                  m_typePumpAttribute = PumpAttributeEnum.ActionPumpStatusType;
                  m_boolPumpAttributeSet = true;
                  return FastGetResourceStringForKey("pumpattribute_actionpumpstatustype");
               }

            case PumpAttributeEnum.ActionPumpSettingType:
               {
                  m_typePumpAttribute = PumpAttributeEnum.ActionPumpSettingType;
                  m_boolPumpAttributeSet = true;
                  return FastGetResourceStringForKey("pumpattribute_actionpumpsettingtype");
               }

            case PumpAttributeEnum.ActionPumpPressureSetting:
               {
                  m_typePumpAttribute = PumpAttributeEnum.ActionPumpPressureSetting;
                  m_boolPumpAttributeSet = true;
                  return FastGetResourceStringForKey("pumpattribute_actionpumppressuresettingtype");
               }

            case PumpAttributeEnum.ActionPumpHeadSetting:
               {
                  m_typePumpAttribute = PumpAttributeEnum.ActionPumpHeadSetting;
                  m_boolPumpAttributeSet = true;
                  return FastGetResourceStringForKey("pumpattribute_actionpumpheadsettingtype");
               }
         }

         m_boolPumpAttributeSet = false;
         return astringMask;
      }

      /// <summary>
      /// Uses the attribute recorded by %a when the flag is set, and otherwise reads PumpAttribute
      /// for this id. Every branch clears the flag, so only the first of the value and unit steps
      /// reuses the recorded attribute, and the other reads the field again.
      /// </summary>
      private string GetPumpAction(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolPumpAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["PumpAttribute"];
            m_typePumpAttribute = (PumpAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }

         switch (m_typePumpAttribute)
         {
            case PumpAttributeEnum.ActionPumpStatusType:
               m_boolPumpAttributeSet = false;
               return GetPumpStatus(astringMask, aintId, afieldsValue);

            case PumpAttributeEnum.ActionPumpSettingType:
               {
                  m_boolPumpAttributeSet = false;
                  IField fieldRelativeSpeedOrEfficiency
                      = (IField)afieldsValue["ActionPumpSettingType_RelativeSpeedFactor"];

                  // The setting field is cast to IDomainField for its FieldType and to
                  // IUnitizedField for formatting, so it must implement both interfaces.
                  IFieldType fieldTypeRelativeSpeedOrEfficiency = (fieldRelativeSpeedOrEfficiency as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldRelativeSpeedOrEfficiency, fieldTypeRelativeSpeedOrEfficiency, aintId);
               }

            case PumpAttributeEnum.ActionPumpPressureSetting:
               {
                  m_boolPumpAttributeSet = false;

                  // Pressure settings throw NotSupportedException when the data set lacks
                  // target-pressure support, so callers expanding such actions must expect that
                  // exception.
                  if (!LogicalControlLibrary.SupportsPumpPressureSettingTargetPressure(DomainDataSet))
                  {
                     throw new NotSupportedException("Pump Pressure Setting not supported.");
                  }

                  IField fieldPressure
                      = (IField)afieldsValue["ActionPumpPressureSettingType_TargetPressure"];

                  IFieldType fieldTypePressure = (fieldPressure as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldPressure, fieldTypePressure, aintId);
               }

            case PumpAttributeEnum.ActionPumpHeadSetting:
               {
                  m_boolPumpAttributeSet = false;

                  // Head settings are guarded by the same target-pressure support check.
                  if (!LogicalControlLibrary.SupportsPumpPressureSettingTargetPressure(DomainDataSet))
                  {
                     throw new NotSupportedException("Pump Head Setting not supported.");
                  }

                  IField fieldHead
                      = (IField)afieldsValue["ActionPumpHeadSettingType_TargetHead"];

                  IFieldType fieldTypeHead = (fieldHead as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldHead, fieldTypeHead, aintId);
               }
         }

         m_boolPumpAttributeSet = false;
         return astringMask;
      }

      /// <summary>
      /// Maps the on and off statuses to localized text; any other value returns the mask.
      /// </summary>
      private string GetPumpStatus(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldElementStatusType = (IField)afieldsValue["ActionPumpStatus"];

         switch ((ActionPumpStatusEnum)fieldElementStatusType.GetValue(aintId))
         {
            case ActionPumpStatusEnum.OnType:
               return FastGetResourceStringForKey("actionpumpstatus_ontype");

            case ActionPumpStatusEnum.OffType:
               return FastGetResourceStringForKey("actionpumpstatus_offtype");

            default:
               return astringMask;
         }
      }

      /// <summary>
      /// Mirrors GetPumpAction but returns the unit text of the same setting field instead of its
      /// value. Status attributes and unknown values have no unit and return empty. Every branch
      /// clears the flag.
      /// </summary>
      private string GetPumpActionUnit(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolPumpAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["PumpAttribute"];
            m_typePumpAttribute = (PumpAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }

         switch (m_typePumpAttribute)
         {
            case PumpAttributeEnum.ActionPumpPressureSetting:
               {
                  m_boolPumpAttributeSet = false;
                  IField fieldPressure
                      = (IField)afieldsValue["ActionPumpPressureSettingType_TargetPressure"];

                  IFieldType fieldTypePressure = (fieldPressure as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldPressure, fieldTypePressure, aintId);
               }

            case PumpAttributeEnum.ActionPumpHeadSetting:
               {
                  m_boolPumpAttributeSet = false;

                  if (!LogicalControlLibrary.SupportsPumpPressureSettingTargetPressure(DomainDataSet))
                  {
                     throw new NotSupportedException("Pump Head Setting not supported.");
                  }

                  IField fieldHead
                      = (IField)afieldsValue["ActionPumpHeadSettingType_TargetHead"];

                  IFieldType fieldTypeHead = (fieldHead as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldHead, fieldTypeHead, aintId);
               }

            case PumpAttributeEnum.ActionPumpSettingType:
               {
                  m_boolPumpAttributeSet = false;

                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionPumpSettingType_RelativeSpeedFactor"];
                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }

            case PumpAttributeEnum.ActionPumpStatusType:
               m_boolPumpAttributeSet = false;
               return string.Empty;

            default:
               m_boolPumpAttributeSet = false;
               return string.Empty;
         }
      }
      #endregion

      #region TCVStatus
      /// <summary>
      /// Same pattern as GetPumpAttribute for the two TCV attributes. An unknown value clears the
      /// flag and returns the mask.
      /// </summary>
      private string GetTCVAttribute(string astringMask, int aintId, System.Collections.IDictionary afieldsAction)
      {
         IField fieldElementStatusType = (IField)afieldsAction["TCVAttribute"];
         switch ((TCVAttributeEnum)fieldElementStatusType.GetValue(aintId))
         {
            case TCVAttributeEnum.ActionTCVStatusType:
               {
                  m_typeTCVAttribute = TCVAttributeEnum.ActionTCVStatusType;
                  m_boolTCVAttributeSet = true;
                  return FastGetResourceStringForKey("tcvattribute_actiontcvstatustype");
               }

            case TCVAttributeEnum.ActionTCVSettingType:
               {
                  m_typeTCVAttribute = TCVAttributeEnum.ActionTCVSettingType;
                  m_boolTCVAttributeSet = true;
                  return FastGetResourceStringForKey("tcvattribute_actiontcvsettingtype");
               }
         }
         m_boolTCVAttributeSet = false;
         return astringMask;
      }

      /// <summary>
      /// A setting attribute returns the formatted headloss coefficient, and a status attribute
      /// returns the localized status. Every branch clears the flag, because TCVs have no unit step
      /// that could still use it.
      /// </summary>
      private string GetTCVAction(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolTCVAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["TCVAttribute"];
            m_typeTCVAttribute = (TCVAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }

         switch (m_typeTCVAttribute)
         {
            case TCVAttributeEnum.ActionTCVStatusType:
               m_boolTCVAttributeSet = false;
               return GetTCVStatus(astringMask, aintId, afieldsValue);

            case TCVAttributeEnum.ActionTCVSettingType:
               {
                  m_boolTCVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionTCVSettingType_HeadlossCoefficient"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }
         }

         m_boolTCVAttributeSet = false;
         return astringMask;
      }

      /// <summary>
      /// Closed and inactive map to localized text; any other status returns the mask.
      /// </summary>
      private string GetTCVStatus(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldElementStatusType = (IField)afieldsValue["TCVStatus"];

         switch ((TCVStatusEnum)fieldElementStatusType.GetValue(aintId))
         {
            case TCVStatusEnum.ClosedType:
               return FastGetResourceStringForKey("tcvstatus_closedtype");

            case TCVStatusEnum.InactiveType:
               return FastGetResourceStringForKey("tcvstatus_inactivetype");

            default:
               return astringMask;
         }
      }
      #endregion

      #region GPVStatus
      /// <summary>
      /// Reads GPVStatus directly. GPVs have no attribute step, so no instance state is involved.
      /// </summary>
      private string GetGPVAction(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldElementStatusType = (IField)afieldsValue["GPVStatus"];

         switch ((GPVStatusEnum)fieldElementStatusType.GetValue(aintId))
         {
            case GPVStatusEnum.ClosedType:
               return FastGetResourceStringForKey("gpvstatus_closedtype");

            case GPVStatusEnum.ActiveType:
               return FastGetResourceStringForKey("gpvstatus_activetype");

            default:
               return astringMask;
         }
      }
      #endregion

      #region FCVStatus
      /// <summary>
      /// For the two known attributes, records the FCV attribute and sets the flag. An unknown
      /// value returns the mask and leaves the flag as it was.
      /// </summary>
      private string GetFCVAttribute(string astringMask, int aintId, System.Collections.IDictionary afieldsAction)
      {
         IField fieldElementStatusType = (IField)afieldsAction["FCVAttribute"];
         switch ((FCVAttributeEnum)fieldElementStatusType.GetValue(aintId))
         {
            case FCVAttributeEnum.ActionFCVSettingType:
               {
                  m_typeFCVAttribute = FCVAttributeEnum.ActionFCVSettingType;
                  m_boolFCVAttributeSet = true;
                  return FastGetResourceStringForKey("fcvattribute_actionfcvsettingtype");
               }

            case FCVAttributeEnum.ActionFCVStatusType:
               {
                  m_typeFCVAttribute = FCVAttributeEnum.ActionFCVStatusType;
                  m_boolFCVAttributeSet = true;
                  return FastGetResourceStringForKey("fcvattribute_actionfcvstatustype");
               }
         }
         return astringMask;
      }

      /// <summary>
      /// A setting attribute returns the formatted discharge, and a status attribute delegates to
      /// GetFCVStatus. Both branches clear the flag.
      /// </summary>
      private string GetFCVAction(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolFCVAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["FCVAttribute"];
            m_typeFCVAttribute = (FCVAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }

         switch (m_typeFCVAttribute)
         {
            case (FCVAttributeEnum.ActionFCVSettingType):
               {
                  m_boolFCVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionFCVSettingType_Discharge"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }


            case (FCVAttributeEnum.ActionFCVStatusType):
               {
                  m_boolFCVAttributeSet = false;
                  return GetFCVStatus(astringMask, aintId, afieldsValue);
               }
         }

         m_boolFCVAttributeSet = false;
         return astringMask;
      }

      private string GetFCVStatus(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldElementStatusType = (IField)afieldsValue["FCVStatus"];

         switch ((FCVStatusEnum)fieldElementStatusType.GetValue(aintId))
         {
            case FCVStatusEnum.ClosedType:
               return FastGetResourceStringForKey("fcvstatus_closedtype");

            case FCVStatusEnum.InactiveType:
               return FastGetResourceStringForKey("fcvstatus_inactivetype");

            default:
               return astringMask;
         }
      }


      /// <summary>
      /// Returns the discharge unit for a setting attribute and clears the flag. For a status
      /// attribute it returns empty without touching the flag.
      /// </summary>
      private string GetFCVUnit(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolFCVAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["FCVAttribute"];
            m_typeFCVAttribute = (FCVAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }

         switch (m_typeFCVAttribute)
         {
            case FCVAttributeEnum.ActionFCVSettingType:
               {
                  m_boolFCVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionFCVSettingType_Discharge"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }

            case FCVAttributeEnum.ActionFCVStatusType:
               {
                  return string.Empty;
               }
         }

         m_boolFCVAttributeSet = false;
         return string.Empty;
      }
      #endregion

      #region PRVStatus
      /// <summary>
      /// Reads PRVAttribute for PRV, PSV and PBV actions. Setting type, setting pressure and status
      /// each record the attribute and set the flag. An unknown value returns the mask and leaves
      /// the flag as it was.
      /// </summary>
      private string GetPressureValveAttribute(string astringMask, int aintId, System.Collections.IDictionary afieldsAction)
      {
         IField fieldElementStatusType = (IField)afieldsAction["PRVAttribute"];
         switch ((PRVAttributeEnum)fieldElementStatusType.GetValue(aintId))
         {
            case (PRVAttributeEnum.ActionPressureValveSettingType):
               {
                  m_typePRVAttribute = PRVAttributeEnum.ActionPressureValveSettingType;
                  m_boolPRVAttributeSet = true;
                  return FastGetResourceStringForKey("prvattribute_actionpressurevalvesettingtype");
               }

            case (PRVAttributeEnum.ActionPressureValveSettingPressure):
               {
                  m_typePRVAttribute = PRVAttributeEnum.ActionPressureValveSettingPressure;
                  m_boolPRVAttributeSet = true;
                  return FastGetResourceStringForKey("prvattribute_actionpressurevalvesettingpressuretype");
               }

            case (PRVAttributeEnum.ActionPressureValveStatusType):
               {
                  m_typePRVAttribute = PRVAttributeEnum.ActionPressureValveStatusType;
                  m_boolPRVAttributeSet = true;
                  return FastGetResourceStringForKey("prvattribute_actionpressurevalvestatustype");
               }
         }

         return astringMask;
      }

      /// <summary>
      /// The setting type formats ActionPressureValveSettingType_HydraulicGrade, the setting
      /// pressure formats ActionPressureValveSettingType_Pressure, and the status delegates to
      /// GetPRVStatus. Every branch clears the flag.
      /// </summary>
      private string GetPressureValveAction(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolPRVAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["PRVAttribute"];
            m_typePRVAttribute = (PRVAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }
         switch (m_typePRVAttribute)
         {
            case (PRVAttributeEnum.ActionPressureValveSettingType):
               {
                  m_boolPRVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionPressureValveSettingType_HydraulicGrade"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }


            case (PRVAttributeEnum.ActionPressureValveSettingPressure):
               {
                  m_boolPRVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionPressureValveSettingType_Pressure"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValue((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }

            case (PRVAttributeEnum.ActionPressureValveStatusType):
               {
                  m_boolPRVAttributeSet = false;
                  return GetPRVStatus(astringMask, aintId, afieldsValue);
               }
         }

         m_boolPRVAttributeSet = false;
         return astringMask;
      }

      /// <summary>
      /// Closed and inactive map to localized text; any other status returns the mask.
      /// </summary>
      private string GetPRVStatus(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         IField fieldElementStatusType = (IField)afieldsValue["ActionPressureValveStatus"];

         switch ((ActionPressureValveStatusEnum)fieldElementStatusType.GetValue(aintId))
         {
            case ActionPressureValveStatusEnum.ClosedType:
               return FastGetResourceStringForKey("actionpressurevalvestatus_closedtype");

            case ActionPressureValveStatusEnum.InactiveType:
               return FastGetResourceStringForKey("actionpressurevalvestatus_inactivetype");

            default:
               return astringMask;
         }
      }

      /// <summary>
      /// Unit counterpart of GetPressureValveAction, using the same two setting fields. Status and
      /// unknown attributes return empty. Every branch clears the flag.
      /// </summary>
      private string GetPressureValveUnit(string astringMask, int aintId, System.Collections.IDictionary afieldsValue)
      {
         if (!m_boolPRVAttributeSet)
         {
            IField fieldElementStatusType = (IField)afieldsValue["PRVAttribute"];
            m_typePRVAttribute = (PRVAttributeEnum)fieldElementStatusType.GetValue(aintId);
         }
         switch (m_typePRVAttribute)
         {
            case PRVAttributeEnum.ActionPressureValveSettingType:
               {
                  m_boolPRVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionPressureValveSettingType_HydraulicGrade"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }

            case PRVAttributeEnum.ActionPressureValveSettingPressure:
               {
                  m_boolPRVAttributeSet = false;
                  IField fieldElementStatusType
                      = (IField)afieldsValue["ActionPressureValveSettingType_Pressure"];

                  IFieldType fieldTypeElementStatusType = (fieldElementStatusType as IDomainField).FieldType;
                  return GetNumericValueUnit((IUnitizedField)fieldElementStatusType, fieldTypeElementStatusType, aintId);
               }

            case PRVAttributeEnum.ActionPressureValveStatusType:
               {
                  m_boolPRVAttributeSet = false;
                  return string.Empty;
               }
         }

         m_boolPRVAttributeSet = false;
         return string.Empty;
      }

      #endregion

      #endregion

      #region Helper Methods

      #region Helper Properties

      /// <summary>
      /// Returns the action type field supplied to the constructor; unlike the properties below, it
      /// is never looked up lazily.
      /// </summary>
      private IField ControlActionTypeField
      {
         get
         {
            return m_fieldActionType;
         }

      }

      /// <summary>
      /// Label field of support element type 55, fetched on first use and cached.
      /// </summary>
      private IField ControlActionLabelField
      {
         get
         {
            if (m_fieldControlActionLabelField == null)
            {
               m_fieldControlActionLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, 55);
            }

            return m_fieldControlActionLabelField;
         }
      }

      /// <summary>
      /// Lazily created cache of per-type label fields, used by GetDomainElementLabelField.
      /// </summary>
      private IHmIDToObjectDictionary LabelFields
      {
         get
         {
            if (m_dictionaryLabelFields == null)
            {
               m_dictionaryLabelFields = new HmIDToObjectHashtable(16);
            }

            return m_dictionaryLabelFields;
         }
      }

      /// <summary>
      /// Stored description template of each control action. ExpandDescription and GetDefaultValue
      /// treat the value "text" in it as no description.
      /// </summary>
      private IField DescriptionField
      {
         get
         {
            if (m_fieldDescriptionField == null)
            {
               m_fieldDescriptionField = DomainDataSet.FieldManager.SupportElementField("IdahoControlAction_Description",
                   55);
            }

            return m_fieldDescriptionField;
         }
      }

      /// <summary>
      /// Notes field that SaveSummary writes the finished summary into, fetched on first use.
      /// </summary>
      private IField NotesField
      {
         get
         {
            if (m_fieldNotes == null)
            {
               m_fieldNotes = DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.SupportElement, 55);
            }

            return m_fieldNotes;
         }
      }

      /// <summary>
      /// Field holding the expanded text written by SaveExpandedDescription, fetched on first use.
      /// </summary>
      private IField ExpandedDescription
      {
         get
         {
            if (m_fieldExpandedDescription == null)
            {
               m_fieldExpandedDescription = DomainDataSet.FieldManager.SupportElementField("IdahoControlAction_ExpandedDescription",
                   55);
            }

            return m_fieldExpandedDescription;
         }
      }

      #endregion

      #endregion
   }
}
