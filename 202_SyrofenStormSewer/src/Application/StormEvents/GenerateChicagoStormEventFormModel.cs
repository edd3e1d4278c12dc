/*
 * Creates or edits one Chicago storm event: the row at Index of a storm-events collection, edited
 * through a lazily built ChicagoStormGeneratorEditorModel. The constructor snapshots every row
 * with CopyData so that Cancel can reset the editor model and swap the property back to that copy.
 * Validate commits editor values into the collection before GetChicagoInput reads them as
 * calculator input. GetIDFCurveGraphModel works on a one-row copy to build a graph, and Ok
 * computes the final storm curve into ChicagoStormEventCurve. Import and ImportIDFTable let the
 * user pick an IDF storm in a selector dialog, and CopyIDFCurve then replaces the editor's
 * intensity table with it, resampling the table when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using System.Windows.Forms;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class GenerateChicagoStormEventFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Support element type passed to every DomainDataSet.SupportElementManager lookup in this
        /// class: in Import, ImportIDFTable and CopyData.
        /// </summary>
        private const int StormEventSupportElementType = 105;

        /// <summary>
        /// Backing field for the editor model. The ChicagoStormGeneratorEditorModel property
        /// creates it on first access, and Dispose releases it and sets it to null.
        /// </summary>
        private ChicagoStormGeneratorEditorModel m_chicagoStormEditorModel;

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateChicagoStormEventFormModel"/> class.
        /// </summary>
        /// <param name="applicationModel">The application model.</param>
        /// <param name="stormEventsCollection">The storm event collection.</param>
        /// <param name="index">The index.</param>
        /// <param name="isNew">Whether is is new storm event to be generated or editing of existing one.</param>
        public GenerateChicagoStormEventFormModel(IApplicationModel applicationModel, ICollectionFieldListManager stormEventsCollection, int index, bool isNew)
            : base("GenerateChicagoStormEventFormModel", applicationModel) {
            IsNew = isNew;
            Index = index;
            CollectionFieldListManager = stormEventsCollection;
            // Snapshot taken before any editing: CopyData with index -1 copies every row of the
            // collection into a new collection. Cancel later resets the editor model from this
            // copy and makes it the current collection.
            OldCollectionFieldListManager = CopyData(CollectionFieldListManager);
        }
        #endregion

        #region methods
        /// <summary>
        /// Gets the ID F curve graph model.
        /// </summary>
        /// <param name="isLoading">if set to <c>true</c> [is loading].</param>
        /// <returns></returns>
        public IGraphModel GetIDFCurveGraphModel(bool isLoading) {
            // Stays null when validation fails, so callers get null instead of a graph for invalid
            // input.
            IDFGraphModel idfgm = null;
            // Only an exact null counts as valid here. Any returned text, from the editor model or
            // from the calculator, skips graph building.
            string errorMessage = Validate(isLoading);
            if (errorMessage == null) {
                // Pushes pending editor values into CollectionFieldListManager, so that the
                // identifier and GetChicagoInput below read the user's current entries.
                ChicagoStormGeneratorEditorModel.Commit();

                //Generate new storm event
                if (IsNew) {
                    //Each storm type has a guid, which is seriailzed from the file for roads, cross referenced with other parts of roads project. Since it's new, we need to make sure the guids are different for different generated storms.
                    IEditField idEditField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier") as IEditField;
                    // The identifier is read as text at Index. It may be missing or not
                    // GUID-shaped for a freshly added row.
                    string id = (string)idEditField.GetValue(Index);
                    Guid idGuid = Guid.Empty;
                    // A null or non-GUID text makes the Guid constructor throw; the empty catch
                    // swallows it and leaves Guid.Empty, which the next check replaces.
                    try {
                        idGuid = new Guid(id);
                    } catch { }
                    // A valid identifier is kept, so repeated graph requests on a new event don't
                    // change it. Ok still assigns a fresh one.
                    if (idGuid == Guid.Empty) {
                        idEditField.SetValue(Index, Guid.NewGuid().ToString()); 
                    }
                }

                //calculate idf data with current intensity unit. (which could be in/hr, cm/hr, or mm/hr)
                ChicagoStormCalculator calculator = new ChicagoStormCalculator();
                // These empty arrays are only placeholders; CalculateIDFCurve replaces both
                // through its out parameters.
                double[] idfTimes = new double[]{};
                double[] idfIntensities = new double[]{};
                calculator.CalculateIDFCurve(GetChicagoInput(Index), out idfTimes, out idfIntensities);

                // A one-row copy of the row at Index, so the curve points added below never touch
                // the real collection and the graph always works on row 0.
                ICollectionFieldListManager tempStormEventsCollectionCFLM = CopyData(CollectionFieldListManager, Index);
                 
                IField chicagoStormIDFCurveField = tempStormEventsCollectionCFLM.Field("IDFCurve");
                // The nested IDF curve collection of row 0 of the copy, which receives the
                // calculated points.
                ICollectionFieldListManager chicagoIDFCurveCFLM = (ICollectionFieldListManager)chicagoStormIDFCurveField.GetValue(0);

                // Working units are set before writing, so times are stored as seconds and
                // intensities as inches per hour, the same pair CopyIDFCurve uses.
                IEditField chicagoStormIDFTimeField = chicagoIDFCurveCFLM.Field("IDFCurve_IDFTime") as IEditField;
                ((IUnitizedField)chicagoStormIDFTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                IEditField chicagoStormIDFIntensityField = chicagoIDFCurveCFLM.Field("IDFCurve_IDFIntensity") as IEditField;
                ((IUnitizedField)chicagoStormIDFIntensityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                // The busy animation is only started for curves longer than 1500 points.
                // StopAnimation in the finally block runs in every case, including when nothing
                // was started.
                if (idfTimes.Length > 1500) {
                    AnimationFormManager.Current.StartAnimation(TextManager.Current["ChicagoStormGeneratingGraph"], ApplicationModel.UserInterface.OwnerWindow);
                }

                try {
                    for (int i = 0; i < idfTimes.Length; i++) {
                        // Each calculated point becomes a new element, and its returned id
                        // addresses the time and intensity values. Points are paired by array
                        // position, so times and intensities must have equal length.
                        int elementId = chicagoIDFCurveCFLM.Add();
                        chicagoStormIDFTimeField.SetValue(elementId, idfTimes[i]);
                        chicagoStormIDFIntensityField.SetValue(elementId, idfIntensities[i]);
                    }
                    ((IEditField)chicagoStormIDFCurveField).SetValue(0, chicagoIDFCurveCFLM);

                    // The IDF list manager wraps the one-row copy, and Load(0) loads that single
                    // row as the graph's data source.
                    ChicagoIDFCollectionFieldListManager cflm = new Syrofen.StormSewer.Support.StormEvents.ChicagoIDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "StormEventsCollection", DomainDataSet,
                        CurrentNumericPresentationManager, tempStormEventsCollectionCFLM);
                    cflm.Load(0);

                    // The graph model is built on the loaded list manager. Per the existing note,
                    // only IDFTime and IDFIntensity are plotted.
                    idfgm = new ChicagoIDFGraphModel(cflm, CurrentNumericPresentationManager, (UnitConversionManager.UnitIndex)195, 0); //only support IDFTime and IDFIntensity.

                } finally {
                    AnimationFormManager.Current.StopAnimation();
                }
            }

            return idfgm;
        }

        /// <summary>
        /// Ok this instance.
        /// </summary>
        public override void Ok() {
            // Commits editor values into the collection first, so the identifier, the calculator
            // input, the label and the return event below are all read from committed data.
            ChicagoStormGeneratorEditorModel.Commit();

            // Unlike GetIDFCurveGraphModel, this step always replaces the identifier of a new
            // event, even one already assigned while graphing.
            if (IsNew) {
                //Each storm type has a guid, which is seriailzed from the file for roads, cross referenced with other parts of roads project. Since it's new, we need to make sure the guids are different for different generated storms.
                IEditField idEditField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier") as IEditField;
                idEditField.SetValue(Index, Guid.NewGuid().ToString());

            }

            // The storm curve is calculated from the committed row at Index and wrapped in a new
            // element flagged as Chicago data. ChicagoStormEventCurve stays null until Ok runs.
            ChicagoStormCalculator calculator = new ChicagoStormCalculator();
            ChicagoStormEventCurve chicagoStromEventCurve = calculator.CalculateChicagoStormCurve(GetChicagoInput(Index));
            ChicagoStormEventCurve = new StormEventCurveTimeSettingsElement();
            ChicagoStormEventCurve.IsChicagoData = true;
            ChicagoStormEventCurve.ChicagoStormEvent = chicagoStromEventCurve;
            // Label and return event are copied from the same row onto the curve element. The
            // return event is read in whatever working unit the field currently has.
            IField lableField = CollectionFieldListManager.Field("StormEventsCollection_Label");
            IUnitizedField returnEventField = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            ChicagoStormEventCurve.Label = (string)lableField.GetValue(Index);
            ChicagoStormEventCurve.ReturnEvent = returnEventField.GetDoubleValue(Index);
            // Base Ok runs last, after ChicagoStormEventCurve is fully populated for whoever reads
            // it once the form closes.
            base.Ok();
        }

        /// <summary>
        /// Validates the specified is loading.
        /// </summary>
        /// <param name="isLoading">if set to <c>true</c> [is loading].</param>
        /// <returns></returns>
        public string Validate(bool isLoading) {
            // Editor validation is enabled only when not loading, so opening the form doesn't show
            // errors. The finally block turns it off again on every path, including the early
            // return.
            ChicagoStormGeneratorEditorModel.AllowValidation = !isLoading; //ithe editor model may have disabled validation. any validation should be forced to evaluated.
            try {
                // An editor error is returned at once, and the calculator check below is skipped.
                // Only an error-free editor is committed.
                string errorMessage = ChicagoStormGeneratorEditorModel.Validate();
                if (string.IsNullOrEmpty(errorMessage)) {
                    ChicagoStormGeneratorEditorModel.Commit();
                } else {
                    return errorMessage;
                }
            } finally {
                ChicagoStormGeneratorEditorModel.AllowValidation = false;
            }

            //calculate when load or click graph button
            NumericFormatter nf = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit)];
            ChicagoStormCalculator calculator = new ChicagoStormCalculator();
            // The calculator checks the committed row at Index. Its result is returned as is, so
            // the caller decides what counts as valid.
            return calculator.Validate(GetChicagoInput(Index), nf);
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel() {
            // Validation is forced on while the snapshot is pushed back, then turned off in the
            // finally block whether or not the reset succeeds.
            ChicagoStormGeneratorEditorModel.AllowValidation = true;
            try {
                //CFLM to CFLM, but not populated into the tabulator and needs to be populated.
                ChicagoStormGeneratorEditorModel.ResetEditorModel(OldCollectionFieldListManager);
                ChicagoStormGeneratorEditorModel.Commit();
            } finally {
                ChicagoStormGeneratorEditorModel.AllowValidation = false;
            }
            // From here on, CollectionFieldListManager refers to the snapshot, so later reads see
            // the pre-edit rows. The lazily built editor model is not recreated by this
            // assignment.
            CollectionFieldListManager = OldCollectionFieldListManager;
            base.Cancel();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose() {
            // Releases the editor model only if it was ever created, then clears the field, so a
            // later property access would build a fresh one.
            if (m_chicagoStormEditorModel != null) {
                m_chicagoStormEditorModel.Dispose();
            }
            m_chicagoStormEditorModel = null;
            base.Dispose();
        }

        /// <summary>
        /// Imports the specified filename.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public ImportState Import(string filename) {
            // A temporary support element is added as the import target and labelled with the file
            // name without its extension, for example "storms" for "C:\\data\\storms.txt".
            ISupportElementManager supportElementManager = this.DomainDataSet.SupportElementManager(StormEventSupportElementType);
            int stormEventId = supportElementManager.Add();
            IEditField idfTableLabelField = supportElementManager.ModelingElementField("Label") as IEditField;
            idfTableLabelField.SetValue(stormEventId, System.IO.Path.GetFileNameWithoutExtension(filename));

            // The finally block deletes the temporary element on every path: success, cancel,
            // failure or exception. By then CopyIDFCurve has already copied what it needs into the
            // editor model.
            try {
                IDFCollectionFieldListManager cflm = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "StormEventsCollection",
                    DomainDataSet, CurrentNumericPresentationManager, stormEventId, null, new UndoManager(100));
                // GetExtension includes the dot and is lower-cased, so "Rain.IDF" yields ".idf"
                // and goes to ImportInRoadsIDFFile. Every other extension goes to ImportTextFile.
                string extension = System.IO.Path.GetExtension(filename).ToLowerInvariant();
                bool hasImported = false;
                if (extension == "idf" || extension == ".idf")     // import idf (*.idf, *.txt)
                {
                    hasImported = cflm.ImportInRoadsIDFFile(filename);
                }
                else {
                    hasImported = cflm.ImportTextFile(filename);
                }

                // The selector dialog opens only when the file import reports success. Otherwise
                // the method falls through to Failed after the temporary element is deleted.
                if (hasImported) {
                    IField stormEventsField = supportElementManager.SupportElementField("StormEventsCollection");
                    // The storm events imported into the temporary element are the choices offered
                    // in the selector.
                    ICollectionFieldListManager stormEventsCdlm = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventId);
                    IDFStormSelectorFormModel fm = new IDFStormSelectorFormModel(DomainApplicationModel, stormEventsCdlm);

                    using (IDFStormSelectorForm ifrm = new IDFStormSelectorForm(fm)) {
                        if (FormLibrary.ShowDialog(ifrm, base.ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK) {
                            // The chosen storm's identifier is passed to CopyIDFCurve, and its
                            // result (Success, Cancelled or Failed) is returned directly. The
                            // form's state changes inside that call.
                            return CopyIDFCurve(stormEventsCdlm, ((IDFStormSelectorEditorModel)fm.ChicagoStormEditorModel).SelectedIDFStorm.ToString());
                            //State is changed here. Calling Ok() only close and dispose the form.
                        }
                        // Closing the selector other than with OK leaves the editor untouched and
                        // reports Cancelled.
                        return ImportState.Cancelled;
                    }
                }
            } finally {
                supportElementManager.Delete(stormEventId);
            }
            // Reached only when the file import returned false.
            return ImportState.Failed;
        }

        /// <summary>
        /// Imports the ID F table.
        /// </summary>
        /// <returns></returns>
        public ImportState ImportIDFTable() {
            // Unlike Import, the selector here is built over the whole domain data set rather than
            // one collection.
            IDFStormSelectorFormModel fm = new IDFStormSelectorFormModel(DomainApplicationModel, DomainDataSet);
            
            using (IDFStormSelectorForm ifrm = new IDFStormSelectorForm(fm)) {
                if (FormLibrary.ShowDialog(ifrm, base.ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK) {
                    string id = ((IDFStormSelectorEditorModel)fm.ChicagoStormEditorModel).SelectedIDFStorm.ToString();
                    ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager(StormEventSupportElementType);
                    
                    // A cross-element list over all storm events, filtered by the selected
                    // identifier, finds which support element owns that storm.
                    ICrossElementFieldListManager stormEventsNamesCflm = supportElementManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
                    IField idField = stormEventsNamesCflm.Field("StormEventsCollection_StormIdentifier");
                    FilterContextCollection filter = new FilterContextCollection();
                    filter.Add(idField, ComparisonOperator.EqualTo, id);
                    stormEventsNamesCflm.Reload(new SortContextCollection(), filter);
                    IField elementIdField = stormEventsNamesCflm.Field("ElementID");
                    // Only row 0 of the filtered list is read. A DBNull ElementID means no storm
                    // matched, and the method returns Failed.
                    if (elementIdField.GetValue(0) != DBNull.Value) {
                        int elementId = (int)elementIdField.GetValue(0);
                        IField stormEventsField = supportElementManager.SupportElementField("StormEventsCollection");
                        // The owning element's storm events collection becomes the source for
                        // CopyIDFCurve. CopyIDFCurve then finds the row with the same identifier
                        // inside it.
                        ICollectionFieldListManager stormEventsCdlm = (ICollectionFieldListManager)stormEventsField.GetValue(elementId);
                        return CopyIDFCurve(stormEventsCdlm, ((IDFStormSelectorEditorModel)fm.ChicagoStormEditorModel).SelectedIDFStorm.ToString());
                        //State is changed here. Calling Ok() only close and dispose the form.
                    }

                } else {
                    // Dialog dismissed without OK: nothing is copied.
                    return ImportState.Cancelled;
                }
            }
            return ImportState.Failed;
        }

        /// <summary>
        /// Copies the IDF curve, label and return event of the source row whose identifier equals
        /// selectedIDFStorm into the editor model's intensity table and the current row at Index.
        /// It returns Failed unless exactly one row matches, so zero or duplicate matches copy
        /// nothing.
        /// </summary>
        private ImportState CopyIDFCurve(ICollectionFieldListManager cflm, string selectedIDFStorm) {
            SortContextCollection sortContexts = new SortContextCollection();
            IField field = cflm.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(field, ComparisonOperator.EqualTo, selectedIDFStorm);
            // SelectElementIDs returns element ids, not positions. The id is then used for every
            // read from the source collection.
            using (IHmIDDelayedCollection ids = ((ISelectableManager)cflm).SelectElementIDs(sortContexts, filterContexts)) {
                if (ids.Count == 1) {
                    int id = ids[0];
                    IField chicagoStormIDFCurveField = cflm.Field("IDFCurve");
                    // Source curve points of the matched row.
                    ICollectionFieldListManager chicagoIDFCurveCFLM = (ICollectionFieldListManager)chicagoStormIDFCurveField.GetValue(id);
                    // The destination is the editor model's ChicagoStormIntensities table for
                    // Index, not the collection directly. The copy therefore goes through the
                    // editor, and Cancel can still restore the original.
                    CollectionDomainFieldDefinition chicagoIDFCurveField = (CollectionDomainFieldDefinition)this.ChicagoStormGeneratorEditorModel.FieldDefinitionNamed("ChicagoStormIntensities");
                    CollectionElementTableEditorModelBase collectionEditorModel = chicagoIDFCurveField.GetValue(this.Index) as Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase;
                    ICollectionFieldListManager idfCurveCDLM = collectionEditorModel.CollectionFieldListManager;

                    // Destination fields are set to seconds and inches per hour.
                    IEditField chicagoStormIDFTimeField = idfCurveCDLM.Field("ChicagoStormIntensities_IDFTime") as IEditField;
                    ((IUnitizedField)chicagoStormIDFTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                    IEditField chicagoStormIDFIntensityField = idfCurveCDLM.Field("ChicagoStormIntensities_IDFIntensity") as IEditField;
                    ((IUnitizedField)chicagoStormIDFIntensityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                    // Source fields get the same units as the destination, so each value passes
                    // across without conversion.
                    IUnitizedField chicagoIDFTimeField = chicagoIDFCurveCFLM.Field("IDFCurve_IDFTime") as IUnitizedField;
                    chicagoIDFTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                    IUnitizedField chicagoIDFIntensityField = chicagoIDFCurveCFLM.Field("IDFCurve_IDFIntensity") as IUnitizedField;
                    chicagoIDFIntensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                    // Reads every source point by position into parallel arrays.
                    double[] idfTimes = new double[chicagoIDFCurveCFLM.Count];
                    double[] idfIntensities = new double[chicagoIDFCurveCFLM.Count];
                    for (int i = 0; i < chicagoIDFCurveCFLM.Count; i++) {
                        idfTimes[i] = chicagoIDFTimeField.GetDoubleValue(i);
                        idfIntensities[i] = chicagoIDFIntensityField.GetDoubleValue(i);
                    }

                    // A curve with more than two points is checked for equal spacing through the
                    // calculator's IDFCurve_AltBlocks validation. Per the existing note, two
                    // points or fewer go through with default interval settings.
                    if (chicagoIDFCurveCFLM.Count > 2) { //If two points or less are provided, use default settings for time interval, peaking factor. Otherwise, check if imported data is equally spaced.
                        ChicagoStormDataInput chicagoStormDataInput = new ChicagoStormDataInput();
                        chicagoStormDataInput.IDFTimes = idfTimes;
                        chicagoStormDataInput.IDFIntensities = idfIntensities;
                        chicagoStormDataInput.DataFormat = ChicagoStormDataFormatType.IDFCurve_AltBlocks;
                        ChicagoStormCalculator c1 = new ChicagoStormCalculator();
                        string errorMessage = c1.Validate(chicagoStormDataInput, CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General_4Significant_DefaultUnit)]);
                        // Any error message from that validation is treated as unequal spacing and
                        // sends the user to the interval dialog.
                        if (!string.IsNullOrEmpty(errorMessage)) { //not equally spaced
                            //allow user to input a new interval.
                            //reinterpolation if time interval is given.
                            ChicagoStormTimeIntervalFormModel timeIntervalFormModel = new ChicagoStormTimeIntervalFormModel(DomainApplicationModel, idfTimes);

                            using (IDFStormSelectorForm ifrm = new IDFStormSelectorForm(timeIntervalFormModel)) {
                                if (FormLibrary.ShowDialog(ifrm, base.ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK) {
                                    // The chosen interval feeds NormalizeIDFCurve, which steps
                                    // through the same time scale as the times read above.
                                    double unormalizedTimeInterval = ((ChicagoStormTimeIntervalEditorModel)timeIntervalFormModel.ChicagoStormEditorModel).RainDataFileType_TimeInterval;

                                    double[] newIdfTimes;
                                    double[] newIdfIntensities;

                                    // Replaces both arrays with resampled ones. Their length
                                    // depends on the interval, not on the original point count.
                                    NormalizeIDFCurve(unormalizedTimeInterval, idfTimes, idfIntensities, out newIdfTimes, out newIdfIntensities);

                                    idfTimes = newIdfTimes;
                                    idfIntensities = newIdfIntensities;
                                } else {
                                    // Cancelling here returns before the destination table is
                                    // cleared below, so the editor keeps its previous points.
                                    return ImportState.Cancelled;
                                }
                            }
                        }
                    }

                    // Deleting position 0 until the count reaches zero empties the table whatever
                    // element ids it holds.
                    while (idfCurveCDLM.Count > 0) {
                        idfCurveCDLM.Delete(0);
                    }

                    // Appends the points in array order, so the table's order matches the source
                    // (or resampled) time order.
                    for (int i = 0; i < idfTimes.Length; i++) {
                        int newId = idfCurveCDLM.Add();
                        chicagoStormIDFTimeField.SetValue(newId, idfTimes[i]);
                        chicagoStormIDFIntensityField.SetValue(newId, idfIntensities[i]);
                    }
                    // Per the existing note, this commits into the descendant editor models. The
                    // assignment on the next line then stores the refreshed table model in the
                    // field definition.
                    collectionEditorModel.ResetEditorModel(idfCurveCDLM); // internally calls Commit on the descendent editor models. The user will get their data back if they hit cancel.
                    chicagoIDFCurveField.Value = collectionEditorModel;

                    // Both return-event fields are set to years, so a value such as 10 in the
                    // source row arrives as 10 at Index.
                    IUnitizedField returnCEventField = cflm.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
                    returnCEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
                    IField field2 = cflm.Field("StormEventsCollection_Label");
                    IEditField returnCurveEvent = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent") as IEditField;
                    ((IUnitizedField)returnCurveEvent).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                    IEditField label = CollectionFieldListManager.Field("StormEventsCollection_Label") as IEditField;
                    // The label is copied from the matched source row (by element id) to the
                    // edited row (by Index).
                    label.SetValue(Index, field2.GetValue(id));
                    returnCurveEvent.SetValue(Index, returnCEventField.GetDoubleValue(id));

                    return ImportState.Success;
                }
            }
            return ImportState.Failed;
        }

        /// <summary>
        /// Normalizes the ID f curve.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="idfTimes">The idf times.</param>
        /// <param name="idfIntensities">The idf intensities.</param>
        /// <param name="newIDFTimes">The new IDF times.</param>
        /// <param name="newIDFIntensities">The new IDF intensities.</param>
        private void NormalizeIDFCurve(double interval, double[] idfTimes, double[] idfIntensities, out double[] newIDFTimes, out double[] newIDFIntensities) {
            // These allocations are only placeholders; the lists built below replace both arrays
            // at the end.
            newIDFTimes = new double[idfTimes.Length];
            newIDFIntensities = new double[idfIntensities.Length];

            // The resampled range runs from the first to the last original time, so the input must
            // hold at least one point. The only caller passes more than two.
            double start = idfTimes[0];
            double end = idfTimes[idfTimes.Length - 1];
            List<double> timeList = new List<double>(idfTimes.Length);
            List<double> intensityList = new List<double>(idfIntensities.Length);
            // The sample count comes from MathLibrary.GetRowCount over the start, the interval and
            // the end.
            int total = MathLibrary.GetRowCount(start, interval, end, 6);
            for (int i = 0; i < total; i++) {
                // Each time is computed from the index, not by repeated addition, so rounding does
                // not build up. With start 300 and interval 300, sample 3 lies at 1200.
                double time = start + i * interval;
                timeList.Add(time);
                double y2 = double.NaN;
                double x3 = double.NaN;
                // Interpolator.Quadratic fills y2 with the intensity at this time from the
                // original points, and y2 becomes the new intensity. x3 is not used afterwards.
                Interpolator.Quadratic(idfTimes, idfIntensities, time, ref y2, ref x3);
                intensityList.Add(y2);
            }

            newIDFTimes = timeList.ToArray();
            newIDFIntensities = intensityList.ToArray();
        }

        /// <summary>
        /// Gets the chicago input.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        private ChicagoStormDataInput GetChicagoInput(int position) {
            // Builds the calculator input for the row at position. Every caller passes Index, so
            // this matches the intensity unit read below.
            ChicagoStormDataInput chicagoStormDataInput = new ChicagoStormDataInput();
            IField dataFormatTypeField = CollectionFieldListManager.Field("ChicagoStormDataFormatType");

            IUnitizedField coefficientAField = CollectionFieldListManager.Field("ChicagoStormType_CoeffA") as IUnitizedField;
            IUnitizedField constantBField = CollectionFieldListManager.Field("ChicagoStormType_ConstB") as IUnitizedField;
            IUnitizedField exponentCField = CollectionFieldListManager.Field("ChicagoStormType_ExpoC") as IUnitizedField;
            IUnitizedField factorRField = CollectionFieldListManager.Field("ChicagoStormType_FractionR") as IUnitizedField;
            IUnitizedField durationField = CollectionFieldListManager.Field("StormEvent_StormEventDuration") as IUnitizedField;
            IUnitizedField timeIntervalField = CollectionFieldListManager.Field("RainDataFileType_TimeInterval") as IUnitizedField;
            IField intensityUnitField = CollectionFieldListManager.Field("IdfDataInputMethod_IntensityUnit");
            // Constant B, the duration and the time interval are read in seconds. Coefficient A,
            // exponent C and fraction R are read in whatever working unit their fields already
            // have.
            constantBField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            timeIntervalField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            
            // The stored intensity unit is passed to the calculator. It is read at Index rather
            // than at position.
            UnitConversionManager.UnitIndex intensityUnit = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue(Index);
            chicagoStormDataInput.IntensityUnit = intensityUnit;

            // The data format decides the source: Equation reads the coefficient fields, and any
            // other format reads the nested intensity table instead.
            chicagoStormDataInput.DataFormat = (ChicagoStormDataFormatType)dataFormatTypeField.GetValue(position);

            if (chicagoStormDataInput.DataFormat == ChicagoStormDataFormatType.Equation) {
                chicagoStormDataInput.CoefficientA = coefficientAField.GetDoubleValue(position);
                chicagoStormDataInput.ConstantB = constantBField.GetDoubleValue(position);
                chicagoStormDataInput.ExponentC = exponentCField.GetDoubleValue(position);
                chicagoStormDataInput.TotalDuration = durationField.GetDoubleValue(position);
                chicagoStormDataInput.TimeInterval = timeIntervalField.GetDoubleValue(position);
                chicagoStormDataInput.PeakingFactor = factorRField.GetDoubleValue(position);
            }
            else {
                // The table is read with times in seconds and intensities in inches per hour, the
                // same units used when filling it in CopyIDFCurve and GetIDFCurveGraphModel.
                IField chicagoStormIDFCurveTable = CollectionFieldListManager.Field("ChicagoStormIntensities");
                ICollectionFieldListManager idfCurveTableCflm = (ICollectionFieldListManager)chicagoStormIDFCurveTable.GetValue(position);
                IUnitizedField idfCurveTableTimeField = idfCurveTableCflm.Field("ChicagoStormIntensities_IDFTime") as IUnitizedField;
                IUnitizedField idfCurveTableIntensityField = idfCurveTableCflm.Field("ChicagoStormIntensities_IDFIntensity") as IUnitizedField;
                idfCurveTableTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                idfCurveTableIntensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                PopulateIDFCurve(chicagoStormDataInput, idfCurveTableCflm, idfCurveTableTimeField, idfCurveTableIntensityField);
            }

            return chicagoStormDataInput;
        }

        /// <summary>
        /// Populates the ID F curve.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="cflm">The CFLM.</param>
        /// <param name="idfTimeField">The idf time field.</param>
        /// <param name="idfIntensityField">The idf intensity field.</param>
        private void PopulateIDFCurve(ChicagoStormDataInput input, ICollectionFieldListManager cflm, IUnitizedField idfTimeField, IUnitizedField idfIntensityField) {
            // Arrays are sized to the table's count and filled by position, so an empty table
            // yields two empty arrays.
            input.IDFTimes = new double[cflm.Count];
            input.IDFIntensities = new double[cflm.Count];

            for (int i = 0; i < cflm.Count; i++) {
                input.IDFTimes[i] = idfTimeField.GetDoubleValue(i);
                input.IDFIntensities[i] = idfIntensityField.GetDoubleValue(i);
            }
        }

        /// <summary>
        /// Copies the ID F curve data.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="idfTime1">The idf time1.</param>
        /// <param name="idfINtensity1">The idf I ntensity1.</param>
        /// <param name="idfTime2">The idf time2.</param>
        /// <param name="idfIntensity2">The idf intensity2.</param>
        private void CopyIDFCurveData(ICollectionFieldListManager source, ICollectionFieldListManager destination,
                string idfTime1, string idfINtensity1, string idfTime2, string idfIntensity2) {
            // Clears the destination by repeatedly deleting position 0, then copies every source
            // point in order.
            while (destination.Count > 0) {
                destination.Delete(0);
            }

            // Source and destination fields are both set to seconds and inches per hour, so values
            // are copied without unit conversion.
            IUnitizedField sourceTimeField = source.Field(idfTime1) as IUnitizedField;
            sourceTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField sourceintensityField = source.Field(idfINtensity1) as IUnitizedField;
            sourceintensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            IUnitizedField destinationTimeField = destination.Field(idfTime2) as IUnitizedField;
            destinationTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField destinationintensityField = destination.Field(idfIntensity2) as IUnitizedField;
            destinationintensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            for (int i = 0; i < source.Count; i++) {
                // Each source point gets a new destination element, addressed by the id that Add
                // returns.
                int id = destination.Add();
                ((IEditField)destinationTimeField).SetValue(id, sourceTimeField.GetDoubleValue(i));
                ((IEditField)destinationintensityField).SetValue(id, sourceintensityField.GetDoubleValue(i));
            }
        }

        /// <summary>
        /// Makes the CFLM.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        private ICollectionFieldListManager CopyData(ICollectionFieldListManager source) {
            // Index -1 means copy every row.
            return CopyData(source, -1);
        }

        /// <summary>
        /// Makes the CFLM.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private ICollectionFieldListManager CopyData(ICollectionFieldListManager source, int index) {
            // The copy's container is a new empty collection obtained from the storm events
            // collection field of the support element manager. It is not attached to the source.
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager(StormEventSupportElementType);
            ICollectionField collectionField = supportElementManager.SupportElementField("StormEventsCollection") as ICollectionField;
            ICollectionFieldListManager emptyCFLM = collectionField.GetEmptyCollectionFieldListManager();
            // Values are copied field by field, matching each source field by name to the field of
            // the same name in the new collection.
            FieldCollection fields = source.SupportedFields();
            // With -1 every source row becomes a new row in order. Otherwise only the row at index
            // is copied, and it becomes row 0; index 2, for example, gives a one-row collection
            // holding row 2.
            if (index == -1) {
                for (int i = 0; i < source.Count; i++) {
                    int id = emptyCFLM.Add();
                    foreach (IField field in fields) {
                        IEditField editField = emptyCFLM.Field(field.Name) as IEditField;
                        editField.SetValue(id, field.GetValue(i));
                    }
                }
            }
            else {
                int id = emptyCFLM.Add();
                foreach (IField field in fields) {
                    IEditField editField = emptyCFLM.Field(field.Name) as IEditField;
                    editField.SetValue(id, field.GetValue(index));
                }
            }
            
            return emptyCFLM;
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public override string Label {
            get {
                // A new event takes its caption from the text key "New" plus Name. An existing
                // event uses the base label.
                if (IsNew) {
                    return TextManager.Current["New" + Name];
                } else {
                    return base.Label;
                }
            }
        }

        /// <summary>
        /// Gets the help id.
        /// </summary>
        /// <value>The help id.</value>
        public override string HelpId {
            get { return "81800"; }
        }

        /// <summary>
        /// Gets the Chicago storm generator editor model.
        /// </summary>
        /// <value>The Chicago storm generator editor model.</value>
        public ChicagoStormGeneratorEditorModel ChicagoStormGeneratorEditorModel {
            // Built once, on first access, with the Index and the collection current at that
            // moment. Later changes to CollectionFieldListManager, as in Cancel, do not rebuild
            // it.
            get {
                if (m_chicagoStormEditorModel == null) {
                    m_chicagoStormEditorModel = new ChicagoStormGeneratorEditorModel(this.Index, this.CollectionFieldListManager,
                        "ChicagoStormIntensities", CurrentNumericPresentationManager, new CollectionEventArgs(DomainApplicationModel));
                }
                return m_chicagoStormEditorModel;
            }
        }

        /// <summary>
        /// Gets the storm event collection.
        /// </summary>
        /// <value>The collection.</value>
        public ICollectionFieldListManager CollectionFieldListManager { get; private set; }

        /// <summary>
        /// Gets the chicago storm event curve.
        /// </summary>
        /// <value>The chicago storm event curve.</value>
        public StormEventCurveTimeSettingsElement ChicagoStormEventCurve { get; private set; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew { get; private set; }

        /// <summary>
        /// Gets or sets the old CFLM.
        /// </summary>
        /// <value>The old CFLM.</value>
        private ICollectionFieldListManager OldCollectionFieldListManager { get; set; }

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <value>The project.</value>
        private IDomainProject Project {
            // Resolved through the project manager on every access, so it always reflects the
            // current project.
            get {
                IProjectApplicationModel pam = DomainApplicationModel;
                return pam.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        /// <value>The domain data set.</value>
        private IDomainDataSet DomainDataSet {
            // Not cached: each access goes through Project, and so through the current project.
            get {
                return this.Project.DomainDataSet;
            }
        }
        #endregion
    }
}
