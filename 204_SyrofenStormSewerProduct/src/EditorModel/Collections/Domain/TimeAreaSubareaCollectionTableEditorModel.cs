/*
 * Builds the subarea table for one loss method, read from Arguments.LossMethod, on top of the Tc
 * fields added by its base. Field setup and column setup each switch on that method to add the
 * same two extra entries, so the two switches must be changed together. An unlisted method throws
 * ArgumentOutOfRangeException from either switch. The columns end with the Tc method editor and,
 * outside alternatives, the read-only composite Tc.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
    public class TimeAreaSubareaCollectionTableEditorModel : SubareaCollectionWithTcTableEditorModelBase
    {
        public TimeAreaSubareaCollectionTableEditorModel(ICollectionFieldListManager aicflm,
            string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments) {}

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            switch (CurrentLossMethod)
            {
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.ScsCurveNumber:
                    // ScsCurveNumber adds a CoverType choice and a runoff coefficient. Green-Ampt
                    // and Horton share InitialLoss and differ only in the second field.
                    AddChoiceFieldDefinition("CoverType");
						AddUnitizedFieldDefinition("SubareaCollection_RunoffCoefficient");
                    break;
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.GreenAndAmpt:
                    AddUnitizedFieldDefinition("SubareaCollection_InitialLoss");
                    AddUnitizedFieldDefinition("SubareaCollection_ConstantLossFraction");
                    break;
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.Horton:
                    AddUnitizedFieldDefinition("SubareaCollection_InitialLoss");
                    AddUnitizedFieldDefinition("SubareaCollection_ConstantLossRate");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Read through Arguments on every access rather than stored, so both initializers switch
        /// on the same value.
        /// </summary>
        private Syrofen.Domain.StormSewer.LossMethodTypeEnum CurrentLossMethod
        {
            get { return Arguments.LossMethod; }
        }

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();

            switch (CurrentLossMethod)
            {
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.ScsCurveNumber:
                    AddColumnDefinition("CoverType", 15);
                    AddColumnDefinition("SubareaCollection_RunoffCoefficient", 15);
                    break;
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.GreenAndAmpt:
                    AddColumnDefinition("SubareaCollection_InitialLoss", 15);
                    AddColumnDefinition("SubareaCollection_ConstantLossFraction", 15);
                    break;
                case Syrofen.Domain.StormSewer.LossMethodTypeEnum.Horton:
                    AddColumnDefinition("SubareaCollection_InitialLoss", 15);
                    AddColumnDefinition("SubareaCollection_ConstantLossRate", 15);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Names the "Editor" copy of TcMethodType registered in the base, which carries the
            // editor command and the one-item choice list.
            AddColumnDefinition("TcMethodTypeEditor", 25);

            // Alternatives get no composite column, matching the base, which computes no composite
            // value there.
            if (!Arguments.IsAlternative)
            {
                ColumnDefinition cd = AddColumnDefinition("TcMethodType_CompositeTc", 15);
                cd.DefaultReadOnly = true;
            }
        }
    }
}
