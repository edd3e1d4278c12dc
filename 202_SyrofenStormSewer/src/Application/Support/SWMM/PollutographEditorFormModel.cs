/*
 * Backs the pollutograph editor form for one selected element. It lazily creates the pollutograph
 * list view control model and, through that model's element editor model, opens generic collection
 * editor form models for time-mass and time-concentration data. ValidateInput checks an entered
 * time series: times must ascend, and neither times nor values may be negative. It returns a
 * localized message, or an empty string when all checks pass. Dispose releases the list view
 * control model if one was created.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Support.SWMM;
using Syrofen.StormSewer.Support.SWMM;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
    public class PollutographEditorFormModel : SyrofenFormModel
    {
        public PollutographEditorFormModel(IApplicationModel aapplicationModel, int elementID) : base("PollutographEditorFormModel", aapplicationModel)
        {
            // The ID is stored before any control model exists; the list view control model is
            // later created for this ID.
            SelectedElementId = elementID;
        }

        public override void Dispose()
        {
            if (m_controlModelPollutograph != null)
                m_controlModelPollutograph.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Both factory methods pass the field definition's name and an empty string, and differ
        /// only in which new collection the element editor model supplies.
        /// </summary>
        public Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel NewGenericCollectionEditorFormModelForTimeMass(CollectionDomainFieldDefinition acfd)
        {
            return new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel(
                acfd.Name,
                PollutographListViewControlModel.PollutographElementEditorModel,
                acfd,
                string.Empty,
                PollutographListViewControlModel.PollutographElementEditorModel.NewTimeMassRateCollection());
        }

        public Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel NewGenericCollectionEditorFormModelForTimeConcentration(CollectionDomainFieldDefinition acfd)
        {
            return new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel(
                acfd.Name,
                PollutographListViewControlModel.PollutographElementEditorModel,
                acfd,
                string.Empty,
                PollutographListViewControlModel.PollutographElementEditorModel.NewTimeConcentrationCollection());
        }

        public string ValidateInput(ICollectionFieldListManager manager, ConstituentInflowTypeEnum aInflowTypeEnum)
        {
            // Both inflow types read the first supported field as time and the second as the
            // value, so the manager must expose at least two supported fields.
            FieldCollection fields = manager.SupportedFields();
            IField time;
            IField value;
            if (aInflowTypeEnum == ConstituentInflowTypeEnum.MassType)
            {
                time = manager.Field(fields[0].Name);
                value = manager.Field(fields[1].Name);
            }
            else
            {
                time = manager.Field(fields[ 0].Name);
                value = manager.Field(fields[1].Name);
            }

            string errorMessage = string.Empty;
            bool valuesNotAscending = false;
            bool invalidTimeValue = false;
            bool invalidValue = false;
            int count = manager.Count;

            // Starts far below any valid time, so the first row never counts as out of order.
            double lastTime = -1E17;
            for (int i = 0; i < count; i++)
            {
                // GetValue results are unboxed straight to double, so a row holding any other type
                // throws InvalidCastException.
                double time1 = (double)time.GetValue(i);
                // Equal consecutive times also count as not ascending; for example, times 0, 5, 5
                // set the flag at the third row.
                if (time1 <= lastTime)
                {
                    valuesNotAscending = true;
                }
                lastTime = time1;

                if (time1 < 0)
                {
                    invalidTimeValue = true;
                }
                double value1 = (double)value.GetValue(i);
                if (value1 < 0)
                {
                    invalidValue = true;
                }
            }

            // Each later check overwrites the message, so only one is returned: value errors win
            // over negative times, which win over ordering. For example, times 0, 5, 5 with a
            // value of -1 return the mass or concentration message.
            if (valuesNotAscending)
            {
                errorMessage = TextManager.Current[MessageKeys.ValuesPopupTimeMustAscend.ToString()];
            }

            if (invalidTimeValue)
            {
                errorMessage = TextManager.Current[MessageKeys.ValuesPopupTimesMustBePositive.ToString()];
            }

            if (invalidValue)
            {
                if (aInflowTypeEnum == ConstituentInflowTypeEnum.MassType)
                {
                    errorMessage = TextManager.Current[MessageKeys.ValuesPopupMassFlowInvalid.ToString()];
                }
                else
                {
                    errorMessage = TextManager.Current[MessageKeys.ValuesPopupConcentrationInvalid.ToString()];
                }
            }
            // An empty manager, or one that passes every check, returns an empty string.
            return errorMessage;
        }

        /// <summary>
        /// Gets the pollutograph ListViewControlModel.
        /// </summary>
        public PollutographListViewControlModel PollutographListViewControlModel
        {
            get
            {
                // Created on first access for the selected element, and disposed by Dispose.
                if (m_controlModelPollutograph == null)
                {
                    m_controlModelPollutograph = new PollutographListViewControlModel(ApplicationModel, SelectedElementId);
                }
                return m_controlModelPollutograph;
            }
        }

        public int SelectedElementId
        {
            get;
            set;
        }

        private PollutographListViewControlModel m_controlModelPollutograph;
    }
}
