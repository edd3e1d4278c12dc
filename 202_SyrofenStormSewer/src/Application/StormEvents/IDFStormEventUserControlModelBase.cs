/*
 * Abstract base for the user-control models that edit one active storm event group inside an IDF
 * storm events editor form. Subclasses supply the refresh, reset, commit, report, result-check and
 * reload behaviour. The base itself only records the active group id through Refresh and keeps the
 * message handler and parent form model given at construction. It also exposes lookups on the
 * current project, such as the domain data set, the storm event group manager, the numeric
 * presentation manager and unit labels. These lookups read the current project on every access, so
 * they follow whichever project is current at call time.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public abstract class IDFStormEventUserControlModelBase : SyrofenUserControlModel
	{
		#region Private Member Variables
		/// <summary>
		/// Written only by Refresh, so it stays 0 until a subclass calls Refresh.
		/// </summary>
		private int m_intActiveStormEventGroupID;
		private IMessageHandler m_messageHandler;
		private IDFStormEventsEditorFormModel m_parentFormModel;
		#endregion

		#region Public Member Functions

		public abstract void FullRefresh(int id, bool allowCommit);

		public abstract void Reset();

		public abstract void Commit();

		public abstract IReportModel NewReportModel(object graph,
			params ITableEditorModel[] tables);

		public abstract bool HasResults();

		public abstract void ForceReload();

		#endregion

		#region Constructors
		public IDFStormEventUserControlModelBase(string name, IApplicationModel aapplicationModel, 
			IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
			: base(name, aapplicationModel)
		{
			m_messageHandler = messageHandler;
			m_parentFormModel = formModel;
		}
		#endregion

		#region Public Member Functions
		/// <summary>
		/// Only stores the id. Reloading data is left to subclasses, which call this from their
		/// FullRefresh before rebuilding anything that reads ActiveStormEventGroupID.
		/// </summary>
		public void Refresh(int id)
		{
			m_intActiveStormEventGroupID = id;
		}
		#endregion

		#region Public Properties

		public int ActiveStormEventGroupID
		{
			get 
			{
				return m_intActiveStormEventGroupID;
			}
		}

		public string ReturnPeriodDisplayUnitLabel
		{
			get 
			{
				// The return period label comes from a formatter built by the library, not from
				// the project's presentation manager as DurationDisplayUnitLabel does.
				NumericFormatter numericFormatter = StormEventLibrary.NewTimeLongFormatter();
				return numericFormatter.DisplayUnit.Label;
			}
		}

		public string DurationDisplayUnitLabel
		{
			get
			{
				// Looks up the project's standard Time formatter by name, so a unit the user picks
				// for that formatter is reflected in the label.
				NumericFormatter numericFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
				return numericFormatter.DisplayUnit.Label;
			}
		}

		public object OwnerWindow
		{
			get 
			{
				return DomainApplicationModel.UserInterface.OwnerWindow;
			}
		}

		#endregion

		#region Protected Properties

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				// The cast requires the current project to implement IDomainProject; any other
				// project type throws InvalidCastException here.
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			}
		}

		protected ISupportElementManager StormEventGroupManager
		{
				get
				{
					return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
				}
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
			}
		}

		
		protected IMessageHandler MessageHandler
		{
			get
			{
				return m_messageHandler;
			}
		}

		protected IDFStormEventsEditorFormModel IDFStormEventsEditorFormModel
		{
			get
			{
				return m_parentFormModel;
			}
		}

		#endregion
	}
}
