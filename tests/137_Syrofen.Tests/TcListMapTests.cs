/*
 * Checks how TcListMap.SetTcData carries old-format Tc rows into a catchment's TcDataList field.
 * The rows are built as TcDataMemento objects keyed by their old method type. After the call the
 * list is read back and each value is looked up by row, in the order the rows were passed. The
 * channel row's and the sheet row's shared measures land in TcMethodType_ fields, while the sheet
 * row's precipitation stays in its Tr55SheetFlowType_ field.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// The schema updater's copy of an old catchment's Tc list rows into the new Tc list.
    /// </summary>
    public class TcListMapTests
    {
        /// <summary>
        /// Builds one old row: the method type first, then each label at an even index followed by
        /// its value. An odd-length list makes the last label read past the array end, and a label
        /// that is not a string fails the cast.
        /// </summary>
        private static TcDataMemento Row(TcMethodTypeEnum_Old type, params object[] labelsAndValues)
        {
            TcDataMemento row = new TcDataMemento();
            row.SetValue("TcMethodType", type);
            for (int i = 0; i < labelsAndValues.Length; i += 2)
                row.SetValue((string)labelsAndValues[i], labelsAndValues[i + 1]);
            return row;
        }

        [Fact]
        public void Tr55ChannelAndSheetRowsKeepEachValueInItsOwnField()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int catchment = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).Add();
                IField tcList = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("TcDataList", "Hydrologic");

                // Both rows are written into the one catchment's value of the Tc list field in a
                // single call.
                new TcListMap().SetTcData(new List<TcDataMemento>
                {
                    Row(TcMethodTypeEnum_Old.Tr55ChannelFlowType,
                        "Tr55ChannelFlowType_FlowArea", 12.0, "Tr55ChannelFlowType_WettedPerimeter", 9.0,
                        "Tr55ChannelFlowType_Slope", 0.02, "Tr55ChannelFlowType_ManningsN", 0.035,
                        "Tr55ChannelFlowType_HydraulicLength", 400.0),
                    Row(TcMethodTypeEnum_Old.Tr55SheetFlowType,
                        "Tr55SheetFlowType_ManningsN", 0.15, "Tr55SheetFlowType_HydraulicLength", 90.0,
                        "Tr55SheetFlowType_Slope", 0.01, "Tr55SheetFlowType_TwoYearTwentyFourHourPrecip", 3.5),
                }, tcList, catchment);

                ICollectionFieldListManager rows = (ICollectionFieldListManager)tcList.GetValue(catchment);
                Assert.Equal(2, rows.Count);
                Assert.Equal(12.0, (double)rows.Field("TcMethodType_FlowArea").GetValue(0), 6);
                Assert.Equal(9.0, (double)rows.Field("TcMethodType_WettedPerimeter").GetValue(0), 6);
                Assert.Equal(0.02, (double)rows.Field("TcMethodType_Slope").GetValue(0), 6);
                Assert.Equal(0.035, (double)rows.Field("TcMethodType_ManningsN").GetValue(0), 6);
                Assert.Equal(400.0, (double)rows.Field("TcMethodType_HydraulicLength").GetValue(0), 6);
                // Row 1 is the sheet row: its Manning's n, length and slope go to the same
                // TcMethodType_ fields the channel row used.
                Assert.Equal(0.15, (double)rows.Field("TcMethodType_ManningsN").GetValue(1), 6);
                Assert.Equal(90.0, (double)rows.Field("TcMethodType_HydraulicLength").GetValue(1), 6);
                Assert.Equal(0.01, (double)rows.Field("TcMethodType_Slope").GetValue(1), 6);
                // The two-year 24-hour precipitation is read back under its old Tr55SheetFlowType_
                // name rather than a TcMethodType_ one.
                Assert.Equal(3.5, (double)rows.Field("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip").GetValue(1), 6);
            }
        }
    }
}
