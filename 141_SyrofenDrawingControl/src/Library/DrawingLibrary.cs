using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Library
{
	/// <summary>
	/// Drawing library helpers.
	/// </summary>
	public static class DrawingLibrary
	{
		/// <summary>
		/// Do scenario change.
		/// </summary>
		public static void DoScenarioChange(IDomainProject domainProject, IFeatureManager featureManager, ScenarioEventChannel scenarioEventChannel, object ownerWindow, int scenarioID)
		{
            Int32 oldScenarioId = domainProject.ScenarioManager.ActiveScenarioID;
            // Selecting the already active scenario does nothing and records no undo step.
            if (oldScenarioId != scenarioID)
            {
                Boolean showAnimationForm = false;
                // The busy animation is shown only for Large, ExtraLarge and Massive projects, and
                // showAnimationForm records it so that only a started animation is stopped.
                switch (domainProject.ProjectSize)
                {
                    case ProjectSize.Large:
                    case ProjectSize.ExtraLarge:
                    case ProjectSize.Massive:
                        showAnimationForm = true;
                        AnimationFormManager.Current.StartAnimation(Syrofen.Support.Support.TextManager.Current["ScenarioChangeFeedback"], ownerWindow);
                        break;
                }

			var makeCurrentAction = new UndoableScenarioMakeCurrentAction(domainProject, scenarioEventChannel, domainProject.ScenarioManager, scenarioID, featureManager);
			// Running the change through the undo manager lets the user undo the scenario switch.
			makeCurrentAction.DoAction(domainProject.UndoManager);
			if (showAnimationForm)
				AnimationFormManager.Current.StopAnimation();
            }
		}

		/// <summary>
		/// Returns a list of scenarios sorted by their label.  The dictionary entry key is the label and the dictionary entry
		/// value is the scenario ID.
		/// </summary>
		public static IList GetScenarioList(IDomainProject domainProject, Int32 excludedId)
		{
			IList masterScenarioList = new ArrayList();
			// A null or closed project yields an empty list rather than null.
			if (domainProject != null && domainProject.IsOpen)
			{
				ModelingElementCollection baseScenarios = domainProject.ScenarioManager.BaseElements();
				// The capacity is the total scenario count, while the list is filled depth-first,
				// with each parent ahead of its children.
				masterScenarioList = new ArrayList(domainProject.ScenarioManager.Count);
				for (Int32 i = 0; i < baseScenarios.Count; i++)
				{
					LoadScenarioListRecursively(masterScenarioList, (IScenario)baseScenarios[i], excludedId);
				}
			}
			return masterScenarioList;
		}

        public static GeometryRectangle GetExtents(IVectorFileDataSet[] dataSets)
        {
            GeometryRectangle extents = GeometryRectangle.Empty;

            Int32 validRectangles = 0;
            for (Int32 i = 0; i < dataSets.Length; i++)
            {
                GeometryRectangle tempExtents = dataSets[i].Extent;
                if (tempExtents.IsEmpty)
                    continue;
                // The first non-empty extent seeds the result so the Empty value is never merged
                // into the bounds. If every data set is empty, Empty is returned.
                if (validRectangles == 0)
                    extents = tempExtents;
                else
                    extents = GetBoundingRectangle(extents, tempExtents);
                validRectangles++;
            }

            return extents;
        }

		/// <summary>
		/// Loads all of the scenarios recursively for one base scenario.
		/// </summary>
		private static void LoadScenarioListRecursively(IList masterScenarioList, IScenario scenario, Int32 excludeScenarioID)
		{
			// Excluding a scenario also skips its whole subtree, because children are only visited
			// when the parent is added. An excludeScenarioID of -1 includes every scenario.
			if (excludeScenarioID == -1 || (excludeScenarioID != -1 && scenario.Id != excludeScenarioID))
			{
				masterScenarioList.Add(new DictionaryEntryEx(scenario.Label, scenario.Id));
				ModelingElementCollection mec = scenario.Children();
				for (Int32 i = 0; i < mec.Count; i++)
				{
					LoadScenarioListRecursively(masterScenarioList, (IScenario)mec[i], excludeScenarioID);
				}
			}
		}
        private static GeometryRectangle GetBoundingRectangle(GeometryRectangle rect1, GeometryRectangle rect2)
        {
            // Top takes the max and Bottom the min, so Y grows upward. For example, (0,10,5,0) and
            // (3,12,8,2) give (0,12,8,0).
            GeometryRectangle rect = GeometryRectangle.FromLTRB(Math.Min(rect1.Left, rect2.Left), Math.Max(rect1.Top, rect2.Top), Math.Max(rect1.Right, rect2.Right), Math.Min(rect1.Bottom, rect2.Bottom));

            return rect;
        }
    }
}
