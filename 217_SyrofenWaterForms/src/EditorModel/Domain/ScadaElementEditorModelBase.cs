/*
 * Builds the property-grid editor model shared by SCADA elements. It swaps several inherited field
 * definitions for custom ones, so the target element, target attribute, computed target value,
 * storage unit, historical and realtime signal links and four alarm thresholds each get their own
 * pickers, commands and read-only rules. The constructor subscribes to the project's
 * support-element channel and fills ActiveAlarmMap, and Dispose removes that subscription. Signal
 * choice lists are cached in two fields and dropped when support elements of the watched types
 * have values set. Value-set handlers commit edits behind the IsRefreshing guard, so a commit that
 * fires them again does not recurse.
 */
namespace Syrofen.Water.Forms.EditorModel.Domain
{
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Reporting;
using Syrofen.Water.Forms.Adapting.SCADA;
using Syrofen.Water.Forms.EditorModel.Domain;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Support.Actions;

#endregion Using Directives

	/// <summary>
	/// Abstract base for SCADA element editor models; derived models can override
	/// SelectTargetElement, which backs the extra command on the target element field.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	[DefaultProperty("Label")]
	public abstract class ScadaElementEditorModelBase : WaterElementEditorModelBase
	{
		/// <summary>
		/// The subscription uses Project, so it must run after the base constructor has received
		/// the project. ActiveAlarmMap must exist before InitializeActiveAlarmMap adds entries to
		/// it.
		/// </summary>
		public ScadaElementEditorModelBase(
				IModelingElementManager amanager,
				NumericPresentationManager anpm,
				DomainElementEventChannel aeventChannelDomain,
				UndoManager aundoManager,
				IDomainProject aprojectDomain,
				IApplicationModel aapplicationmodel,
				IGraphicalParentFormUIModel parentFormUIModel
			)
			: base(
				"PaletteScadaElement",
				23,
				amanager,
				anpm,
				aeventChannelDomain,
				aundoManager,
				aprojectDomain,
				aapplicationmodel,
				parentFormUIModel
			)
		{
			((DomainElementEventChannel)((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel).ElementsChanged +=
				new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);

			// HandleEnableAlarmReadOnly later looks this map up by the stored ActiveAlarms value,
			// so it must hold an entry for every value that field can take.
			ActiveAlarmMap = new Dictionary<ActiveAlarmsEnum, IDictionary<string, bool>>();

			InitializeActiveAlarmMap();
		}

		/// <summary>
		/// A new delegate over the same target and method compares equal to the one added in the
		/// constructor, so this removes that subscription. The Project check skips the removal when
		/// the model has no project left.
		/// </summary>
		public override void Dispose()
		{
			if (Project != null)
			{
				((DomainElementEventChannel)((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel).ElementsChanged -=
					new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
			}

			base.Dispose();
		}

		/// <summary>
		/// The base builds the default definitions, and this method replaces some of them with
		/// customised versions. Many steps configure FieldDefinitions[Count - 1], so each
		/// configuration block has to follow directly after the Add it targets. Under a prototype
		/// manager the three result-backed fields are not added.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();

			// These four defaults are removed so that they can be added again below with custom
			// behaviour. The target element type comes back only for non-prototype managers, and
			// then as a result field.
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.ScadaTargetElementType.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.TargetAttribute.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.Scada_TargetElementStorageUnit.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.ScadaElementData_TargetElementValue.Name));

			// The target element is wrapped in a ReferenceField, and DBNull is the default when no
			// element is set.
			FieldDefinitions.Add(
				new ChoiceDomainFieldDefinition(
					this,
					new ReferenceField(EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_TargetElement)),
					WaterDomainDataSet.ScadaElementFields.Scada_TargetElement.Name,
					DBNull.Value
				)
			);
			// Count - 1 is the target element definition just added. Its extra command calls
			// SelectTargetElement, and its choices come from GetTargetElements, showing each
			// entry's Key and storing its Value. PickOnly limits input to that list.
			FieldDefinitions[FieldDefinitions.Count - 1].ExtraEditCommands.Add(
				new CommandItem(
					TextManager.Current[ "SelectTargetElement" ],
					new SimpleCommand(SelectTargetElement)
				)
			);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
				new ChoicesDelegate(GetTargetElements);

