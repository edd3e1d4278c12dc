/*
 * Fills the SWMM culvert code on each culvert inlet coefficient support element from that
 * element's label. The constructor fixes the schema version this updater belongs to. RunPreUpdate
 * does nothing, so all the work happens in RunPostUpdate: it reads each element's Label, looks it
 * up in SwmmCulvertCodeMap and writes the code back through the editable code field.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SS5ToSS6
{
    public class CulvertInletCoefficientUpdater : Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.SchemaUpdaterBase
    {
        public CulvertInletCoefficientUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
                : base(new SchemaVersion(8, 11, 6, 39), dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            ISupportElementManager culvertInletCoefficientManager = dataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);
            // With no culvert inlet coefficient elements, nothing is read and the code map is
            // never built.
            if (culvertInletCoefficientManager.Count > 0)
            {
                SwmmCulvertCodeMap swmmCulvertCodeMap = new SwmmCulvertCodeMap();
                IField labelField = culvertInletCoefficientManager.ModelingElementField("Label");
                IEditField swmmCulvertCode = (IEditField)culvertInletCoefficientManager.SupportElementField("CulvertInletCoefficients_SwmmCulvertCode");
                HmIDCollection culvertIDs = culvertInletCoefficientManager.ElementIDs();
                foreach (int culvertID in culvertIDs)
                {
                    string label = ((string)labelField.GetValue(culvertID));
                    int? labelCode = swmmCulvertCodeMap.GetCulvertCodeForLabel(label);

                    // A label the map has no code for leaves that element's SwmmCulvertCode value
                    // as it was.
                    if (labelCode.HasValue)
                    {
                        swmmCulvertCode.SetValue(culvertID, labelCode.Value);
                    }
                }
            }
        }
    }
}
