/*
 * Backs the final wizard page of a load build: it names the method, picks the target alternative
 * for the results and runs the export. The base class builds its LoadBuilderCompleteEditorModel
 * lazily through an abstract factory and validates the label and alternative choice. Commit writes
 * these onto the method at the list view's current position. Run exports the list view's results
 * while a progress form is shown, then opens a log dialog, with OwnerWindow supplying the owner
 * for both forms. The concrete subclass supplies the plain editor model.
 */
namespace Syrofen.LoadBuilder.Application
{
	#region Using Directives

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.LoadBuilder.Adapting;
	using Syrofen.LoadBuilder.Calculations;
	using Syrofen.LoadBuilder.Domain;
	using Syrofen.LoadBuilder.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	using System;
	using System.Windows.Forms;

	#endregion Using Directives

	public abstract class LoadBuilderCompletePageControlModelBase : LoadBuilderPageControlModelBase
	{
		#region Member Variables

		/// <summary>
		/// Created on demand by the LoadBuilderCompleteModel getter and set back to null by
		/// Dispose, so a later read builds a new one.
		/// </summary>
		LoadBuilderCompleteEditorModel m_modelComplete;
		IWin32Window m_window;
		HtmlHelp m_htmlHelp;
		string m_stringProductLabel;
		#endregion	Member Variables

		#region Constructor

		/// <summary>
		/// Reading LoadBuilderCompleteModel in this constructor runs the abstract factory during
		/// base construction, before a subclass's own constructor body, so an override must work
		/// from its parameters alone, as the one in LoadBuilderCompletePageControlModel does.
		/// </summary>
		public LoadBuilderCompletePageControlModelBase(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm)
		{
		   m_htmlHelp = ahtmlHelp;
		   m_stringProductLabel = productLabel;
			//*****************************************************************
			//Set the label in the complete editor model.
			this.LoadBuilderCompleteModel.SetLabel(alistviewmodel.GetRowLabelAt(alistviewmodel.Position));
		}
		#endregion	Constructor

		#region LoadBuilderPageControlModelBase Members

		/// <summary>
		/// Only the label is always required. The alternative checks apply only when export types
		/// are enabled and the results carry non-zero demand or the method is a customer lookup
		/// type.
		/// </summary>
		public override bool Validate()
		{
			ValidationMessage = String.Empty;

			if (LoadBuilderCompleteModel.LoadBuilderMethodLabel == String.Empty || LoadBuilderCompleteModel.LoadBuilderMethodLabel == null)
			{
				ValidationMessage = TextManager.Current["LoadBuilderLabel_NotProvided"];
				return false;
			}

			if (IsExportTypeEnabled)
			{
                if (ImportDemandEnabled || IsCustomerAssociationType())
				{
					// Export types not listed below pass with no further check.
					switch (this.LoadBuilderCompleteModel.ExportType)
					{
						// Appending or overwriting needs a chosen alternative, meaning an ID of 1
						// or more; creating a new one needs a label instead.
						case ExportType.AppendExistingAlternative:
							if (this.LoadBuilderCompleteModel.AppendExistingAlternativeId < 1)
							{
								ValidationMessage = TextManager.Current["Alternative_NotProvided"];
								return false;
							}
							break;

						case ExportType.NewAlternative:
							if ( this.LoadBuilderCompleteModel.NewAlternativeLabel == String.Empty || this.LoadBuilderCompleteModel.NewAlternativeLabel == null)
							{
								ValidationMessage = TextManager.Current[@"NewAlternativeLabel_NotProvided"];
								return false;
							}
							break;

						case ExportType.OverwriteExistingAlternative:
							if (LoadBuilderCompleteModel.OverrideExistingAlternativeId < 1)
							{
								ValidationMessage = TextManager.Current["Alternative_NotProvided"];
								return false;
							}
							break;

					}
				}
			}
			return true;
		}

		public override void Commit()
		{
			//*********************************************
			//Get the load builder method that we're editing, and configure it.
			LoadBuildMethodBase loadBuilderMethod = (LoadBuildMethodBase) LoadBuilderManager.Elements() [LoadBuilderListViewEditorModel.Position];
				
			loadBuilderMethod.Label = LoadBuilderCompleteModel.LoadBuilderMethodLabel;
			loadBuilderMethod.TargetAlternativeType = LoadBuilderCompleteModel.ExportType;
			// The parent ID is copied from NewAlternativeId whatever export type was picked.
			loadBuilderMethod.TargetAlternativeParentID = LoadBuilderCompleteModel.NewAlternativeId;
			// Overwrite takes the overwrite ID; every other type, including a new alternative,
			// takes the append ID.
			loadBuilderMethod.TargetAlternativeID = (LoadBuilderCompleteModel.ExportType == ExportType.OverwriteExistingAlternative ? LoadBuilderCompleteModel.OverrideExistingAlternativeId : LoadBuilderCompleteModel.AppendExistingAlternativeId);
			loadBuilderMethod.TargetAlternativeLabel = LoadBuilderCompleteModel.NewAlternativeLabel;
		}

		public override void Dispose()
		{
			if (m_modelComplete != null)
			{
				m_modelComplete.Dispose();
			}

			m_modelComplete = null;

			base.Dispose();
		}

