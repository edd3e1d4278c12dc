/*
 * Opens the pattern editor limited to hydraulic and operational pump patterns and can highlight
 * one pattern. ExecuteImpl records the patterns feature-tracking mark, builds the form model with
 * that category set and shows the form modally over the owner window.
 */
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using System;

namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
	public class OpenStormSewerPatternEditorAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public OpenStormSewerPatternEditorAction(IQueryApplicationState queryApplicationState, int elementID)
			: base("OpenPatternEditorAction", queryApplicationState)
		{
			ElementID = elementID;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			// Only the keys of this map matter here, and each category maps to null.
			System.Collections.IDictionary visiblePatterns = new System.Collections.Hashtable();
			visiblePatterns.Add(PatternCategoryEnum.Hydraulic, null);
			visiblePatterns.Add(PatternCategoryEnum.OperationalPump, null);
			IApplicationModel domain = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			domain.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var viewModel = new PatternEditorFormModel(domain, visiblePatterns);

			// An id of zero or less leaves the form model's default highlight.
			if (ElementID > 0)
			{
				viewModel.InitiallyHighlightedPatternId = ElementID;
			}

			PatternEditorForm form = new PatternEditorForm(viewModel);
			// Returns true only when the dialog closes with OK, and cancel or any other result
			// gives false.
			return (FormLibrary.ShowDialog(form, domain.UserInterface.OwnerWindow, true) == System.Windows.Forms.DialogResult.OK);
		}


		protected override Guid FeatureTrackingMark => Syrofen.Framework.Application.FeatureTrackingGUIDs.ComponentsPatterns;

		private int ElementID
		{
			get;
			set;
		}
	}
}
