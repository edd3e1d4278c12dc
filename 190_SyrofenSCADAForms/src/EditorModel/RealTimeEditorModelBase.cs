#region Using Directives

using System;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.SCADA.Forms.EditorModel
{
	/// <summary>
	/// Base class for all real-time editor models. Only displays online data. No other
	/// editing or interaction are allowed. To view real-time data in a grid, use importers
	/// to have the data placed in the model.
	/// </summary>
	public abstract class RealTimeEditorModelBase : DomainElementEditorModelBase
	{
		#region Construction

		/// <summary>
		/// Initializes a new real-time editor model for SCADA signals.
		/// </summary>
		public RealTimeEditorModelBase(
			ElementIdDelegate datasourceIDDelegate, 
			ScadaSourceDelegate scadaSourceDelegate,
			Syrofen.Domain.IModelingElementManager manager,
			NumericPresentationManager npm, 
			DomainElementEventChannel eventChannel, 
			UndoManager undomanager, 
			Syrofen.Framework.Application.IDomainProject project) : base("ScadaSignal", 257, manager, npm, eventChannel, undomanager, project)
		{
			// Both delegates must be stored before InitializeFieldDefinitions runs, since it
			// returns early without adding any columns when ScadaSourceDelegate is null.
			DatasourceIDDelegate = datasourceIDDelegate;
			ScadaSourceDelegate = scadaSourceDelegate;
			InitializeFieldDefinitions();
		}

		#endregion

		/// <summary>
		/// Not allowing adding new.
		/// </summary>
		public override bool AllowNew
		{
			// The grid only shows online readings, so the user can never add rows; data arrives
			// through importers instead.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Not allowing edit.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Not allowing removing.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Initialize the columns in the model
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// With no scada source no columns are defined at all, so FieldDefinitions stays empty
			// and RealtimeValueFieldIndex keeps its default of 0.
			if (ScadaSourceDelegate == null)
			{
				return;
			}

			// For each of the signal definition columns.
			IField field = null;
			
			// Model Label
			field = Manager.ModelingElementField("Label");
			// Each definition is appended and then configured through FieldDefinitions[Count-1],
			// so the settings that follow always apply to the column just added; inserting a
			// column between these steps would misdirect them.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).Label = TextManager.Current["ScadaSignal_SignalLabel"];

			// Signal Label
			field = ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("ScadaSignal_SignalLabel");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			// Timestamp
            field = new SCADA.Forms.Domain.Signals.SignalRealTimeDateTimeField();
			// Called as a virtual hook during base construction, so an override runs before the
			// derived constructor body has set its own fields.
			NewSignalRealTimeDateTimeFieldDefinition(field);
			
			// Signal value
            field = new SCADA.Forms.Domain.Signals.SignalRealTimeValueUnitizedField();
			// The returned index is kept so GetSignalRawValue can find this column later; the
			// default of NaN marks a value that could not be unitized.
			RealtimeValueFieldIndex = FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter)]));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			// Quality
            field = new SCADA.Forms.Domain.Signals.SignalRealtimeQualityField();
			// Default 0 is the stored value; -1 is reserved for the "not available" choice added
			// in GetQualityChoices.
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, 0));

			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key"; 
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(GetQualityChoices);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).GetValueDelegate = new GetValueDelegate(GetQualityValue);

			// Raw value
            field = new SCADA.Forms.Domain.Signals.SignalRealtimeRawValueField();
			// The raw value column is only filled when the unitized value is NaN; see
			// GetSignalRawValue.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).GetValueDelegate = new GetValueDelegate(GetSignalRawValue);
		}

		/// <summary>
		/// Allow subclasses to create their own datetime field definitions.
		/// </summary>
		protected virtual void NewSignalRealTimeDateTimeFieldDefinition(IField attribute)
		{
			// The display format joins the current culture's short date and short time patterns
			// with a space, so the column follows the user's regional settings.
			FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, attribute, attribute.Name, (attribute as IEditField).DefaultValue));

			((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).Format = DateTimeFormat.Custom;
			((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + 
				CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
			((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
			
			((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).GetValueDelegate = new GetValueDelegate(GetDateDateValue);
		}

		/// <summary>
		/// Delegate that returns the data source ID.
		/// </summary>
		protected ElementIdDelegate DatasourceIDDelegate { get; private set; }

		/// <summary>
		/// Delegate to the scada source.
		/// </summary>
		protected ScadaSourceDelegate ScadaSourceDelegate { get; private set; }

		/// <summary>
		/// Gets the data source ID.
		/// </summary>
		protected int DatasourceID
		{
			get
			{
				// With no delegate the ID falls back to 0.
				if (DatasourceIDDelegate != null)
				{
					return DatasourceIDDelegate();
				}

				return 0;
			}
		}

		/// <summary>
		/// Advertises if grid should auto-refresh to the data.
		/// </summary>
		protected bool AutoRefresh { get; private set; }

		/// <summary>
		/// Gets the real-time quality of the signal value.
		/// </summary>
		/// <returns></returns>
		protected virtual object GetQualityValue(IFieldDefinition fd, int id)
		{
			// Assumes fd is a DomainFieldDefinition whose attribute is a
			// SignalRealtimeQualityField; any other definition would give a null reference here.
			DomainFieldDefinition dfd = fd as DomainFieldDefinition;
		    SCADA.Forms.Domain.Signals.SignalRealtimeQualityField attr = dfd.GetAttribute() as SCADA.Forms.Domain.Signals.SignalRealtimeQualityField;

			// During a refresh, if the signals in the data source were retrieved,
			// this hasResult will still be false and therefore keep its original -1.
			if (!AutoRefresh && !attr.HasResult(id))
			{
				// -1 matches the "not available" entry in the quality choices, so a signal with no
				// result yet shows that text instead of a real quality. While auto-refreshing the
				// stored value is returned even without a result.
				return -1;
			}
			
			return dfd.GetAttribute().GetValue(id);

		}

		/// <summary>
		/// Get an updated value for the signal value.
		/// </summary>
		/// <returns></returns>
		protected object GetSignalRawValue(IFieldDefinition fd, int id)
		{
            // Reads the value column by its saved index, not by fd, because this delegate is
            // attached to the raw value column.
            SCADA.Forms.Domain.Signals.SignalRealTimeValueUnitizedField unitizedAttr = ((DomainFieldDefinition)FieldDefinitions[RealtimeValueFieldIndex]).GetAttribute() as SCADA.Forms.Domain.Signals.SignalRealTimeValueUnitizedField;
			// A usable unitized number is already shown in the value column, so the raw column is
			// left blank to avoid showing it twice.
			if (!Double.IsNaN(unitizedAttr.GetDoubleValue(id)))
			{
				// This is unitized so return it.
				return String.Empty;
			}

			// The value is numeric and does not format so just return the value.
			// Its possible the unitized value is NAN even though the value format
			// is supported in that the value source is blocked off and does not
			// actually pass back a value.
		    SCADA.Forms.Domain.Signals.SignalRealtimeRawValueField attr = ((DomainFieldDefinition)fd).GetAttribute() as SCADA.Forms.Domain.Signals.SignalRealtimeRawValueField;
			return attr.GetValue(id);
		}

		#region Abstract Methods

		/// <summary>
		/// Refresh the data from the scada source.
		/// </summary>
		public abstract void Requery(bool reset);

		/// <summary>
		/// Allow subclasses to get their own real-time date values.
		/// </summary>
		protected abstract object GetDateDateValue(IFieldDefinition fd, int id);

		#endregion

		#region Private Methods

		/// <summary>
		/// Pass in known set of value qualities based on what the server passes back.
		/// </summary>
		/// <param name="fd"></param>
		/// <returns></returns>
		private IList GetQualityChoices(IFieldDefinition fd, int id)
		{
			// Choices are built from the SignalValueQuality enumeration on every call, so the list
			// is fresh each time and the added entry is never duplicated.
			IList choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(Syrofen.SCADA.Domain.SignalValueQuality));

			// Add in not available choice.
			choices.Add(new DictionaryEntryEx(TextManager.Current["notAvailable_short"], -1, DictionaryEntryExStringType.Key));

			return choices;
		}

		/// <summary>
		/// Index of the real-time value field definition.
		/// </summary>
		private int RealtimeValueFieldIndex { get; set; }
		
		#endregion

		#region IElementEditorModel Methods

		/// <summary>
		/// Moves the position to the row of the specified element.
		/// </summary>
		public override void UpdateElementID(int id)
		{
			// IndexOf gives -1 when the id is not among the rows; that -1 goes to Position as it
			// is.
			Position = ElementIds.IndexOf(id);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Session logic for determining if we should refresh grid data on changes.
		/// </summary>
		public void SetAutoRefresh(bool autoRefresh)
		{
			// Changes how GetQualityValue treats signals with no result; grids should call Requery
			// afterwards if they need the shown values updated.
			AutoRefresh = autoRefresh;
		}

		#endregion
		
	  }	// RealTimeEditorModelBase
}	// namespace Syrofen.SCADA.Forms.EditorModel
