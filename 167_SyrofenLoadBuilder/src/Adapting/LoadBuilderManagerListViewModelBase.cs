/*
 * Backs the list view of load-build methods and runs a selected method. Each row is an element of
 * the list manager, cast to LoadBuilderManagerBase. The row shows the label and a choice of
 * load-builder method, each column 25 wide. Run keeps the last result so HasResults and
 * LoadBuildResults can report on it. ResetElement swaps the method at a position for a new one of
 * another kind, and Refresh tells views to reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
	public abstract class LoadBuilderManagerListViewModelBase : ListManagerEditorModelBase
		, IListViewEditorModel 
	{
		private LoadBuildResult m_resultLoadBuild;
		/// <summary>
		/// Must exist before InitializeFieldDefinitions runs, because that method appends columns
		/// to it.
		/// </summary>
		private IList columndefinitions;

		public LoadBuilderManagerListViewModelBase(IElementListManager amanager, NumericPresentationManager anpm)
			: base(amanager, "LoadBuilderManagerListViewModel", anpm)
		{
			columndefinitions = new System.Collections.ArrayList();
            // Field and column definitions are built once, at construction.
            this.InitializeFieldDefinitions();
		}

		#region IListViewEditorModel Data Members

		// Run method
		public bool Run(int aintPosition, InputDataContext context, IMessageHandler ahandler, IProgressIndicator aindicator)
		{
			// A failed or throwing run returns false and shows a warning through the handler
			// rather than throwing.
			bool result = false;

			try
			{
				// The result is kept only when Run returns; if it throws, the previous result
				// stays in place.
				m_resultLoadBuild = LoadBuilderManager.Run(aintPosition, context, ahandler, aindicator);
                result = m_resultLoadBuild.IsRunSuccessful;

                if (!result)
                {
                    ahandler.ShowWarning(TextManager.Current["CalculationsFailed"]);
                }
			}
			catch (Exception e)
			{
                TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "Run", e);
                ahandler.ShowWarning(TextManager.Current["CalculationException", e.Message]);
				result = false;
			}

			return result;
		}

		public bool Run(InputDataContext context, IMessageHandler ahandler, IProgressIndicator aindicator)
		{
			// Runs the method at the view's current position.
			return this.Run(this.Position, context, ahandler, aindicator);
		}

		#endregion

        public void Refresh()
        {
            // A reset with an empty item list tells views to reload all rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

		public bool HasResults()
		{
            // With no run yet the result is null, which counts as having no results.
            if (LoadBuildResults == null)
            {
                return false;
            }

			return LoadBuildResults.HasResults;
		}

		#region ILoadBuilderManagerModel Members

		public override bool AllowNew
		{
			get { return false; }
		}

		#endregion

		#region IModelingElementManagerModel Members

		public override int ElementTypeID
		{
			get { return 0; }
		}

		#endregion

		#region ILoadBuilderManagerModel Members

		/// <summary>
		/// An action element returns true to indicate that it can be edited by the user.
		/// </summary>
		public override bool AllowEdit
		{
			get { return true; }
		}

        public LoadBuilderMethods ActiveLoadBuilderMethodForNewRuns
        {
            get { return LoadBuilderManager.ActiveLoadBuilderMethodForNewRuns; }
            set { LoadBuilderManager.ActiveLoadBuilderMethodForNewRuns = value; }
        }

		public LoadBuildResult LoadBuildResults
		{
			get { return m_resultLoadBuild; }			
		}

		#endregion

        #region interface methods

        /// <summary>
        /// Setting the active method before Add makes the manager create an element of the new
        /// kind. The new element is taken and deleted from the manager, then placed over the entry
        /// at aintPosition. The caller must call Refresh afterwards.
        /// </summary>
        public void ResetElement(LoadBuilderMethods amethodNew, int aintPosition)
        {
            LoadBuilderManager.ActiveLoadBuilderMethodForNewRuns = amethodNew;

            int intID = ListManager.Add();

            LoadBuildMethodBase method = (LoadBuildMethodBase)LoadBuilderManager.ElementAt(intID);
            ListManager.Delete(intID);

            this.LoadBuilderManager.Elements()[aintPosition] = method;

            // we'll let the caller handle the Refresh
        }

        #endregion

		#region InitalizeFieldDefinitions
		/// <summary>
		/// Initializes the field defintions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = LoadBuilderManager.LoadBuilderField("Label");
			// The column's default value comes from the default for the field's data type.
			IFieldDefinition fielddefinition = new DomainFieldDefinition(this, field, "Label", Syrofen.Support.Library.TypeLibrary.DefaultValueFor(field.FieldDataType));
            FieldDefinitions.Add(fielddefinition);
			ColumnDefinitions.Add(new ColumnDefinition(fielddefinition, 25));

            LoadBuildMethodsField methodschoicefield = new LoadBuildMethodsField(this.LoadBuilderManager);
			// Second column: an enumerated choice over LoadBuilderMethods, with 0 as its default.
			fielddefinition = new EnumeratedChoiceDomainFieldDefinition(this, methodschoicefield, methodschoicefield.Name, 0, typeof(LoadBuilderMethods), "loadbuildermethods");
			FieldDefinitions.Add(fielddefinition);
			ColumnDefinitions.Add(new ColumnDefinition(fielddefinition, 25));
		}
		#endregion

		#region ITableEditorModel Members

		public bool GetCheckedAt(int aposition)
		{			
			return false;
		}

		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		public bool SetRowLabelAt(int aposition, string alabel)
		{
			// this puts the responsibility of commiting back to the AdaptsManager
            this.LoadBuilderManager.ElementAt(aposition).Label = alabel;
			return true;
		}

        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		public bool SupportsCheckBoxes
		{
			get { return false; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public string GetRowLabelAt(int aindex)
		{
            return this.LoadBuilderManager.ElementAt(aindex).Label;
		}
		
		public bool SupportsSorting
		{
			get { return true; }
		}

		public IList ColumnDefinitions
		{
			get
			{
				return this.columndefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }
		#endregion

		#region private methods
		private LoadBuilderManagerBase LoadBuilderManager
		{
			get
			{
				// The list manager is assumed to be a LoadBuilderManagerBase; the cast throws
				// otherwise.
				return (LoadBuilderManagerBase) this.ListManager;
			}
		}
		#endregion
	}
}
