/*
 * Builds preview data for the historical override selected in a list view. It produces a DataTable
 * of that override's timestamped values, wraps it in a table model, and can derive a graph model
 * from that table model. The list view's Position is the shared state: OverrideElement, the two
 * field-name properties and NewEmptyDataTable all read the element at that position, so the
 * table's column names follow the selection. A negative position yields an empty placeholder table
 * model and a null graph model. The import element's UseQuestionableValues setting is passed
 * negated to NewGraphModel.
 */
namespace Syrofen.SCADA.Forms.Application.Import
{
    using System.Data;
    using System.Linq;
    using System;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.SCADA.Domain;
    using Syrofen.SCADA.Domain.Application.Import;
    using Syrofen.SCADA.Forms.Domain.Import;
    using Syrofen.SCADA.Forms.EditorModel.Import;
    using Syrofen.SCADA.Forms.Manager.Import;
    using Syrofen.Support.Support;

    public class HistoricalOverridePreviewUserControlModel : Framework.Application.SyrofenUserControlModel
    {
        public HistoricalOverridePreviewUserControlModel(IApplicationModel applicationModel, 
			                                             HistoricalOverridesImportElement importElement, 
			                                             HistoricalOverridesListViewEditorModel overridesListViewModel,
			                                             NumericPresentationManager npm)
            : base("HistoricalOverridePreviewUserControlModel", applicationModel)
        {
            HistoricalOverridesImportElement = importElement;
            HistoricalOverridesListViewModel = overridesListViewModel;
            SCADANumericPresentationManager = npm;
        }

        public IGraphModel GetHistoricalOverridesGraphModel(ITableEditorModel tableModel)
        {   
            // A graph is built only when a table model was given and a row is selected. The cast
            // expects a HistoricalOverrideDataTableModel, such as one returned by
            // GetHistoricalValuesTableModel.
            if (tableModel != null && HistoricalOverridesListViewModel.Position >= 0)
            {
                return ((HistoricalOverrideDataTableModel)tableModel).NewGraphModel(
                                                                                    this.OverrideElement,
                                                                                    this.DomainDataSet,
                                                                                    !IncludeQuestionableValues,
                                                                                    ((ProjectBase)CurrentProject).GraphElementManager
                                                                                   );
            }
            return null;
        }

        public ITableEditorModel NullHistoricalValuesTableModel()
        {
            // Passes null element info and an empty table without a questionable column, so the
            // view still gets a model when nothing is selected.
            IDataTableManager manager = new HistoricalOverrideDataTableManager(DomainDataSet, null, NewEmptyDataTable(false));
            return new HistoricalOverrideDataTableModel(manager, null, SCADANumericPresentationManager);
        }

        public bool IsQuestionableUsed()
        {
            if (OverrideElement == null)
            {
                return false;
            }

            return OverrideElement.IsQuestionableAvailable;
        }

        public ITableEditorModel GetHistoricalValuesTableModel(bool overrideRefresh)
        {
            int position = HistoricalOverridesListViewModel.Position;
            // No selection yields the placeholder model instead of reading an element at a
            // negative index.
            if (position < 0)
            {
                return NullHistoricalValuesTableModel();

            }
            HistoricalOverrideElementInfo elementInfo = HistoricalOverridesListViewModel.HistoricalOverridesElementManager.ElementAt(position);
            string signalDateTimeField = HistoricalOverrideElementInfo.SignalDateTimeField;
            string signalQuestionableField = HistoricalOverrideElementInfo.SignalQuestionableField;
            // The questionable column depends on this element's flag, while NewEmptyDataTable
            // reads the enumerated-column choice from OverrideElement, which is the element at the
            // same position.
            DataTable data = NewEmptyDataTable(elementInfo.IsQuestionableAvailable);

            // BeginLoadData suspends notifications, index maintenance and constraints during the
            // bulk add. The finally block restores them even if adding a row throws.
            data.BeginLoadData();
            try
            {
                if (elementInfo.Values != null)
                {
                    // DateValues and IsQuestionable are read with the same index as Values, so
                    // they must be at least as long as Values.
                    for (int i = 0; i < elementInfo.Values.Length; i++)
                    {
                        // NaN entries produce no row. For example, Values {1.5, NaN, 2.0} gives
                        // two rows, dated DateValues[0] and DateValues[2].
                        if (!Double.IsNaN(elementInfo.Values[i]))
                        {
                            DataRow row = data.NewRow();
                            row[signalDateTimeField] = elementInfo.DateValues[i];
                            if (elementInfo.IsEnumerableValue)
                            {
                                // For enumerated values the numeric code is turned into its label
                                // key and localized through TextManager. The text goes in its own
                                // column, and the raw number is still stored below.
                                row[EnumeratedValueFieldName] = TextManager.Current[elementInfo.GetEnumerableValueString(Convert.ToInt32(elementInfo.Values[i]))];
                            }
                            row[SignalValueFieldName] = elementInfo.Values[i];
                            if (elementInfo.IsQuestionableAvailable)
                            {
                                row[signalQuestionableField] = elementInfo.IsQuestionable[i];
                            }

                            data.Rows.Add(row);
                        }
                    }
                }
            }
            finally
            {
                data.EndLoadData();
            }
            IDataTableManager manager = new HistoricalOverrideDataTableManager(DomainDataSet, elementInfo, data);
            return new HistoricalOverrideDataTableModel(manager, elementInfo, SCADANumericPresentationManager);
        }

