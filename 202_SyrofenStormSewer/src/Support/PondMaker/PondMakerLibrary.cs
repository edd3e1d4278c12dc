/*
 * Finds or creates the PondMaker worksheet that a pond should open with; a worksheet is a support
 * element linked to a pond through its PondMaker_PondID field. When the pond already has
 * worksheets, a modal selection form lets the user pick one, ask for a new one, or cancel. New
 * worksheets get the pond id and a label built from the pond's own label.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public static class PondMakerLibrary
    {
        /// <summary>
        /// Returns 0 when pondId is not positive, -1 when the user cancels the selection form, and
        /// otherwise the id of an existing or newly added worksheet. A new worksheet is created
        /// without prompting when no worksheet refers to the pond, or when the selection comes back
        /// as 0.
        /// </summary>
        public static int DetermineInitialPondMakerId(IDomainDataSet domainDataSet, int pondId)
        {
            if (pondId <= 0)
            {
                return 0;
            }
            // ok, there is a pond try to see if there are worksheets 
            ISupportElementManager pondMakerManager = domainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IField pondIdField = pondMakerManager.SupportElementField("PondMaker_PondID");
            HmIDCollection allPondMakerSupportElementIDs = pondMakerManager.ElementIDs();
            HmIDCollection worksheetsForPond = new HmIDCollection();
            for (int i = 0; i < allPondMakerSupportElementIDs.Count; i++)
            {
                object pondMakerWorksheetPondId = pondIdField.GetValue(allPondMakerSupportElementIDs[i]);
                // Worksheets whose pond id value is null are skipped; any other value is unboxed
                // as int.
                if (pondMakerWorksheetPondId != null && (int)pondMakerWorksheetPondId == pondId)
                {
                    worksheetsForPond.Add(allPondMakerSupportElementIDs[i]);
                }
            }
            if (worksheetsForPond.Count <= 0)
            {// brand new PondMaker worksheet
                return CreateNewWorksheet(domainDataSet, pondMakerManager, pondIdField, pondId);
            }

            // prompt to select one of the existing wooksheets or create a new one
            PondMakerWorksheetSelectionFormModel selFormModel = new PondMakerWorksheetSelectionFormModel(domainDataSet, pondId, worksheetsForPond);
            PondMakerWorksheetSelectionForm selForm = new PondMakerWorksheetSelectionForm(selFormModel);
            DialogResult selResult = selForm.ShowDialog();
            if (selResult == DialogResult.Cancel)
            {
                return -1;
            }
            if (selFormModel.SelectedPondMakerWorksheetId == 0)
            {
                // new worksheet
                return CreateNewWorksheet(domainDataSet, pondMakerManager, pondIdField, pondId);
            }
            return selFormModel.SelectedPondMakerWorksheetId;
        }

        /// <summary>
        /// Reads the pond's Label, formats it into the NewPondMakerElement text, and lets
        /// UntitledNameLibrary derive the final label against the PondMaker manager.
        /// </summary>
        public static string NewPondMakerWorksheetLabel(IDomainDataSet domainDataSet, int designPondId)
        {
            ISupportElementManager pondMakerManager = domainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IDomainElementManager pondManager = domainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            IField labelField = pondManager.ModelingElementField("Label");
            string pondLabel = (string)labelField.GetValue(designPondId);
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewPondMakerElement", pondLabel], pondMakerManager);
        }

        private static int CreateNewWorksheet(IDomainDataSet domainDataSet, ISupportElementManager pondMakerManager, IField pondIdField, int pondId)
        {
            // The element is added first so that its id exists before the pond id and label are
            // written to it. The label lookup needs only the pond id, not the new element.
            int newSupportElementId = pondMakerManager.Add();
            ((IEditField)pondIdField).SetValue(newSupportElementId, pondId);
            IEditField pondMakerLabelField = (IEditField)pondMakerManager.ModelingElementField("Label");
            pondMakerLabelField.SetValue(newSupportElementId, NewPondMakerWorksheetLabel(domainDataSet, pondId));
            return newSupportElementId;
        }
    }
}
