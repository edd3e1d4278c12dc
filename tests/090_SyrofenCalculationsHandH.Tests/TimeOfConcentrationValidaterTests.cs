using System;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using TCInputTypeEnum = Syrofen.Domain.StormSewer.TCInputTypeEnum;
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;

    /// <summary>
    /// The Tc validator that the storm engine's catchment reader (100) and the SCS catchment loader run: it checks a
    /// catchment's Tc list when the catchment takes its Tc from the list (Advanced), on a made storm-sewer model.
    /// </summary>
    public class TimeOfConcentrationValidaterTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        private int Catchment(TCInputTypeEnum input, params double[] userDefinedTcs)
        {
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM");
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "TcComputeType", catchment, (int)input);
            IEditField listField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("TcDataList", "Hydrologic");
            ICollectionFieldListManager list = (ICollectionFieldListManager)listField.GetValue(catchment);
            for (int row = 0; row < userDefinedTcs.Length; row++)
            {
                list.Add();
                ((IEditField)list.Field("TcMethodType")).SetValue(row, (int)TcMethodTypeEnum.UserDefined);
                ((IEditField)list.Field("UserDefinedTcType_TcValue")).SetValue(row, userDefinedTcs[row]);
            }
            listField.SetValue(catchment, list);
            return catchment;
        }

        private static List<string> Keys(IList<IUserNotification> notifications)
        {
            List<string> keys = new List<string>();
            foreach (IUserNotification notification in notifications)
                keys.Add(notification.MessageKey);
            return keys;
        }

        [Fact]
        public void TheTcListIsCheckedWhenTheCatchmentTakesItsTcFromTheList()
        {
            TimeOfConcentrationValidater validater = new TimeOfConcentrationValidater(m_model.DataSet);

            Assert.Empty(validater.Validate(Catchment(TCInputTypeEnum.Advanced, 15.0), "TcDataList"));
            Assert.Equal(new[] { "HH_TcNoTcData" }, Keys(validater.Validate(Catchment(TCInputTypeEnum.Advanced), "TcDataList")));
            Assert.Equal(new[] { "HH_TcUserDefinedInvalid" }, Keys(validater.Validate(Catchment(TCInputTypeEnum.Advanced, 15.0, -1.0), "TcDataList")));

            // A catchment with one Tc of its own has no list to check.
            Assert.Empty(validater.Validate(Catchment(TCInputTypeEnum.UserDefined), "TcDataList"));
        }
    }
}
