/*
 * Keeps an observable, flattened list of scenario entries in step with the project that is
 * currently open. The constructor subscribes to a project channel and a scenario channel. Project
 * open, change and close events only swap or clear the held project, so the list stays as it was
 * until Load runs. Load walks every base scenario and its descendants depth-first and asks the
 * derived class to wrap each one. A scenario change event reloads the list, raises a label change
 * on one entry, or removes an entry, and each change ends by announcing that ActiveScenarioIndex
 * may have moved.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using System.Drawing.Design;
#endregion

namespace Syrofen.Drawing.Control.Support
{
	public abstract class AvailableScenarioCollectionBase : ObservableCollection<IAvailableScenario>, IAvailableScenarioCollection
	{
		#region Abstract

		/// <summary>
		/// User must create a new IAvailableScenario element from this method
		/// </summary>
		/// <param name="scenario"></param>
		/// <returns></returns>
		protected abstract IAvailableScenario NewAvailableScenario(IScenario scenario);

		#endregion Abstract

		/// <summary>
		/// Subscribes to all four channel events at once, so both channels must be non-null here;
		/// the held project starts null and the list starts empty.
		/// </summary>
		public AvailableScenarioCollectionBase(IProjectEventChannel projectEventChannel, ScenarioEventChannel scenarioEventChannel)
		{
			this.ProjectEventChannel = projectEventChannel;
			this.ScenarioEventChannel = scenarioEventChannel;
			InitializeEvents();
		}

		#region IAvailableScenarioCollection Members

		public object[] ToArray()
		{
			// Calls the generic LINQ ToArray, and the IAvailableScenario[] it builds is returned
			// through array covariance as object[].
			var retVal = this.ToArray<IAvailableScenario>();
			return retVal;
		}

		public void Load()
		{
			// -1 is the marker that LoadRecursively treats as excluding nothing.
			Load(-1);
		}

		public void Load(int excludedId)
		{
			// Clears first, so with no open project the list ends up empty, and the
			// ActiveScenarioIndex notice below still fires.
			this.ClearItems();
			if (this.DomainProject != null && DomainProject.IsOpen)
			{
				var assetsAndAlternatives = DomainDataSet.ScenarioManager.BaseElements();
				// Collects into a separate list first and adds the entries afterwards; each Add
				// raises its own collection-changed notice.
				var scenarioList = new List<IAvailableScenario>(assetsAndAlternatives.Count);
				for (int i = 0; i < assetsAndAlternatives.Count; ++i)
				{
					// Gives depth-first order: base A with child A1, then base B, loads as A, A1,
					// B.
					LoadRecursively(scenarioList, (IScenario)assetsAndAlternatives[i], excludedId);
				}

				for (int i = 0; i < scenarioList.Count; i++)
					this.Add(scenarioList[i]);
			}

			OnPropertyChanged(new PropertyChangedEventArgs("ActiveScenarioIndex"));
		}

		public void UpdateListForRenamedScenario(int scenarioId)
		{
			// The id is not used; the whole list is rebuilt.
			Load(-1);
		}

		public void UpdateListForGivenScenario(int dirtyScenarioId)
		{
			Load(-1);
		}

		public int GetIndexOfScenario(Int32 scenarioID)
		{
			// Copies the collection to use FindIndex, which returns -1 when no entry has that id,
			// matching the index > -1 checks in the change handler.
			List<IAvailableScenario> list = new List<IAvailableScenario>(this);
			int scenarioIndex = list.FindIndex(sc => sc.Id == scenarioID);
			return scenarioIndex;
		}

		public int ActiveScenarioIndex
		{
			get
			{
				if (DomainDataSet == null)
					return -1;
				// Also -1 when the active scenario is missing from the list, for example because
				// Load excluded it.
				int activeScenarioIndex = GetIndexOfScenario(DomainDataSet.ScenarioManager.ActiveScenarioID);
				return activeScenarioIndex;
			}
		}

		#endregion

		#region Properties

		protected IDomainProject DomainProject
		{
			get;
			private set;
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				if (DomainProject == null)
					return null;
				return DomainProject.DomainDataSet;
			}
		}

		#endregion Properties

		#region Utility Methods

		/// <summary>
		/// A match on the excluded id returns before recursing, so the whole subtree is skipped:
		/// excluding A drops both A and A1.
		/// </summary>
		private void LoadRecursively(IList<IAvailableScenario> masterList, IScenario scenario, Int32 excludedID)
		{
			if (excludedID != -1 && scenario.Id == excludedID)
			{
				return;
			}

			masterList.Add(NewAvailableScenario(scenario));

			ModelingElementCollection scenarioChildren = scenario.Children();
			for (Int32 i = 0; i < scenarioChildren.Count; ++i)
			{
				LoadRecursively(masterList, (IScenario)scenarioChildren[i], excludedID);
			}
		}

		#endregion Utility Methods

		#region Events Management

		private void InitializeEvents()
		{
			ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
			ProjectEventChannel.ProjectChanged += projectEventChannel_ProjectChanged;
			ProjectEventChannel.ProjectClosed += projectEventChannel_ProjectClosed;
			this.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
		}

		private IProjectEventChannel ProjectEventChannel { get; set; }
		private ScenarioEventChannel ScenarioEventChannel { get; set; }

		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			// Only records the project; the 'as' cast yields null when the opened project is not
			// an IDomainProject.
			this.DomainProject = apea.Project as IDomainProject;
		}

		private void projectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// Switches only to a different project that is non-null and open.
			if (DomainProject != apea.Project && apea.Project != null && apea.Project.IsOpen)
				DomainProject = apea.Project as IDomainProject;
		}

		private void projectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			// Clears only when the closing project is the one held; existing entries stay until
			// the next Load.
			if (apea.Project == DomainProject)
				DomainProject = null;
		}

		protected bool IsProjectOpened()
		{
			return (this.DomainProject != null && this.DomainProject.IsOpen) ? true : false;
		}

		void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			// The index is looked up in the list as it stands, before any reload in the switch.
			int index = GetIndexOfScenario(e.ScenarioId);

			switch (e.ScenarioChangeType)
			{
				case ScenarioChangeType.Added:
					this.Load(-1);
					break;

				case ScenarioChangeType.Renamed:
					// A rename raises Label on the existing entry and does not reload.
					if (index > -1)
						this[index].OnPropertyChanged("Label");
					break;

				// Removes the entry and, if the deleted scenario was active, makes the first
				// element of ScenarioManager.Elements() active, then reloads regardless.
				case ScenarioChangeType.Deleted:
					if (index > -1)
						this.RemoveAt(index);
					if (e.ScenarioId == DomainDataSet.ScenarioManager.ActiveScenarioID)
						DomainDataSet.ScenarioManager.ActiveScenarioID = DomainDataSet.ScenarioManager.Elements()[0].Id;
					Load(-1);
					break;
				case ScenarioChangeType.ParentChanged:
					Load(-1);
					break;

			}

			// Raised for every change type, including types the switch does not handle.
			OnPropertyChanged(new PropertyChangedEventArgs("ActiveScenarioIndex"));
		}

		#endregion Events Management
	}
}
