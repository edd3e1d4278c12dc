using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
	/// <summary>
	/// Dialog model for choosing the system head curve times of a performance study. The
	/// constructor takes the "SystemHeadCurveTimes" collection definition from the given dictionary
	/// and calls Begin. Begin reloads the times into the study and keeps that collection as
	/// OldValue. Ok marks the collection modified and commits its editor model. Cancel cancels the
	/// edit, starts a new one and puts OldValue back into the study. Validate requires at least one
	/// selected row, and Commit stores the edited collection in the study.
	/// </summary>
	public class PerformanceStudySystemHeadTimesFormModel : SyrofenFormModel
	{
		public PerformanceStudySystemHeadTimesFormModel(IApplicationModel applicationModel, 
			PerformanceStudy performanceStudy, IDictionary<string, IBindingFieldDefinition> fieldDefinitions)
			:base("PerformanceStudySystemHeadTimesFormModel", applicationModel)
		{
			// The "as" cast leaves this property null when the entry has a different type.
			SystemHeadCurveTimes = fieldDefinitions["SystemHeadCurveTimes"] as 
				CollectionDomainFieldDefinition;
			FieldDefinitions = fieldDefinitions;
			PerformanceStudy = performanceStudy;

			Begin();
		}

		public override void Begin()
		{
			PerformanceStudy.SystemHeadCurveTimes = 
				PerformanceStudy.LoadSystemHeadCurveTimes(PerformanceStudy.SystemHeadCurveTimes, true);
			// The reloaded collection is remembered so that Cancel can restore it.
			OldValue = PerformanceStudy.SystemHeadCurveTimes;

			base.Begin();
		}

		public override void Ok()
		{
			//Get the collection model to save values
			((PumpPerformanceSystemHeadCurvesCollectionFieldDefinition)
				SystemHeadCurveTimes).SetEditStatus(EditStatus.Modified);
			SystemHeadCurveTimes.EditorModel.Commit();

			base.Ok();
		}

		public string Validate(ICollectionFieldListManager cflm)
		{
			string error = null;
			
			IField field = cflm.Field("SystemHeadCurveTimes_IsSelected");
			
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.Add(field, ComparisonOperator.EqualTo, true);

			// Counts the rows whose SystemHeadCurveTimes_IsSelected is true. Zero rows returns the
			// error text; otherwise the result is null.
			using (IHmIDDelayedCollection ids = ((ISelectableManager)cflm).SelectElementIDs(new SortContextCollection(), filterContext))
			{
				if (ids.Count == 0)
				{
					error = TextManager.Current["PerformanceStudy_NoSelectedSystemHeadCurveTimes"];
				}
			}
			return error;
		}

		public void Commit(ICollectionFieldListManager cflm)
		{	
			PerformanceStudy.SystemHeadCurveTimes = cflm;
		}

		public override void Cancel()
		{
			SystemHeadCurveTimes.EditorModel.CancelEdit();
			// A new edit is begun right after cancelling, so the editor model is again in an
			// editing state.
			SystemHeadCurveTimes.EditorModel.BeginEdit();
			PerformanceStudy.SystemHeadCurveTimes = OldValue;
			base.Cancel();
		}

		public CollectionDomainFieldDefinition SystemHeadCurveTimes { get; private set; }

		public PerformanceStudy PerformanceStudy { get; private set; }

		public IDictionary<string, IBindingFieldDefinition> FieldDefinitions { get; private set; }

		private ICollectionFieldListManager OldValue { get; set; }
	}
}
