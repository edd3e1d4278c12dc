/*
 * Presents contour definitions as a sortable list with check boxes and editable labels, on top of
 * the base contour editor model. A row's check box maps to the field named "Visible" and its label
 * to "Label", both read and written through field definitions by name. Label and check edits mark
 * the project dirty and commit, and adding a row marks it dirty. Checking or unchecking a row
 * shows or hides that contour's lines and legend through the feature manager; checking first
 * passes the contour and the scenarios in use to the refresh delegate. Removing a row also deletes
 * the contour's lines and legend, and new elements get a default selection set based on the
 * element types in the data set.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using DomainElementTypeEnum = Syrofen.Domain.DomainElementType;


namespace Syrofen.Mapping.Adapting
{
    public class ContourDefinitionListViewEditorModel : ContourDefinitionEditorModelBase, IListViewEditorModel
    {
        /// <summary>
        /// May be null; checking a row then skips the refresh step.
        /// </summary>
        private RefreshContourDefinitionDelegate m_refreshDelegate;


        #region Constructors

        public ContourDefinitionListViewEditorModel(IObjectListManager manager, NumericPresentationManager numericPresentationManager,
            IProjectEventChannel projectEventChannel, IFeatureManager featureManager,
            RefreshContourDefinitionDelegate refreshDelegate)
            : base("ContourDefinitionListViewEditorModel", manager, numericPresentationManager,
            projectEventChannel, featureManager)
        {
            m_refreshDelegate = refreshDelegate;
        }

        #endregion


        #region Properties

        public ContourDefinition CurrentElement
        {
            get
            {
                // Position is a row in the current, possibly sorted or filtered, view, and
                // ElementIdAt maps it to an index into the manager's element list. Returns null
                // when nothing is selected or Position is out of range.
                if (ElementManager != null && this.Position > -1 && this.Position < this.Count)
                {
                    return (ContourDefinition)((IObjectListManager)ElementManager).Elements()[this.ElementIdAt(this.Position)];
                }
                else
                {
                    return null;
                }
            }
        }

        public System.Collections.IList Elements
        {
            get
            {
                // Returns null rather than an empty list when there are no rows, so callers must
                // test for null.
                if (ElementManager != null && this.Count > 0)
                {
                    return ((IObjectListManager)ElementManager).Elements();
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion


        #region ElementEditorModelBase Overrides

        /// <summary>
        /// When a sort context, or failing that a filter context, is non-empty, the count is the
        /// size of the id list built for that view. Otherwise it is the manager's full count, or 0
        /// with no manager. Example: ten elements filtered to three ids gives 3.
        /// </summary>
        public override int Count
        {
            get
            {
                object[] asort = SortContext;

                if (IsNullOrEmpty(asort))
                {
                    asort = FilterContext;
                }

                if (!IsNullOrEmpty(asort) && this.ElementIds != null)
                {
                    return ElementIds.Count;
                }

                if (ElementManager == null)
                {
                    return 0;
                }

                return ElementManager.Count;
            }
        }

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #endregion


        #region IListViewEditorModel Implementation

        public bool SupportsCheckBoxes
        {
            get
            {
                return true;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return true;
            }
        }

        public override string GetRowLabelAt(int position)
        {
            // Requires a field definition named "Label"; the value is cast straight to string.
            IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            return (string)labelFieldDefinition.GetValueAt(position);
        }

        public bool GetCheckedAt(int position)
        {
            IPositioningFieldDefinition visibleFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Visible");
            // The unboxing cast throws if the stored value is not a bool.
            return (bool)visibleFieldDefinition.GetValueAt(position);
        }

        public int GetIndexOfImageAt(int position)
        {
            return 0; // blank
        }

        /// <summary>
        /// Always returns true. When the stored value already equals check, nothing is written,
        /// dirtied or shown. Otherwise the value is written, the project marked dirty and the edit
        /// committed before any feature manager call.
        /// </summary>
        public bool SetCheckedAt(int position, bool check)
        {
            IPositioningFieldDefinition visibleFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Visible");
            object efieldvalue = visibleFieldDefinition.GetValueAt(position);
            if (((efieldvalue is bool) && ((bool)efieldvalue == check)))
            {
                return true;
            }

            visibleFieldDefinition.SetValueAt(position, check);

            ((ProjectBase)CurrentProject).MakeDirty();
            this.Commit();

            // Resolved through the row's element id, so a sorted or filtered row reaches the right
            // contour.
            ContourDefinition contourDefinition = (ContourDefinition)this.ElementAt(this.ElementIdAt(position));

            // Only checking triggers a refresh; unchecking only hides the existing lines and
            // legend.
            if (check && RefreshDelegate != null)
            {
                int[] scenarioIds;
                // Fills scenarioIds with the scenarios in use in the current project, which the
                // delegate receives along with the contour.
                FeatureManager.GetScenariosInUse((IDomainProject)CurrentProject, out scenarioIds);

                RefreshDelegate.Invoke(contourDefinition, scenarioIds);
            }

            FeatureManager.ShowContourLines((IDomainProject)CurrentProject, contourDefinition.ContourID, check);

            // The legend is toggled only for contours whose legend was created.
            if (contourDefinition.CreatedContourLegend)
            {
                FeatureManager.ShowContourLegend((IDomainProject)CurrentProject, contourDefinition.ContourID, check);
            }

            return true;
        }

        /// <summary>
        /// Unlike SetCheckedAt, this writes and marks the project dirty even when the label is
        /// unchanged; it always returns true.
        /// </summary>
        public bool SetRowLabelAt(int position, string label)
        {
            IPositioningFieldDefinition nameFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            
            nameFieldDefinition.SetValueAt(position, label);

            ((ProjectBase)CurrentProject).MakeDirty();
            this.Commit();
            
            return true;
        }

        /// <summary>
        /// Replaces the element at the current Position, resolved through ElementIdAt, so sorted
        /// or filtered rows still map to the right element.
        /// </summary>
        public void UpdateManager(ContourDefinition contourDefinition)
        {
            ((IObjectListManager)ElementManager).Elements()[this.ElementIdAt(Position)] = contourDefinition;
        }

        public override int AddNew()
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            return base.AddNew();
        }

        #endregion


        #region Protected Properties

        protected RefreshContourDefinitionDelegate RefreshDelegate
        {
            get
            {
                return m_refreshDelegate;
            }
        }

        #endregion


        #region ElementEditorModelBase Overridables

        /// <summary>
        /// A single "Label" column of width 30 appears only when field definitions exist, so with
        /// no project open the list has no columns.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();

            if (FieldDefinitions.Count > 0)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
            }
        }

        /// <summary>
        /// A null manager gives -1, an empty manager gives NO_POSITION, and otherwise the first row
        /// is selected.
        /// </summary>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            if (amanager == null)
            {
                return -1;
            }
            else if (amanager.Count == 0)
            {
                return NO_POSITION;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The contour is resolved before the base removal, because afterwards the index no longer
        /// maps to it. Lines are removed before the element and the legend after, both by the saved
        /// ContourID.
        /// </summary>
        protected override void RemoveElementIndex(int aiIndex)
        {
            ((ProjectBase)CurrentProject).MakeDirty();

            ContourDefinition contourDefinition = (ContourDefinition)this.ElementAt(this.ElementIdAt(aiIndex));
            FeatureManager.RemoveContourLines((IDomainProject)CurrentProject, contourDefinition.ContourID);

            base.RemoveElementIndex(aiIndex);

            FeatureManager.RemoveContourLegend((IDomainProject)CurrentProject, contourDefinition.ContourID);
        }

        /// <summary>
        /// Chooses the selection set for a new contour from the element types the data set defines.
        /// Later checks overwrite earlier ones: neither type gives AllElements, only spots gives
        /// AllElementsWithoutSpots, only isolation valves gives AllElementsWithoutIsolationValves,
        /// and both give AllElementsWithoutSpotsOrIsolationValves.
        /// </summary>
        protected override object[] NewElementArguments()
        {
            IDomainDataSet domainDataSet = ((IDomainProject)CurrentProject).DomainDataSet;

            ContourSelectionSetSpecialValues selectionSetType;

            bool spotElementsExist = domainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementTypeEnum.IdahoSpotElevationElementManager);
            bool isolationValveElementsExist = domainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementTypeEnum.PressureIsolationValveElementManager);

            // Default to all
            selectionSetType = ContourSelectionSetSpecialValues.AllElements;

            if (spotElementsExist)
            {
                // Use without spots as the default
                selectionSetType = ContourSelectionSetSpecialValues.AllElementsWithoutSpots;
            }

            if (isolationValveElementsExist)
            {
                // Use without Isolation Valve as the default
                selectionSetType = ContourSelectionSetSpecialValues.AllElementsWithoutIsolationValves;
            }

            // Without this step, the isolation valve branch would leave spots included whenever
            // both types exist.
            if (spotElementsExist && isolationValveElementsExist)
            {
                // Use without spots or Isolation Valve as the default
                selectionSetType = ContourSelectionSetSpecialValues.AllElementsWithoutSpotsOrIsolationValves;
            }

            // A one-item argument list for the new element.
            return new object[] { selectionSetType };
        }

        #endregion


    }
}