			if (!(Manager is IPrototypeDomainElementManager))
			{
				// The element type is read from the ScadaElementData result and shown as a choice
				// field.
				IResultField intResultField = (IResultField)(ResultField("ScadaTargetElementType", "ScadaElementData"));

				FieldDefinitions.Add(
					ChoiceFieldDefinitionFactory.New(
						this,
						(intResultField) as IResultNonTimeVariantField,
						Manager.DomainDataSet.ScenarioManager
					)
				);
				// If the factory returned null, this throws at once instead of leaving a null
				// entry in the list.
				if (FieldDefinitions[FieldDefinitions.Count - 1] == null)
				{
					throw new NullReferenceException();
				}
			}

			// The target attribute choices come from GetTargetElementAvailableAttributes. Setting
			// a value runs TargetElementAttribute_ValueSet, which lets the library update
			// dependent fields before the commit. Set-values editing is turned off for this field.
			FieldDefinitions.Add(
				new ChoiceDomainFieldDefinition(
					this,
					EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.TargetAttribute),
					WaterDomainDataSet.ScadaElementFields.TargetAttribute.Name,
					DBNull.Value
				)
			);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
				new ChoicesDelegate(GetTargetElementAvailableAttributes);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
				new EventHandler(TargetElementAttribute_ValueSet);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			if (!(Manager is IPrototypeDomainElementManager))
			{
				// The target value is a time-variant result, but GetValueDelegate takes over
				// reading it, so cells show the formatted string built by GetTargetElementValue.
				// Statistics are turned off because the shown value is text.
				IResultField resultField = (IResultField)(ResultField("ScadaElementData_TargetElementValue", "ScadaElementData"));
				UnitizedResultTimeVariantFieldDefinition f = new UnitizedResultTimeVariantFieldDefinition(
					this,
					resultField as IResultTimeVariantField,
					Manager.DomainDataSet.ScenarioManager,
					NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName]
				);
				f.GetValueDelegate = new GetValueDelegate(GetTargetElementValue);
				FieldDefinitions.Add(f);
				f.SetSupportsStatistics(false);
			}

			if (!(Manager is IPrototypeDomainElementManager))
			{
				// The display value is a plain result field with an empty string as its default.
				IResultField resultField = (IResultField)(ResultField("ScadaElementData_TargetElementDisplayValue", "ScadaElementData"));
				DomainFieldDefinition f = new DomainFieldDefinition(
					this,
					resultField,
					resultField.Name,
					string.Empty
				);
				FieldDefinitions.Add(f);
			}

			// The storage unit is shown read-only, with set-values and statistics both turned off.
			FieldDefinitions.Add(
				new DomainFieldDefinition(
					this,
					EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_TargetElementStorageUnit),
					WaterDomainDataSet.ScadaElementFields.Scada_TargetElementStorageUnit.Name,
					WaterDomainDataSet.ScadaElementFields.Scada_TargetElementStorageUnit.DefaultValue
				)
			);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsSetValues(false);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsStatistics(false);
			FieldDefinitions[FieldDefinitions.Count - 1].ReadOnly = true;
			
			// These two locals are reused for both signal fields. The ReferenceField wraps the
			// editable field that the choice definition binds to.
			IEditField Signal;
			IEditField Signal2;

			Signal = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_SignalHistorical);
			Signal2 = new ReferenceField(Signal);

			// Historical signal choices come from the cached list in
			// HandleGetHistoricalScadaSignalList. The Find command opens a search filtered to
			// sources that support historical data.
			FieldDefinitions.Add(
				ChoiceFieldDefinitionFactory.New(
					Signal2.Name,
					this,
					Signal2,
					Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal),
					Project.Options.ElementIdentifierFormat			
				)
			);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
				new ChoicesDelegate(HandleGetHistoricalScadaSignalList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions[FieldDefinitions.Count - 1].ExtraEditCommands.Add(
				new CommandItem(
					TextManager.Current[ "FindSignalCommand" ],
					new SimpleCommand(FindHistoricalSignal)
				)
			);

			// The realtime signal field is set up the same way, using the realtime list and the
			// realtime search command.
			Signal = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_SignalRealtime);
			Signal2 = new ReferenceField(Signal);

			FieldDefinitions.Add(
				ChoiceFieldDefinitionFactory.New(
					Signal2.Name,
					this,
					Signal2,
					Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal),
					Project.Options.ElementIdentifierFormat		
				)
			);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
				new ChoicesDelegate(HandleGetRealtimeScadaSignalList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions[FieldDefinitions.Count - 1].ExtraEditCommands.Add(
				new CommandItem(
					TextManager.Current[ "FindSignalCommand" ],
					new SimpleCommand(FindRealtimeSignal)
				)
			);

			// delete
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLowLow.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLow.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHighHigh.Name));
			FieldDefinitions.Remove(FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHigh.Name));

			// ActiveAlarms keeps its base definition. Changing it commits at once through
			// EnableAlarm_ValueSet, and its read-only state comes from
			// GetHandleActiveAlarmReadOnly.
			FieldDefinitionNamed("ActiveAlarms").ValueSet += EnableAlarm_ValueSet;
			FieldDefinitionNamed("ActiveAlarms").ReadOnlyDelegate = new ReadOnlyDelegate(GetHandleActiveAlarmReadOnly);

			var Scada_AlarmLowLowField = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLowLow);
			// Each threshold comes back as an alarm unitized definition with default 0. Its
			// read-only state comes from HandleEnableAlarmReadOnly. ReturnNullValueWhenReadOnly
			// makes a read-only threshold yield null instead of its stored number.
			FieldDefinitions.Add(
				new ScadaElementAlarmUnitizedFieldDefinition(
					this,
					Scada_AlarmLowLowField,
					Scada_AlarmLowLowField.Name,
					0,
					NumericPresentationManager[((IDomainField)Scada_AlarmLowLowField).FieldType.NumericFormatterName],
					NumericPresentationManager,
					Manager.DomainDataSet)
			);
			FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(HandleEnableAlarmReadOnly);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsSetValues(false);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsStatistics(false);
			FieldDefinitions[FieldDefinitions.Count - 1].ReturnNullValueWhenReadOnly = true;

			var Scada_AlarmLowField = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLow);
			FieldDefinitions.Add(
				new ScadaElementAlarmUnitizedFieldDefinition(
					this,
					Scada_AlarmLowField,
					Scada_AlarmLowField.Name,
					0,
					NumericPresentationManager[((IDomainField)Scada_AlarmLowField).FieldType.NumericFormatterName],
					NumericPresentationManager,
					Manager.DomainDataSet)
			);
			FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(HandleEnableAlarmReadOnly);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsSetValues(false);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsStatistics(false);
			FieldDefinitions[FieldDefinitions.Count - 1].ReturnNullValueWhenReadOnly = true;

			var Scada_AlarmHighHighField = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHighHigh);
			FieldDefinitions.Add(
				new ScadaElementAlarmUnitizedFieldDefinition(
					this,
					Scada_AlarmHighHighField,
					Scada_AlarmHighHighField.Name,
					0,
					NumericPresentationManager[((IDomainField)Scada_AlarmHighHighField).FieldType.NumericFormatterName],
					NumericPresentationManager,
					Manager.DomainDataSet)
			);
			FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(HandleEnableAlarmReadOnly);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsSetValues(false);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsStatistics(false);
			FieldDefinitions[FieldDefinitions.Count - 1].ReturnNullValueWhenReadOnly = true;

			var Scada_AlarmHighField = EditableDomainElementField(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHigh);
			FieldDefinitions.Add(
				new ScadaElementAlarmUnitizedFieldDefinition(
					this,
					Scada_AlarmHighField,
					Scada_AlarmHighField.Name,
					0,
					NumericPresentationManager[((IDomainField)Scada_AlarmHighField).FieldType.NumericFormatterName],
					NumericPresentationManager,
					Manager.DomainDataSet)
			);
			FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(HandleEnableAlarmReadOnly);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsSetValues(false);
			FieldDefinitions[FieldDefinitions.Count - 1].SetSupportsStatistics(false);
			FieldDefinitions[FieldDefinitions.Count - 1].ReturnNullValueWhenReadOnly = true;

		}

		/// <summary>
		/// Maps each ActiveAlarms value to the names of the threshold fields that stay editable.
		/// Example: LowAndHighActive holds Low and High, so LowLow and HighHigh become read-only,
		/// and NoAlarmsActive holds nothing, so all four thresholds are read-only. Dictionary.Add
		/// throws on duplicate keys, so this must run only once per map.
		/// </summary>
		private void InitializeActiveAlarmMap()
		{
			ActiveAlarmMap.Add(ActiveAlarmsEnum.NoAlarmsActive, new Dictionary<string, bool>());
			ActiveAlarmMap.Add(ActiveAlarmsEnum.LowActive, new Dictionary<string, bool>());
			ActiveAlarmMap.Add(ActiveAlarmsEnum.HighActive, new Dictionary<string, bool>());
			ActiveAlarmMap.Add(ActiveAlarmsEnum.LowAndHighActive, new Dictionary<string, bool>());
			ActiveAlarmMap.Add(ActiveAlarmsEnum.LowLowAndLowAndHighAndHighHighActive, new Dictionary<string, bool>());

			ActiveAlarmMap[ActiveAlarmsEnum.LowActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLow.Name, true);

			ActiveAlarmMap[ActiveAlarmsEnum.HighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHigh.Name, true);
	
			ActiveAlarmMap[ActiveAlarmsEnum.LowAndHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLow.Name, true);
			ActiveAlarmMap[ActiveAlarmsEnum.LowAndHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHigh.Name, true);

			ActiveAlarmMap[ActiveAlarmsEnum.LowLowAndLowAndHighAndHighHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLowLow.Name, true);
			ActiveAlarmMap[ActiveAlarmsEnum.LowLowAndLowAndHighAndHighHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmLow.Name, true);
			ActiveAlarmMap[ActiveAlarmsEnum.LowLowAndLowAndHighAndHighHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHigh.Name, true);
			ActiveAlarmMap[ActiveAlarmsEnum.LowLowAndLowAndHighAndHighHighActive].Add(WaterDomainDataSet.ScadaElementFields.Scada_AlarmHighHigh.Name, true);
		}

		/// <summary>
		/// Reads the target attribute and the target element type as ints and looks up the field
		/// behind that attribute. If that field is unitized, its numeric formatter converts this
		/// element's stored double into a display-unit string. The short "not available" text is
		/// returned when no unitized field is found or the value is NaN.
		/// </summary>
		private object GetTargetElementValue(IFieldDefinition fd, int id)
		{
			// The number comes from this definition's own result field, but it is formatted with
			// the target attribute's formatter.
			IUnitizedField resultField = ((ResultFieldDefinitionBase)fd).GetResultField() as IUnitizedField;
			IDomainFieldDefinition dfdTargetElement = (IDomainFieldDefinition)FieldDefinitionNamed(
				WaterDomainDataSet.ScadaElementFields.Scada_TargetElement.Name
			);
			IDomainFieldDefinition dfdTargetAttribute = (IDomainFieldDefinition)FieldDefinitionNamed(
				WaterDomainDataSet.ScadaElementFields.TargetAttribute.Name
			);
			IDomainFieldDefinition dfdScadaTargetElementType = (IDomainFieldDefinition)FieldDefinitionNamed(
				WaterDomainDataSet.ScadaElementFields.ScadaTargetElementType.Name
			);
			var targetAttribute = (int)dfdTargetAttribute.GetValue(id);
			var targetElementTypeId = (int)dfdScadaTargetElementType.GetValue(id);
			var field = WaterScadaElementLibrary.GetIFieldForAttribute(
				Manager.DomainDataSet, 
				targetAttribute, 
				targetElementTypeId) as IUnitizedField;
			if (field != null)
			{
				NumericFormatter formatter = NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
				NumericConversionHandler handler = new NumericConversionHandler(formatter.DisplayUnit, formatter);

				double val = resultField.GetDoubleValue(id);
				if (!double.IsNaN(val))
				{
					return handler.ViewStringFromStorageDouble(val);
				}
			}

			return TextManager.Current[ "notAvailable_short" ];
		}

		/// <summary>
		/// The base does nothing, so the Select Target Element command has no effect unless a
		/// derived model overrides it.
		/// </summary>
		protected virtual void SelectTargetElement()
		{
		}

		/// <summary>
		/// This is a re-entrancy guard shared by both ValueSet handlers. It is set only inside
		/// their try blocks and cleared in their finally blocks.
		/// </summary>
		bool IsRefreshing { get; set; }

		/// <summary>
		/// The setter is private, so derived classes can read the map, and change the dictionaries
		/// inside it, but cannot replace it.
		/// </summary>
		protected IDictionary<ActiveAlarmsEnum, IDictionary<string, bool>> ActiveAlarmMap { get; private set; }

		/// <summary>
		/// ActiveAlarms is read-only when the application's HmiProduct equals 10, or when the
		/// target attribute is one of the four listed values. If the TargetAttribute definition
		/// cannot be found, the field stays editable.
		/// </summary>
		private bool GetHandleActiveAlarmReadOnly(IFieldDefinition fd, int id)
		{
			if (Project.ProjectManager.ApplicationModel.Description.HmiProduct == 10)
				return true;

			IDomainFieldDefinition dfd = FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.TargetAttribute.Name) as IDomainFieldDefinition;

			if (dfd != null)
			{
				TargetAttribute value = (TargetAttribute)dfd.GetValue(id);
				if (value == TargetAttribute.FlowAttribute_short
					|| value == TargetAttribute.FlowAttribute
					|| value == TargetAttribute.None
					|| value == TargetAttribute.RENDATIAAttrubte_short
				)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A threshold is editable only if its field name is in the map entry for the current
		/// ActiveAlarms value. TryGetValue leaves contains false when the name is missing. Example:
		/// with HighActive, Scada_AlarmLow is not found, so contains is false and the method
		/// returns true, making it read-only. The same four target attributes that lock
		/// ActiveAlarms force every threshold read-only.
		/// </summary>
		private bool HandleEnableAlarmReadOnly(IFieldDefinition afd, int id)
		{
			IDomainFieldDefinition activeAlarmsField = (IDomainFieldDefinition)FieldDefinitionNamed("ActiveAlarms");
			ActiveAlarmsEnum activeAlarmsValue = (ActiveAlarmsEnum)activeAlarmsField.GetValue(id);

			IDictionary<string, bool> allowedFields = ActiveAlarmMap[activeAlarmsValue];

			bool contains = false;
			allowedFields.TryGetValue(afd.Name, out contains);

			IDomainFieldDefinition dfd = FieldDefinitionNamed(WaterDomainDataSet.ScadaElementFields.TargetAttribute.Name) as IDomainFieldDefinition;

			if (dfd != null)
			{
				TargetAttribute value = (TargetAttribute)dfd.GetValue(id);
				if (value == TargetAttribute.FlowAttribute_short
					|| value == TargetAttribute.FlowAttribute
					|| value == TargetAttribute.None
					|| value == TargetAttribute.RENDATIAAttrubte_short
				)
				{
					return true;
				}
			}

			return !contains;
		}

		/// <summary>
		/// When the stored value is not an int, or is 0, the list holds one "none" entry whose
		/// value is DBNull. Otherwise a wrapper is built over a collection that holds only the
		/// current id, with a "none" entry valued 0, and that wrapper's choices are returned.
		/// </summary>
		private IList GetTargetElements(IFieldDefinition fd, int id)
		{
			IList retVal = new ArrayList(1);
			IDomainFieldDefinition dfd = fd as IDomainFieldDefinition;
			object value = dfd.GetValue(id);

			int hmiID = 0;

			if (value is int)
			{
				hmiID = (int)value;
			}

			if (hmiID == 0)
			{
				retVal.Add(new DictionaryEntryEx(TextManager.Current[ "noneWithBrackets" ], DBNull.Value));
			}
			else
			{
				int e = (int)dfd.GetValue(id);
				// The element's domain type picks the manager that the wrapper uses to describe
				// the id.
				int deti = Manager.DomainDataSet.DomainElementTypeID(e);
				ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(
					new HmIDCollection(new int[] { e }),
					Manager.DomainDataSet.DomainElementManager(deti),
					true,
					new DictionaryEntryEx(TextManager.Current[ "noneWithBrackets" ], 0),
					Project.Options.ElementIdentifierFormat
				);

				retVal = emw.AvailableChoices(fd, id);
			}

			return retVal;
		}

		private IList GetTargetElementAvailableAttributes(IFieldDefinition fd, int id)
		{
			// A prototype manager has no real target element, so choices are taken for element
			// type -1 with 0 as the last argument. Otherwise the library works them out from this
			// element.
			if (this.Manager is IPrototypeDomainElementManager)
			{
				return WaterScadaElementLibrary.GetAttributeChoicesForElementType(
					-1, 
					Manager.DomainDataSet, 
					(IEnumeratedField)((DomainFieldDefinition)fd).GetAttribute(), 
					0);
			}
			else
			{
				return WaterScadaElementLibrary.GetTargetElementAvailableAttributes(Manager, this, fd, id);
			}
		}

		/// <summary>
		/// Returns early while a refresh is under way, and for prototype managers. Otherwise the
		/// library updates this element's dependent values and the result is committed. The finally
		/// block clears the guard even if the commit throws.
		/// </summary>
		void TargetElementAttribute_ValueSet(object sender, EventArgs e)
		{
			// lets kill any recursive refreshes..
			if (this.IsRefreshing == true)
			{
				return;
			}
			if (this.Manager is IPrototypeDomainElementManager)
			{
				return;
			}
			this.IsRefreshing = true;

			try
			{
				WaterScadaElementLibrary.TargetElementAttribute_ValueSet(Manager.DomainDataSet, this, this.ElementId);
				this.Commit();
			}
			finally
			{
				this.IsRefreshing = false;
			}
		}

		/// <summary>
		/// Commits right away. The guard stops a ValueSet raised during that commit from starting a
		/// second commit.
		/// </summary>
		void EnableAlarm_ValueSet(object sender, EventArgs e)
		{
			// lets kill any recursive refreshes..
			if (this.IsRefreshing == true)
			{
				return;
			}

			this.IsRefreshing = true;

			try
			{
				this.Commit();
			}
			finally
			{
				this.IsRefreshing = false;
			}
		}

		/// <summary>
		/// Builds unit choices for the dimension of the stored unit index. Dimension.None gives a
		/// single unitless entry with value 0. Any other dimension gives every available unit in
		/// sorted order, as a label paired with its unit index cast to int.
		/// </summary>
		private IList GetSignalUnitList(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition dfd = fd as IDomainFieldDefinition;
			UnitConversionManager.UnitIndex valueInStorageUnit = (UnitConversionManager.UnitIndex)dfd.GetValue(id);
			Dimension d = UnitConversionManager.Current.UnitAt(valueInStorageUnit).Dimension;
			IList choices = null;
			if (d == Dimension.None)
			{
				choices = new ArrayList();
				choices.Add(new DictionaryEntryEx(Unit.UnitlessUnit.Label, 0));
			}
			else
			{
				IList us = d.AvailableUnitsSorted;
				choices = new ArrayList(us.Count);
				for (int i = 0; i < us.Count; i++)
				{
					UnitConversionManager.UnitIndex ui = UnitConversionManager.Current.UnitIndexFor((Unit)us[i]);
					choices.Add(new DictionaryEntryEx(((Unit)us[i]).Label, (int)ui));
				}
			}

			return choices;
		}

		private IList HandleGetHistoricalScadaSignalList(IFieldDefinition afd, int aintId)
		{
			// The list is built once and then cached until
			// SupportElementEventChannel_ElementsChanged clears it. The cast requires the library
			// to return an ArrayList, which is then sorted by string key.
			if (m_historicalSignals == null)
			{
				m_historicalSignals = WaterScadaElementLibrary.GetHistoricalSignals(Manager.DomainDataSet, Project.Options.ElementIdentifierFormat);
				((ArrayList)m_historicalSignals).Sort(new StringKeyDictionaryEntryExComparer());
			}

			return m_historicalSignals;
		}

		private IList HandleGetRealtimeScadaSignalList(IFieldDefinition fd, int id)
		{
			// This is the same lazy, sorted cache as the historical list, but it holds realtime
			// signals.
			if (m_realTimeSignals == null)
			{
				m_realTimeSignals = WaterScadaElementLibrary.GetRealtimeSignals(Manager.DomainDataSet, Project.Options.ElementIdentifierFormat);
				((ArrayList)m_realTimeSignals).Sort(new StringKeyDictionaryEntryExComparer());
			}
			return m_realTimeSignals;
		}

		/// <summary>
		/// Ignores events while the model has no element ids, and events from other projects. For
		/// element types 256 or 257 with a SetValues change, both signal caches are cleared.
		/// ItemsChanged is then raised for the current position, so the grid reads the fields again
		/// and the lists are rebuilt on their next request.
		/// </summary>
		void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (ElementIds == null)
			{
				return;
			}
			if (e.Project == Project)
			{
				if (e.ElementTypeID == 257 || e.ElementTypeID == 256)
				{
					if (e.ElementChangeType == ElementChangeType.SetValues)
					{
						m_historicalSignals = null;
						m_realTimeSignals = null;
						this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.SetValues, new ArrayList(new int[] {this.Position})));
					}
				}
			}
		}

		/// <summary>
		/// Runs the signal search filtered to historical-capable sources. Only a positive returned
		/// id is written to the field and committed; 0 or a negative id leaves the field as it is.
		/// </summary>
		private void FindHistoricalSignal()
		{
			int id = ApplicationModel.GetActionFactory<WaterActionFactory>()
				.GetSCADASignalSearchAction("ScadaDataSource_SupportsHistoricalData")
				.Execute();
			if (id > 0)
			{
				((IDomainFieldDefinition)FieldDefinitionNamed("Scada_SignalHistorical")).SetValue(ElementId, id);
				Commit();
			}
		}
		/// <summary>
		/// Works the same way for realtime-capable sources and writes the result to
		/// Scada_SignalRealtime.
		/// </summary>
		private void FindRealtimeSignal()
		{
			int id = ApplicationModel.GetActionFactory<WaterActionFactory>()
				.GetSCADASignalSearchAction("ScadaDataSource_SupportsRealtimeData")
				.Execute();
			if (id > 0)
			{
				((IDomainFieldDefinition)FieldDefinitionNamed("Scada_SignalRealtime")).SetValue(ElementId, id);
				Commit();
			}
		}

		/// <summary>
		/// Opens the SCADA signal action with 0 as its argument.
		/// </summary>
		private void EditSignals()
		{
			ApplicationModel.GetActionFactory<WaterActionFactory>()
				.GetOpenScadaSignalAction(0)
				.Execute();
		}

		#region Private Variables
		
		/// <summary>
		/// Cached, sorted signal choice lists. A null value means the list is rebuilt on its next
		/// request.
		/// </summary>
		private IList m_realTimeSignals;
		private IList m_historicalSignals;

		#endregion Private Variables
	}
}
