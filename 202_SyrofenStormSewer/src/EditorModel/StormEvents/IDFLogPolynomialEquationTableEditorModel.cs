/*
 * Lets a table edit rows of log-polynomial IDF equation data: one return-event column followed by
 * four duration coefficients, A to D. Rows are added through AddReturnEvent, which asks the
 * element manager whether the new return event belongs at an existing position. It then either
 * appends the row or inserts it at that position, passing the return event as the new element's
 * only argument. Editing any field value triggers an immediate Commit, guarded by a flag so nested
 * value-set events do not commit again. Columns are built from the field definitions, so those
 * definitions must exist before the columns are initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.User;


namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    public class IDFLogPolynomialEquationTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        public IDFLogPolynomialEquationTableEditorModel(Syrofen.Framework.Manager.IObjectListManager amanager, NumericPresentationManager anpm)
            : base("IDFCurveEquationTableModel", amanager, anpm) 
        {
            // Builds one column per entry already in FieldDefinitions when the constructor body
            // runs, so columns follow the field order set in InitializeFieldDefinitions.
            InitializeColumnDefinitions();
        }

        #region ITableEditorModel

        /// <summary>
        /// Rows carry no header text, so every row label is empty.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        /// <summary>
        /// The manager's reply decides the path: if First is false, the row is appended; otherwise
        /// Second gives the index at which it is inserted.
        /// </summary>
        public int AddReturnEvent(double returnEvent)
        {
            // Stored before either creation path runs, because NewElementArguments hands this
            // array to the new element.
            Args = new object[] { returnEvent };

            Pair pairReturnPeriodPresentsInCollection = ((IIDFLogPolynomialEquationManager)ElementManager).NeweturnEventInsert(returnEvent);

            if ((bool)pairReturnPeriodPresentsInCollection.First == false)
            {
                return AddNew();
            }
            else
            {
                // Position must be set before InsertNewCore, which inserts at that index.
                Position = (int)pairReturnPeriodPresentsInCollection.Second;
                return InsertNewCore();
            }
        }

        #endregion ITableEditorModel

        public IIDFLogPolynomialEquationManager IDFLogPolynomialEquationManager
        {
            get { return (IIDFLogPolynomialEquationManager)ElementManager; }
        }

        /// <summary>
        /// Returns whatever AddReturnEvent last stored, so elements are created with that return
        /// event value.
        /// </summary>
        protected override object[] NewElementArguments()
        {
            return Args;
        }

        /// <summary>
        /// The setters of these three Allow properties discard the assigned value, so the
        /// permissions stay fixed.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
            set { }
        }

        public override bool AllowEdit
        {
            get { return true; }
            set { }
        }

        public override bool AllowRemove
        {
            get { return true; }
            set { }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        private IList m_listColumnDefinitions;
        /// <summary>
        /// Created lazily because the constructor fills it through InitializeColumnDefinitions.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        protected override void InitializeFieldDefinitions()
        {
            IField fieldDefinition = null;
            // Fields are looked up by casting the link-data key enum to an index, so the enum
            // order must match the manager's field collection.
            FieldCollection fields = ElementManager.SupportedFields();

            fieldDefinition = fields[(int)IDefLogPolynomialLinkDataKeys.ReturnEvent];
            FieldDefinitions.Add(new ReturnPeriodFieldDefinition((IAttributeDefinition)fieldDefinition));

            fieldDefinition = fields[(int)IDefLogPolynomialLinkDataKeys.DurationA];
            // Each of the four coefficients is shown with the six-digit-precision decimal
            // formatter.
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, fieldDefinition, fieldDefinition.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision)]));

            fieldDefinition = fields[(int)IDefLogPolynomialLinkDataKeys.DurationB];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, fieldDefinition, fieldDefinition.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision)]));

            fieldDefinition = fields[(int)IDefLogPolynomialLinkDataKeys.DurationC];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, fieldDefinition, fieldDefinition.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision)]));

            fieldDefinition = fields[(int)IDefLogPolynomialLinkDataKeys.DurationD];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, fieldDefinition, fieldDefinition.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal6DigitsPrecision)]));

            // Subscribes every definition, including the return-event one, so any value change
            // leads to a commit.
            for (int i = 0; i < FieldDefinitions.Count; ++i)
            {
                ((FieldDefinition)FieldDefinitions[i]).ValueSet += new EventHandler(FieldDefinition_ValueSet);
            }
        }

        private void InitializeColumnDefinitions()
        {
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                IFieldDefinition fieldDefinition = (IFieldDefinition)FieldDefinitions[i];
                // Every column gets the same width value of 15.
                ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));
            }
        }

        object[] m_objectArgs;
        private object[] Args
        {
            get { return m_objectArgs; }
            set { m_objectArgs = value; }
        }

        /// <summary>
        /// Set only while Commit runs from FieldDefinition_ValueSet.
        /// </summary>
        bool m_boolRefreshing;
        private bool Refreshing
        {
            get { return m_boolRefreshing; }
            set { m_boolRefreshing = value; }
        }

        /// <summary>
        /// If Commit itself raises ValueSet again, the flag is still true, so the nested call is
        /// skipped and Commit does not recurse.
        /// </summary>
        private void FieldDefinition_ValueSet(object sender, EventArgs e)
        {
            if (!Refreshing)
            {
                Refreshing = true;
                Commit();
                Refreshing = false;
            }
        }
    }
}