        /// <summary>
        /// Read from the import element on every access, so a change to its setting shows up in the
        /// next graph.
        /// </summary>
        public bool IncludeQuestionableValues
        {
            get
            {
                return HistoricalOverridesImportElement.UseQuestionableValues;
            }
        }

        protected HistoricalOverridesListViewEditorModel HistoricalOverridesListViewModel { get; private set; }
        protected HistoricalOverridesImportElement HistoricalOverridesImportElement { get; private set; }
        protected HistoricalOverrideElementInfo OverrideElement
        {
            get
            {
                return HistoricalOverridesListViewModel.HistoricalOverridesElementManager.ElementAt(HistoricalOverridesListViewModel.Position);
            }
        }
        /// <summary>
        /// Name of the numeric value column. With no target attribute it is the default signal
        /// field. For an enumerated value it is the enumerable field name, because the attribute
        /// name then labels the text column. Otherwise it is the target attribute name.
        /// </summary>
        protected string SignalValueFieldName
        {
            get
            {
                if (OverrideElement != null)
                {
                    if (String.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
                    {
                        return HistoricalOverrideElementInfo.SignalValueField;
                    }
                    else if (OverrideElement.IsEnumerableValue)
                    {
                        return HistoricalOverrideElementInfo.EnumerableValueFieldName;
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
        /// <summary>
        /// Name of the localized text column for enumerated values. It is the target attribute name
        /// when one is set, and the default signal field otherwise.
        /// </summary>
        protected string EnumeratedValueFieldName
        {
            get
            {
                if (OverrideElement != null)
                {
                    if (String.IsNullOrEmpty(OverrideElement.TargetElementAttributeString))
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
        protected IDomainProject CurrentProject
        {
            // Null when the current project is not an IDomainProject. DomainDataSet dereferences
            // it without a check.
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return CurrentProject.DomainDataSet; }
        }

        protected UndoManager UndoManager { get; private set; }
        protected NumericPresentationManager SCADANumericPresentationManager { get; private set; }

        /// <summary>
        /// Builds the column schema only. The date column holds strings and the value column holds
        /// doubles.
        /// </summary>
        private DataTable NewEmptyDataTable(bool isQuestionableAvailable)
        {
            DataTable data = new DataTable();
            // Invariant culture makes string comparison and sorting inside the table independent
            // of the user's regional settings.
            data.Locale = System.Globalization.CultureInfo.InvariantCulture; 
            data.Columns.Add(HistoricalOverrideElementInfo.SignalDateTimeField, typeof(string));
            if (OverrideElement != null && OverrideElement.IsEnumerableValue)
            {
                // Add without a type creates a string column for the localized enumeration labels.
                data.Columns.Add(EnumeratedValueFieldName);
            }
            data.Columns.Add(SignalValueFieldName, typeof(double));
            if (isQuestionableAvailable)
            {
                data.Columns.Add(HistoricalOverrideElementInfo.SignalQuestionableField, typeof(string));
            }
            return data;
        }
    }
}
