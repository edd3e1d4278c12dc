using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Domain.Application.Import;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
    /// <summary>
    /// Matching editor for historical override element imports list manager
    /// </summary>
    public class HistoricalOverrideDataTableModel : DisconnectedDataEditorModelBase, IFlexGridTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the HistoricalOverrideDataTableModel class.
        /// </summary>
        /// <param name="anpm">NumericPresentationManager</param>
        /// <param name="amanager">The manager</param>
        /// <param name="overrideElement">The selected override element</param>
        public HistoricalOverrideDataTableModel(IDataTableManager amanager, HistoricalOverrideElementInfo overrideElement, NumericPresentationManager anpm)
            : base("HistoricalOverrideDataTableModel", amanager, anpm)
        {
            // OverrideElement must be set before the field and column definitions are built,
            // because both read it.
            OverrideElement = overrideElement;
            // The column list is created here, before InitializeColumnDefinitions adds to it.
            ColumnDefinitions = new ArrayList();
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Obtains the text for the specified historical override column label.
        /// </summary>
        /// <param name="domainDataSet">The domain data set. </param>
        /// <param name="signalId">The signal id.</param>
        /// <param name="targetAttribute">The target element attribute.</param>
        /// <returns>The column label.</returns>
        public static string GetColumnLabelForSignalValue(IDomainDataSet domainDataSet, int signalId, TargetAttribute targetAttribute)
        {
            // A unit is looked up only for the pressure and flow settings, and its label is put
            // into the column text.
            Unit signalUnit = Unit.None;

            switch (targetAttribute)
            {
                case TargetAttribute.ValveStatus:
                    return TextManager.Current["ValveStatusLabel"];

                case TargetAttribute.PumpStatus:
                    return TextManager.Current["PumpStatusLabel"];

                case TargetAttribute.PipeStatus:
                    return	TextManager.Current["PipeStatusLabel"];

               // Tank volume and water level break out of the switch and return an empty label, as
               // does any value not listed.
               case TargetAttribute.TankVolume:
                  //Not supported in historical override import editor.
                  break;

               case TargetAttribute.TankLevel:
                  break;

                // This case uses the PumpSettingLabel text key even though the target is a valve
                // setting.
                case TargetAttribute.Valve_FixedSetting:
                    return TextManager.Current["PumpSettingLabel"];

                case TargetAttribute.PressureValveSetting:
                    signalUnit = Syrofen.SCADA.Domain.Application.Import.UnitConverter
                       .GetScadaSignalUnit(domainDataSet, signalId, "ScadaUnit_HydraulicGradeSetting");
                    return TextManager.Current["PressureSettingLabel", signalUnit.Label];

                case TargetAttribute.TCValveSetting:
                    return TextManager.Current["HeadlossSettingLabel"];

                case TargetAttribute.FCValveSetting:
                    signalUnit = Syrofen.SCADA.Domain.Application.Import.UnitConverter
                       .GetScadaSignalUnit(domainDataSet, signalId, "ScadaUnit_FlowSetting");
                    return TextManager.Current["FlowSettingLabel", signalUnit.Label];
            }

            return string.Empty;
        }

        #endregion

        #region IFlexGridTableEditorModel Members

      /// <summary>
      /// Gets the row label for the specified row index.
      /// </summary>
      /// <param name="aindex">The index.</param>
      /// <returns>The label.</returns>
      public string GetRowLabelAt(int aindex)
        {
            // Row labels count from 1, so index 0 is shown as "1".
            return (aindex+1).ToString();
        }

        /// <summary>
        /// Gets the row header column width.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            get { return 10; }
        }

        /// <summary>
        /// Gets the list of column definitions.
        /// </summary>
        public IList ColumnDefinitions { get; private set; }

        /// <summary>
      /// Specifies whether or not the table editor model supports resizing column widths.
      /// </summary>
      public bool SupportsColumnWidthResizing
      {
         get { return true; }
      }

      /// <summary>
      /// Specifies whether or not the table editor model supports resizing row heights.
      /// </summary>
      public bool SupportsRowHeightResizing
      {
         get { return true; }
      }

      /// <summary>
      /// Specifies whether or not the table editor model supports reordering the columns.
      /// </summary>
      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the table editor model supports reordering the rows.
      /// </summary>
      public bool SupportsRowReordering
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not the table editor model supports any column header label editing.
      /// </summary>
      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      /// <summary>
      /// Specifies whether or not this editor model supports sorting of any kind.
      /// </summary>
      public bool SupportsSorting
      {
         get { return false; }
      }

      /// <summary>
      /// Defines the list of fields for this editor model.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         //Must be called because this is also the base element editormodel type for this table editor model.
         if (OverrideElement == null)
            return;

         // Only the signal value, date-time, enumerated value and questionable fields get
         // definitions; every other supported field is skipped.
         FieldCollection  fields = ElementManager.SupportedFields();

         for (int index = 0; index < fields.Count; index++)
         {
            IField field = fields[index];
            IFieldDefinition fieldDefinition = null;

            // When the signal value and enumerated value names are the same, this branch is taken
            // first, so the field gets a unitized definition.
            if (field.Name == SignalValueFieldName)
            {
               fieldDefinition = new UnitizedFieldDefinition(this,
                  field, field.Name,
                  NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter)]);
            }
            else if (field.Name == HistoricalOverrideElementInfo.SignalDateTimeField)
            {
               // The date-time column shows the current culture's short date and short time
               // patterns joined by a space.
               fieldDefinition = new DateTimeFieldDefinition(this, field, field.Name);

               (fieldDefinition as DateTimeFieldDefinition).Format = DateTimeFormat.Custom;
               (fieldDefinition as DateTimeFieldDefinition).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " "
                  + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            }
            else if (field.Name == EnumeratedValueFieldName)
            {
               fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            }
            else if (field.Name == HistoricalOverrideElementInfo.SignalQuestionableField)
            {
               fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            }
                        
            if (fieldDefinition != null)
            {
               // Every definition is read-only, which keeps the table view-only.
               ((FieldDefinitionBase)fieldDefinition).ReadOnly = true;
               FieldDefinitions.Add(fieldDefinition);
            }
        }//for int index=0;...
      }

      #endregion

      #region Methods

      private void InitializeColumnDefinitions()
      {
         string signalDateTimeField = HistoricalOverrideElementInfo.SignalDateTimeField;
         // This stays empty unless the element reports questionable data, and then it is only used
         // under that same condition.
         string signalQuestionableField = string.Empty;

         // The value column is 25 wide on its own and 15 wide when the enumerated column sits next
         // to it.
         int signalValueFieldWidth = 25;
         if (OverrideElement != null && OverrideElement.IsQuestionableAvailable)
         {
            signalQuestionableField = HistoricalOverrideElementInfo.SignalQuestionableField;
         }

         IFieldDefinition columnDefinition = FieldDefinitionNamed(signalDateTimeField);
         // Columns go in this order: date-time, then enumerated value, then signal value, then
         // questionable flag.
         if(columnDefinition != null)
            ColumnDefinitions.Add(new ColumnDefinition(columnDefinition, 30));

         //If not enumerable valued, legacy field HistoricalSignalValue is not used
         if (OverrideElement != null && OverrideElement.IsEnumerableValue)
         {
            columnDefinition = FieldDefinitionNamed(EnumeratedValueFieldName);
            if (columnDefinition != null)
               ColumnDefinitions.Add(new ColumnDefinition(columnDefinition, 15));

            signalValueFieldWidth = 15;
         }

         columnDefinition = FieldDefinitionNamed(SignalValueFieldName);
         if(columnDefinition != null)
            ColumnDefinitions.Add(new ColumnDefinition(columnDefinition, signalValueFieldWidth));

         if (OverrideElement != null && OverrideElement.IsQuestionableAvailable)
         {
            columnDefinition = FieldDefinitionNamed(signalQuestionableField);
            if (columnDefinition != null)
               ColumnDefinitions.Add(new ColumnDefinition(columnDefinition, 15));
         }
      }

      /// <summary>
      /// Defines a graph model for this editor model
      /// </summary>
      /// <returns>A graph model.</returns>
      public IGraphModel NewGraphModel(HistoricalOverrideElementInfo overrideElement,
         IDomainDataSet domainDataSet, bool excludeQuestionable, GraphElementManager graphElementManager)
      {
         // With no rows there is nothing to plot, so null is returned instead of a graph model.
         if (DataView.Count == 0)
            return null;

         return new HistoricalOverrideDataGraphModel(overrideElement, domainDataSet, graphElementManager, DataView, excludeQuestionable, this.NumericPresentationManager);
      }
      #endregion

      #region Properties
       /// <summary>
       /// Gets or sets whether this HistoricalOverrideDataTableModel can be edited.
       /// </summary>
       public override bool AllowEdit
       {
          get
          {
             // The setter discards the value, so the table can never be made editable.
             return false;
          }
          set
          {
             //Prevent editing
          }
       }

      private HistoricalOverrideElementInfo OverrideElement
      {
          get;
          set;
      }

        private string SignalValueFieldName
        {
            get
            {
                // With no target attribute, or a null element, the plain signal value field is
                // used; an enumerable target uses the shared enumerable field name.
                if (OverrideElement != null)
                {
                    if (string.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
                    {
                        return HistoricalOverrideElementInfo.SignalValueField;
                    }
                    else
                    {
                        if (OverrideElement.IsEnumerableValue)
                            return HistoricalOverrideElementInfo.EnumerableValueFieldName;
                        else
                            return OverrideElement.TargetElementAttributeString;
                    }
                }
                else
                {
                    return HistoricalOverrideElementInfo.SignalValueField;
                }
            }
        }

        private string EnumeratedValueFieldName
        {
            get
            {
                // With a target attribute this is the attribute name itself, so for a
                // non-enumerable target it matches SignalValueFieldName.
                if (OverrideElement != null)
                {
                    if (string.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
                    {
                        return HistoricalOverrideElementInfo.SignalValueField;
                    }
                    else
                    {
                          return OverrideElement.TargetElementAttributeString;
                    }
                }
                else
                {
                    return HistoricalOverrideElementInfo.SignalValueField;
                }
            }
        }
      #endregion
   }
}
