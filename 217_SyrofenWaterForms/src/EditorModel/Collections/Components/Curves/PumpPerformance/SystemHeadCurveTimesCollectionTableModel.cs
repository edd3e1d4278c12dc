/*
 * Serves a read-only list of system head curve times, with a checkbox on each row, for a
 * performance study. Each row carries a time, shown as its label and only column, and an
 * IsSelected flag that the checkbox reads and writes through the field definition of that name.
 * ReloadSystemHeadCurveTimes refills the model from the study, and SetCheckedState sets the flag
 * on every row at once; both then raise an items-reset event so views redraw. Rows cannot be
 * added, edited, removed or sorted.
 */
#region

using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Domain.ModelingObjects.Water;

#endregion

#pragma warning disable 1591

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpPerformance
{
    public class SystemHeadCurveTimesCollectionTableModel : WaterCollectionElementTableEditorModelBase, IListViewEditorModel
    {
        public SystemHeadCurveTimesCollectionTableModel(ICollectionFieldListManager aicflm, String stringName, NumericPresentationManager anpm)
          : base(aicflm, stringName, anpm)
        { }

        #region IListViewEditorModel Members

        /// <summary>
        /// Always refuses, since row labels come from the time field.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Every row uses image index 0.
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// Reads the IsSelected value at the given position and unboxes it as bool, so that value
        /// must be a non-null bool.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed(
                "SystemHeadCurveTimes_IsSelected");

            return (bool)ipfd.GetValueAt(aposition);
        }

        /// <summary>
        /// Writes through the field definition and always reports success.
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed(
                "SystemHeadCurveTimes_IsSelected");
         
            ipfd.SetValueAt(aposition, aboolchecked);
            
            return true;
        }

        #endregion

        #region ITableEditorModel Members

        /// <summary>
        /// The label is whatever ToString gives for the time value at that index.
        /// </summary>
        public override string GetRowLabelAt(int aintIndex)
        {
            IPositioningFieldDefinition ipfd_Time = (IPositioningFieldDefinition)FieldDefinitionNamed(
                "SystemHeadCurveTimes_Time");
            
            return ipfd_Time.GetValueAt(aintIndex).ToString();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Hands the collection the study loads against this model's field list manager to
        /// ResetEditorModel, then raises ItemsReset with an empty list.
        /// </summary>
        public void ReloadSystemHeadCurveTimes(PerformanceStudy performanceStudy)
        {
           ResetEditorModel(performanceStudy.LoadSystemHeadCurveTimes(CollectionFieldListManager, true));
         
            // Fire an ItemsChanged event so that view gets updated
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        public void SetCheckedState(PerformanceStudy performanceStudy, bool selected)
        {
            IField fieldisSelected = CollectionFieldListManager.Field("SystemHeadCurveTimes_IsSelected")as IEditField;
            IEditField efisSelected = fieldisSelected as IEditField;

            // One SetValues call with SetValuesOperation.Set applies the same flag to every row,
            // so checking or clearing all needs no loop.
            efisSelected.SetValues(SetValuesOperation.Set, selected);

            // Fire an ItemsChanged event so that view gets updated
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }
        #endregion

        #region EditorModelBase

        public override bool SupportsSorting => false;

        public override bool AllowNew => false;
        public override bool AllowEdit => false;
        public override bool AllowRemove => false;
        #endregion

        #region ListViewEditorModelBase

        public bool SupportsCheckBoxes => true;

        public bool SupportsRowLabelEditing => false;
        #endregion

        #region WaterCollectionElementTableEditorModelBase
        protected override void InitializeFieldDefinitions()
        {
            IEditField iedit = CollectionFieldListManager.Field("SystemHeadCurveTimes_Time") as IEditField;
            // The time formatter is chosen by the type category of the inner attribute definition,
            // so the field must be a DataTableUnitizedAttributeModel or the cast throws.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iedit, iedit.Name, iedit.DefaultValue,
                NumericPresentationManager[((DataTableUnitizedAttributeModel) iedit).InnerAttributeDefinition.TypeCategory]));

            iedit = CollectionFieldListManager.Field("SystemHeadCurveTimes_IsSelected") as IEditField;
            // IsSelected gets a plain, non-unitized definition; it has no column and is reached
            // only by name.
            FieldDefinitions.Add(new DomainFieldDefinition(this, iedit, iedit.Name, iedit.DefaultValue));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemHeadCurveTimes_Time"), 15));
        }
        #endregion
    }

}

#pragma warning restore 1591
