/*
 * Presents one rainfall dictionary library element for editing and reporting. It shows either
 * elapsed-time or dimensionless-time range fields, depending on the selected curve type, plus a
 * table of dimensionless depths. InitializeFieldDefinitions builds the definitions, hooks the
 * curve-type choice to TimeType_ValueSet, and attaches an Edit command that opens a modal editor
 * through EditRainfall. The private IsEditing flag is set only while that dialog is open, and
 * FilteredFieldDefinitions reads it to decide whether range fields are writable. When the curve
 * type changes, the handler commits, reads the matching start, increment and stop values, and has
 * RefreshData resize the depth table and its two time axes to that range before committing again.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall;
using Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using System;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall
{
    /// <summary>
    /// Library element editor model that disables creating and removing elements and uses one field
    /// layout for both editing and reporting.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class RainfallDictionaryEngineeringLibraryElementEditorModel : StormSewerEngineeringLibraryEditorModelBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RainfallDictionaryEngineeringLibraryElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId)
        {

        }

        /// <summary>
        /// Same as the other constructor, but also forwards aboolAllowEdit to the base.
        /// </summary>
        public RainfallDictionaryEngineeringLibraryElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
        {

        }








        #region Overrides

        /// <summary>
        /// Builds the visible field list in a fixed order: reference, source, curve type, three
        /// range fields for the current curve type, then the depths table. ReadOnly is written onto
        /// the shared definitions on every call, so it reflects IsEditing at that moment. Outside
        /// the Edit dialog every range field comes back read-only.
        /// </summary>
        public override IList FilteredFieldDefinitions()
        {
            IList colFieldDefinitions = new ArrayList(10);

            colFieldDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            colFieldDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));

            colFieldDefinitions.Add(FieldDefinitionNamed("TimeDataType"));

            IBindingFieldDefinition settingField = this.BindingFieldDefinitionNamed("TimeDataType");
            // If TimeDataType holds neither case, no range fields are added and the list has only
            // the four fixed entries.
            switch ((DimensionlessRainfallCurveType)settingField.Value)
            {
                case DimensionlessRainfallCurveType.Time:
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("StartTime"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = (this.IsEditing == false);
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("IncrementTime"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = (this.IsEditing == false);
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("StopTime"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = (this.IsEditing == false);
                    break;
                case DimensionlessRainfallCurveType.DimensionlessTime:
                    // In dimensionless mode the start and stop stay read-only even while editing;
                    // only DimIncrement opens up, and EditRainfall sets the stop itself.
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("StartDimTime"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = true;
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("DimIncrement"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = (this.IsEditing == false);
                    colFieldDefinitions.Add(this.FieldDefinitionNamed("StopDimTime"));
                    ((FieldDefinitionBase)colFieldDefinitions[colFieldDefinitions.Count - 1]).ReadOnly = true;
                    break;
            }
            colFieldDefinitions.Add(this.FieldDefinitionNamed("DimensionlessDepthsList"));

            return colFieldDefinitions;
        }

        /// <summary>
        /// Hide inappropriate fields for reporting.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            // Reports show exactly the same fields, in the same order and with the same ReadOnly
            // state, as the editor.
            return FilteredFieldDefinitions();
        }

        #endregion

        public override string ReportTypeKey
        {
            get
            {
                return this.Name;
            }
        }

        #region ILibraryElementEditorModel Members

        public override string ElementLabel
        {
            get
            {
                // Reads the "Label" field of the engineering library's modeling element at this
                // element's ElementId.
                IField labelField = EngineeringLibrary.ModelingElementField("Label");
                return (string)labelField.GetValue(this.ElementId);
            }
        }

        /// <summary>
        /// Public pass-through to the base lookup EngineeringLibraryFieldNamed, with no extra
        /// checks.
        /// </summary>
        public IField EngineeringLibraryAttributeNamed(string astringFieldName)
        {
            return EngineeringLibraryFieldNamed(astringFieldName);
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// New elements can't be created through this model; AllowRemove below disables removal the
        /// same way.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Private Methods and Properties

        /// <summary>Initializes the FieldDefinitions for this Rainfall Dictionary Library Element.
        /// The information in FieldDefintiions is used for reporting.</summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField attribute = null;

            // Definitions are appended in order, and each following ReadOnly or ValueSet line
            // casts FieldDefinitions[Count - 1]. Each of those lines must therefore stay directly
            // after the Add it refers to.
            FieldDefinitions.Add(NewGuidFieldDefinition());
            FieldDefinitions.Add(NewSourceFieldDefinition());

            attribute = EngineeringLibraryEditFieldNamed("TimeDataType");
            // The choice field's ValueSet event is the only trigger here for rebuilding the depth
            // table from the range fields.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, ((IEnumeratedField)attribute)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += TimeType_ValueSet;

            attribute = EngineeringLibraryEditFieldNamed("StartTime");
            // The three elapsed-time fields use the hydrological elapsed-time formatter; the three
            // dimensionless fields below use the unitless formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Hydrological_ElapsedTime)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            attribute = EngineeringLibraryEditFieldNamed("IncrementTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Hydrological_ElapsedTime)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            attribute = EngineeringLibraryEditFieldNamed("StopTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Hydrological_ElapsedTime)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            attribute = EngineeringLibraryEditFieldNamed("StartDimTime");
            // StartDimTime and StopDimTime start read-only, matching what FilteredFieldDefinitions
            // applies in dimensionless mode.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            attribute = EngineeringLibraryEditFieldNamed("DimIncrement");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = false;

            attribute = EngineeringLibraryEditFieldNamed("StopDimTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            attribute = EngineeringLibraryEditFieldNamed("DimensionlessDepthsList");
            // The depths table is built from its own edit field; see
            // NewDimensionlessDepthCollection.
            FieldDefinitions.Add(NewDimensionlessDepthCollection(attribute));

            attribute = EngineeringLibraryEditFieldNamed("DimensionlessDepthsListCount");
            // The count field gets 0 as its default and no numeric formatter.
            FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));
        }

        /// <summary>
        /// Wraps the depths list in a collection field backed by
        /// DimensionlessRainfallDictionaryCollectionTableEditorModel. The field is given the six
        /// range fields from GetFields and an extra "Edit" command, with localized text, that runs
        /// EditRainfall.
        /// </summary>
        private CollectionDomainFieldDefinition NewDimensionlessDepthCollection(IEditField attribute)
        {
            CollectionDomainFieldDefinition definition = new RainfallDictionaryLibraryCollectionFieldDefinition(attribute.Name,
                                                                                                    typeof(DimensionlessRainfallDictionaryCollectionTableEditorModel),
                                                                                                    this,
                                                                                                    NumericPresentationManager,
                                                                                                    attribute, attribute.Name,
                                                                                                    GetFields());

            definition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["Edit"], new SimpleCommand(EditRainfall)));
            return definition;
        }

        /// <summary>
        /// Opens the modal editor with range fields writable, then saves the library data
        /// afterwards.
        /// </summary>
        private void EditRainfall()
        {
            IsEditing = true;
            try
            {
                // populate required fields
                IEditField StopDimTime = EngineeringLibraryEditFieldNamed("StopDimTime");
                ((IUnitizedField)StopDimTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                // Sets the dimensionless stop to 100 in unitless units before the dialog opens,
                // whatever value was stored before.
                StopDimTime.SetValue(ElementId, 100.0);

                // show editor
                IBindingFieldDefinition typeDefinition = this.BindingFieldDefinitionNamed("TimeDataType");
                // The form model is built with the curve type read at this moment; a later type
                // change inside the dialog does not rebuild this model.
                DimensionlessRainfallCurveType rainType = (DimensionlessRainfallCurveType)typeDefinition.Value;
                RainfallCurveDictionaryLibraryElementEditorFormModel model = new RainfallCurveDictionaryLibraryElementEditorFormModel(this, rainType);
                RainfallCurveDictionaryLibraryElementEditorForm form = new RainfallCurveDictionaryLibraryElementEditorForm(model);
                FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
            }
            finally
            {
                // Reset in finally so an exception from the dialog can't leave the range fields
                // writable.
                this.IsEditing = false;
            }

            // Saving runs only when the dialog returns normally; an exception from it propagates
            // past this call.
            SaveEngineeringLibraryData();
        }

        /// <summary>
        /// Fits the table's rows and time axes to the range from start to end in steps of the
        /// increment. The range counts as usable only when start ≤ end and the increment is
        /// positive by more than 1e-6; otherwise every row is removed.
        /// </summary>
        private void RefreshData(RainfallDictionaryCollectionTableEditorModelBase atablemodel, double adoubleStartTime, double adoubleIncrement, double adoubleEndTime)
        {
            if (adoubleStartTime <= adoubleEndTime  &&  adoubleIncrement >= 0.0  &&  MathLibrary.EqualsWithinAbsoluteTolerance(adoubleIncrement, 0.0, 1e-06) == false)
            {
                // Calculate the number of rows.
                int totalRows = MathLibrary.GetRowCount(adoubleStartTime, adoubleIncrement, adoubleEndTime, 6);
                bool bolAdd = false;

                // The row count is checked by multiplying it by the increment and comparing the
                // product with end exactly, without adding start. For example, with totalRows 5,
                // increment 0.5 and end 2, the product 2.5 > 2, so totalRows becomes 4 and bolAdd
                // records the decrement. A product below end adds one row instead.
                if ((totalRows * adoubleIncrement) != adoubleEndTime)
                {
                    if ((totalRows * adoubleIncrement) < adoubleEndTime)
                    {
                        totalRows++;
                        bolAdd = false;
                    }
                    else if ((totalRows * adoubleIncrement) > adoubleEndTime)
                    {
                        totalRows--;
                        bolAdd = true;
                    }
                }

                // Both time axes are cleared and regenerated from start and step with totalRows
                // entries before any table rows change.
                atablemodel.TimeField.Clear();
                atablemodel.TimeField.Start = adoubleStartTime;
                atablemodel.TimeField.Step = adoubleIncrement;
                atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, totalRows);

                atablemodel.SyntheticTimeField.Clear();
                atablemodel.SyntheticTimeField.Start = adoubleStartTime;
                atablemodel.SyntheticTimeField.Step = adoubleIncrement;
                atablemodel.SyntheticTimeField.SetValues(SetValuesOperation.ArrayLength, totalRows);

                // Growth branch, taken only when the target row count exceeds the current one.
                if (atablemodel.Count != totalRows  &&  totalRows > atablemodel.Count)
                {
                    atablemodel.BeginBatchEdit();

                    double adoubleCurrentTimeValue = adoubleStartTime;

                    if (atablemodel.Count > 0)
                    {
                        // Appending continues at the time after the last existing row. For
                        // example, Count 2, start 0 and increment 0.5 give 1.0.
                        adoubleCurrentTimeValue = (double)(atablemodel.Count * adoubleIncrement) + adoubleStartTime;
                    }

                    IUnitizedFieldDefinition timefd = (IUnitizedFieldDefinition)atablemodel.FieldDefinitionNamed("RainfallCurveTime");

                    // The do-while adds at least one row and stops by time, not by totalRows.
                    // Rounding both sides to 8 places means a time that differs from end only
                    // beyond the eighth decimal still gets its row. Continuing the example with
                    // end 2, rows at 1.0, 1.5 and 2.0 are added, leaving 5 rows.
                    do
                    {
                        // Each new row gets null in its first column and the time value in its
                        // second.
                        atablemodel.BatchAddNew(new object[] { null, adoubleCurrentTimeValue });
                        adoubleCurrentTimeValue = adoubleCurrentTimeValue + adoubleIncrement;
                    }
                    while (Math.Round(adoubleCurrentTimeValue, 8) <= Math.Round(adoubleEndTime, 8));

                    atablemodel.EndBatchEdit();
                }
                else if (atablemodel.Count > totalRows)
                {

                    // Shrink branch: bolAdd undoes the earlier decrement, so the number of rows
                    // kept is one higher than the adjusted count.
                    if (bolAdd)
                    {
                        totalRows++;
                    }
                    IList list = new ArrayList(atablemodel.Count - totalRows);
                    int currentDataCount = atablemodel.Count - totalRows;
                    // startRemoval works out to totalRows. Every index from there to the last row
                    // is collected and removed in one call.
                    int startRemoval = atablemodel.Count - currentDataCount;

                    for (int ii = startRemoval; ii < atablemodel.Count; ii++)
                    {
                        list.Add(ii);
                    }
                    atablemodel.RemoveIndices(list);
                }
                // If the table still holds fewer rows than totalRows, for example because the time
                // loop stopped early, the axes are rebuilt to the actual row count so they match
                // the table.
                if (totalRows > atablemodel.Count)
                {
                    totalRows = atablemodel.Count;
                    atablemodel.TimeField.Clear();
                    atablemodel.TimeField.Start = adoubleStartTime;
                    atablemodel.TimeField.Step = adoubleIncrement;
                    atablemodel.TimeField.SetValues(SetValuesOperation.ArrayLength, totalRows);

                    atablemodel.SyntheticTimeField.Clear();
                    atablemodel.SyntheticTimeField.Start = adoubleStartTime;
                    atablemodel.SyntheticTimeField.Step = adoubleIncrement;
                    atablemodel.SyntheticTimeField.SetValues(SetValuesOperation.ArrayLength, totalRows);

                }
            }
            else
            {
                // Unusable range: every row index from 0 to Count - 1 is collected and removed.
                if (atablemodel.Count > 0)
                {
                    IList list = new ArrayList(atablemodel.Count);
                    for (int ii = atablemodel.Count, jj = 0; jj < ii; jj++)
                    {
                        list.Add(jj);
                    }

                    atablemodel.RemoveIndices(list);
                }
            }
        }

        /// <summary>
        /// Maps each of the six range field names to its edit field. The collection definition and
        /// TimeType_ValueSet both use this map.
        /// </summary>
        private IDictionary GetFields()
        {
            IDictionary dictionary = new Hashtable(6);
            dictionary.Add("StartDimTime", EngineeringLibraryEditFieldNamed("StartDimTime"));
            dictionary.Add("StartTime", EngineeringLibraryEditFieldNamed("StartTime"));
            dictionary.Add("DimIncrement", EngineeringLibraryEditFieldNamed("DimIncrement"));
            dictionary.Add("IncrementTime", EngineeringLibraryEditFieldNamed("IncrementTime"));
            dictionary.Add("StopDimTime", EngineeringLibraryEditFieldNamed("StopDimTime"));
            dictionary.Add("StopTime", EngineeringLibraryEditFieldNamed("StopTime"));

            return dictionary;
        }

        /// <summary>
        /// True only while EditRainfall's dialog is open; FilteredFieldDefinitions reads it to set
        /// ReadOnly.
        /// </summary>
        private bool IsEditing
        {
            get
            {
                return m_boolIsEditing;
            }
            set
            {
                m_boolIsEditing = value;
            }
        }

        private bool m_boolIsEditing;
        /// <summary>
        /// Re-entrancy guard for TimeType_ValueSet: while it is set, nested calls return without
        /// doing anything.
        /// </summary>
        private bool m_boolCommitting;
        /// <summary>
        /// Runs when the curve-type choice is set and rebuilds the depth table for the newly
        /// selected range fields.
        /// </summary>
        private void TimeType_ValueSet(object sender, EventArgs e)
        {
            if (m_boolCommitting == false)
            {
                try
                {
                    m_boolCommitting = true;
                    // Commits before the range values are read back from the fields by ElementId,
                    // and again after the table is rebuilt.
                    Commit();

                    CollectionDomainFieldDefinition definition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("DimensionlessDepthsList");
                    // The collection field's Value is the table model that RefreshData resizes.
                    RainfallDictionaryCollectionTableEditorModelBase model = (RainfallDictionaryCollectionTableEditorModelBase)definition.Value;
                    IDictionary dictionary = GetFields();
                    
                    IBindingFieldDefinition settingField = this.BindingFieldDefinitionNamed("TimeDataType");
                    DimensionlessRainfallCurveType enumer = (DimensionlessRainfallCurveType)settingField.Value;

                    double start = 0;
                    double inc = 0;
                    double end = 0;
                    // If the curve type is neither case, all three values stay 0, and RefreshData
                    // then empties the table because the increment is zero.
                    switch (enumer)
                    {
                        case DimensionlessRainfallCurveType.Time:
                            start = ((IUnitizedField)(dictionary["StartTime"])).GetDoubleValue(ElementId);
                            inc = ((IUnitizedField)(dictionary["IncrementTime"])).GetDoubleValue(ElementId);
                            end = ((IUnitizedField)(dictionary["StopTime"])).GetDoubleValue(ElementId);
                            break;
                        case DimensionlessRainfallCurveType.DimensionlessTime:
                            start = ((IUnitizedField)(dictionary["StartDimTime"])).GetDoubleValue(ElementId);
                            inc = ((IUnitizedField)(dictionary["DimIncrement"])).GetDoubleValue(ElementId);
                            end = ((IUnitizedField)(dictionary["StopDimTime"])).GetDoubleValue(ElementId);
                            break;
                    }

                    RefreshData(model, start, inc, end);
                    Commit();
                }
                finally
                {
                    // Cleared in finally so an exception from Commit or RefreshData doesn't block
                    // later type changes.
                    m_boolCommitting = false;
                }
            }
        }

        #endregion
    }
}
