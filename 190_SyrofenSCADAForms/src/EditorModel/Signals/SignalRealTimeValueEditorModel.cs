using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
   /// <summary>
   /// Shows each signal's value, raw value, timestamp and quality, reading from the SCADA source
   /// only while auto refresh is on.
   /// </summary>
   public class SignalRealTimeValueEditorModel : RealTimeEditorModelBase
   {      
      #region Constructor

      public SignalRealTimeValueEditorModel(ElementIdDelegate datasourceIDDelegate, ScadaSourceDelegate scadaSourceDelegate, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel eventChannel, UndoManager undomanager, IDomainProject project)
         : base(datasourceIDDelegate, scadaSourceDelegate, manager, npm, eventChannel, undomanager, project)
      {
      }

      #endregion Constructor

      #region Public Methods

      /// <summary>
      /// Force the real time editor model to recalculate all of its real time values.
      /// </summary>
      public override void Requery(bool reset)
      {
         // Raises an update with an empty item list so bound views re-read every row; the reset
         // flag is not used.
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
      }
      #endregion Public Methods

      
      protected override void NewSignalRealTimeDateTimeFieldDefinition(IField attribute)
      {
         // The timestamp column is display only: no bulk set, read only, and its value comes from
         // GetDateDateValue as formatted text (empty for a historical source), so it is shown as
         // text; a date picker cannot take that text.
         (attribute as SignalRealTimeDateTimeField).FieldDataType = FieldDataType.Text;
         FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, (attribute as IEditField).DefaultValue));
         (FieldDefinitions[FieldDefinitions.Count - 1] as DomainFieldDefinition).SetSupportsSetValues(false);
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         (FieldDefinitions[FieldDefinitions.Count - 1] as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetDateDateValue);
      }

      protected override void InitializeFieldDefinitions()
      {
         // With no source delegate there is nothing to read from, so no field definitions are
         // built and the editor stays empty.
         if (ScadaSourceDelegate == null)
            return;
         base.InitializeFieldDefinitions();
         (this.FieldDefinitionNamed("SignalRealTimeValueField") as DomainFieldDefinition).GetValueDelegate = new GetValueDelegate(GetScadaValue);
      }
      /// <summary>
      /// Returns a formatted string for DateTime values (e.g. 03/05/2024 02:07:09 PM, 12-hour
      /// clock), anything else unchanged, and an empty string when the source is historical only.
      /// </summary>
      protected override object GetDateDateValue(IFieldDefinition fd, int id)
      {
         IScadaSourceAdapter scadaSource = ScadaSourceDelegate();

         // Without a source the current local time is shown, not a stored timestamp.
         if (scadaSource == null)
            return DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt");

         if (scadaSource.SupportsRealTimeData) // scadaSource supports RealTime Data
         {
            DomainFieldDefinition dfd = (fd as DomainFieldDefinition);
            object val = dfd.GetAttribute().GetValue(id);
            if (val != null && val is DateTime)
            {
               return ((DateTime)val).ToString("MM/dd/yyyy hh:mm:ss tt");
            }
            else
            {
               return val;
            }
         }
         else // scadaSource does not support RealTime Data
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// Reading the value also writes raw value, timestamp and quality for the same row, so those
      /// columns only change when this runs with auto refresh on.
      /// </summary>
      private object GetScadaValue(IFieldDefinition fd, int id)
      {
          IScadaSourceAdapter scadaSource = ScadaSourceDelegate();

         IField signalLabelField = ((ISupportElementManager)Manager).SupportElementField("ScadaSignal_SignalLabel");
         string signalName = (string)signalLabelField.GetValue(id);

         // The direct cast throws if the attribute behind this definition is not a
         // SignalRealTimeValueUnitizedField.
         IEditField realValue = (SignalRealTimeValueUnitizedField)(fd as DomainFieldDefinition).GetAttribute();
         IEditField rawValue = ((DomainFieldDefinition)FieldDefinitionNamed("SignalRealTimeRawValueField")).GetAttribute() as IEditField;
         IEditField dateTime = ((DomainFieldDefinition)FieldDefinitionNamed("SignalRealTimeDateTimeField")).GetAttribute() as IEditField;
         IEditField quality = ((DomainFieldDefinition)FieldDefinitionNamed("SignalRealTimeQualityField")).GetAttribute() as IEditField;

         // Do not allow Real time Data to be retrieved unless AutoRefresh is set. This is due to each retrieve being slow and huge amounts of data will be retrieved over time if allowed.
         if (!AutoRefresh)
         {
            return realValue.GetValue(id);
         }

         if (scadaSource != null && scadaSource.SupportsRealTimeData) // scadaSource supports RealTime Data
         {
            // One read per row per refresh; the signal is looked up by its label, so a renamed
            // label reads a different signal.
            ISignalValue values = scadaSource.ReadRealTimeValue(signalName);
            
            realValue.SetValue(id, values.Value);
            rawValue.SetValue(id, values.RawValue);
            dateTime.SetValue(id, values.TimeStamp);
            quality.SetValue(id, (int)values.Quality);
         }
         else if (scadaSource != null && !scadaSource.SupportsRealTimeData) // scadaSource does not support RealTime Data
         {
            // A historical-only source has no live value: the timestamp becomes now, the raw value
            // is blanked and a text marker is shown in place of the value.
            dateTime.SetValue(id, DateTime.Now);
            rawValue.SetValue(id, string.Empty);

            return TextManager.Current["HistoricalValue"];
         }
         return realValue.GetValue(id);
      }
   }
}