		/// <summary>
		/// Steps run in a fixed order: update the row label, show the progress form, export, then
		/// show the log. The log dialog appears whether or not the export succeeded, and the export
		/// result is what Run returns. aindicator must be a Form, since it is cast to one.
		/// </summary>
		public override bool Run(IProgressIndicator aindicator)
		{
			//*************************************************************************
			//Set label in list view to the  label entered in the loadbuilder editor model.
			LoadBuilderListViewEditorModel.SetRowLabelAt(this.LoadBuilderListViewEditorModel.Position, LoadBuilderCompleteModel.LoadBuilderMethodLabel);

			//*********************************************
			//Show progress indicator.
			FormLibrary.Show((Form)aindicator, m_window, FormStartPosition.CenterScreen);

			// The results come from the list view model cast to
			// LoadBuilderManagerListViewModelBase, so that model must be of that type; the product
			// label is passed through to the export.
			bool b = LoadBuilderCompleteModel.Export(((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults, aindicator, ProductLabel);

			//*********************************************
			//Show log file viewing dialog.
			StatusManagerForm frmLog = new StatusManagerForm(LoadBuilderCompleteModel.StatusManager, m_htmlHelp, @"40027");
			frmLog.StartPosition = FormStartPosition.CenterScreen;
			FormLibrary.ShowDialog(frmLog, m_window, true);

			return b;
		}
		#endregion LoadBuilderPageControlModelBase Member

		#region Properties

		#region LoadBuilderCompleteModel

		public LoadBuilderCompleteEditorModel LoadBuilderCompleteModel
		{
			get
			{
				if (m_modelComplete == null )
				{
					// Fetches the method with ElementAt and an explicit cast, so an element that
					// is not a LoadBuildMethodBase throws here.
					m_modelComplete = NewLoadBuilderCompleteEditorModel(@"LoadBuilderCompleteEditorModel", LoadBuilderManager, (LoadBuildMethodBase)LoadBuilderManager.ElementAt(this.LoadBuilderListViewEditorModel.Position), Context, NumericPresentationManager);
				}
				return m_modelComplete;
			}
		}
		#endregion LoadBuilderCompleteModel

		#region OwnerWindow

		///<summary>
		/// This object exporter isn't in the user interface layer. It needs to know when to display it's log window, and which 
		/// form it should be displayed from.</summary>
		///<value>Property <c>OwnerWindow</c> sets the window that owns the progress and log windows.</value>
		public IWin32Window OwnerWindow
		{
			set { m_window = value; }
		}
		#endregion OwnerWindow

		#region ISyrofenPageControlModel Members

		public override string Description
		{
			get
			{
				return TextManager.Current[LoadBuilderFieldNames.CompletePageDescription];
			}
		}

		public override string Title
		{
			get
			{
				return TextManager.Current[LoadBuilderFieldNames.CompletePageTitle];
			}
		}
		#endregion ISyrofenPageControlModel Member

		#region ProductLabel

		public string ProductLabel
		{
			get
			{
				return m_stringProductLabel;
			}
		}
		#endregion ProductLabel
		#endregion Properties

		#region Public Interface

		#region ImportDemandEnabled

		public bool ImportDemandEnabled
		{
			get
			{
				//Identify the type of results.
				LoadBuildDemandResult lbdResult = ((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults as LoadBuildDemandResult;
				// Results of any other type, or no results, never enable demand import.
				if (lbdResult == null)
				{
					return false;
				}
				// Any non-zero total counts, positive or negative: a total of 0.0 gives false,
				// while -5 or 0.2 gives true.
				return Math.Abs(lbdResult.DemandTypeManager.TotalDemand) > Double.Epsilon;
			}
		}
		#endregion ImportDemandEnabled

		#region IsExportTypeEnabled

		/// <summary>
		/// Subclasses can override this to return false, which skips every alternative check in
		/// Validate.
		/// </summary>
		protected virtual bool IsExportTypeEnabled
		{
			get
			{
				return true;
			}
		}
		#endregion IsExportTypeEnabled
		#endregion Public Interface

		#region Protected Interface

		/// <summary>
		/// Factory for the editor model. It is first called from the base constructor, so
		/// implementations should rely only on their arguments.
		/// </summary>
		protected abstract LoadBuilderCompleteEditorModel NewLoadBuilderCompleteEditorModel(string astringName, IDisconnectedElementManager amanager, LoadBuildMethodBase loadBuild, InputDataContext acontext, NumericPresentationManager anpm);
		#endregion Protected Interface

		#region Private Interface

		/// <summary>
		/// True only for the three customer lookup methods; any other method type returns false.
		/// </summary>
		private bool IsCustomerAssociationType()
		{
			switch (this.LoadBuilderMethodType)
			{
				case LoadBuilderMethods.PipeNetworkCustomerLookup:
				case LoadBuilderMethods.SpatialNodeCustomerLookup:
				case LoadBuilderMethods.SpatialCustomerMeterLookup:
                    return true;
			}
			return false;
		}
		#endregion Private Interface
	}

	/// <summary>
	/// Concrete page model that uses the plain LoadBuilderCompleteEditorModel with no extra
	/// behaviour.
	/// </summary>
	public class LoadBuilderCompletePageControlModel : LoadBuilderCompletePageControlModelBase
	{
		#region Constructor

		public LoadBuilderCompletePageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel)
			: base(ahandler, alistviewmodel, acontext, amanager, anpm, ahtmlHelp, productLabel)
		{
		}
		#endregion	Constructor

		#region LoadBuilderCompletePageControlModelBase Members

		protected override LoadBuilderCompleteEditorModel NewLoadBuilderCompleteEditorModel(string astringName, IDisconnectedElementManager amanager, LoadBuildMethodBase loadBuild, InputDataContext acontext, NumericPresentationManager anpm)
		{
			return new LoadBuilderCompleteEditorModel(astringName, amanager, loadBuild, acontext, anpm);
		}
		#endregion LoadBuilderCompletePageControlModelBase Member
	}
}
