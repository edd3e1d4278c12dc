/*
 * Drives the unit demand list view: it fixes the load type of newly created elements, defines two
 * columns and copies elements. Copy raises IsCopying so that NextElementLabel returns an empty
 * label while the base copy runs. It then writes a "copy of" label built from the original and
 * duplicates the load type, the unit load and one type-specific unit field. Finally it commits and
 * refreshes. The load-type field is looked up once and cached for later element initializations.
 */
#region Using directives

using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Water.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class UnitDemandElementListViewEditorModel : UnitDemandElementEditorModelBase, IListViewEditorModel, IReportEditorModelEx
    {
        private IEditField                        m_fieldUnitDemandType;
        /// <summary>
        /// Load type given to each new element. It starts as area-based and keeps whatever
        /// NewUnitDemandLoadType was last set to.
        /// </summary>
        private UnitDemandLoadTypeEnum            m_typeUnitDemandType = UnitDemandLoadTypeEnum.AreaBasedType;
        
        public UnitDemandElementListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
        }

        public UnitDemandLoadTypeEnum NewUnitDemandLoadType
        {
            get { return m_typeUnitDemandType; }
            set { m_typeUnitDemandType = value; }
        }
        
        public override int Copy(int aintOriginalId)
        {
            IsCopying = true;

            IEditField fieldLabel = (IEditField)Manager.ModelingElementField(StandardModelingElementFieldID.Label);
            // The original label is read before base.Copy runs, so the "copy of" text is built
            // from the source element's label.
            string originalLabel = (string)fieldLabel.GetValue(aintOriginalId);
            int newId = base.Copy(aintOriginalId);
            // The value derived from the new id is the target of both the label write and
            // DuplicateElementData, so all copied values land on the same element.
            int newIndex = this.ElementIdAt(newId);
            fieldLabel.SetValue(newIndex, TextManager.Current[TextEnum.CopyOf, new string[] { originalLabel }]);

            DuplicateElementData(aintOriginalId, newIndex);
            // Commit and then Refresh run while IsCopying is still true. The flag is cleared only
            // after the copied element is fully written.
            Commit();
            Refresh();

            IsCopying = false;
            return newId;
        }

        protected override string NextElementLabel()
        {
            // While a copy is in progress an empty label is returned, so no untitled label is
            // generated for the copy; Copy writes the real label afterwards.
            return IsCopying ? String.Empty : UntitledNameLibrary.NewElementLabel(TextManager.Current[TextEnum.UnitDemand], Manager);
        }

        protected override void InitializeNewElement(int id)
        {
            // The chosen load type is written before the base initialization runs for the new
            // element.
            UnitDemandLoadType.SetValue(id, NewUnitDemandLoadType);

            base.InitializeNewElement(id);
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StandardSupportElementFieldID.Label), 15));
            // The second column binds to the enumerated "UnitDemandLoadType2" definition rather
            // than the plain choice. Both columns are 15 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("UnitDemandLoadType2"), 15));

        }

        private void DuplicateElementData(int sourceID, int destinationID)
        {
            //Get the copy type for the original
            IEditField type = (IEditField) ((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
            // The source element's load type is read first. It is written to the destination and
            // also decides which unit field gets copied below.
            UnitDemandLoadTypeEnum copyType = (UnitDemandLoadTypeEnum)type.GetValue(sourceID);

            type.SetValue(destinationID, copyType);

            // Unit Demand Load is available for all options
            IEditField duplicateValue = (IEditField)((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoad_UnitLoad);
            duplicateValue.SetValue(destinationID, duplicateValue.GetValue(sourceID));
            
            // Area-based copies the area unit and count-based copies the count load unit. Every
            // other type falls to the default branch, which copies the population unit.
            switch (copyType)
            {
                case UnitDemandLoadTypeEnum.AreaBasedType:
                    duplicateValue = (IEditField)((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_AreaBasedType_AreaUnit);
                    break;
                case UnitDemandLoadTypeEnum.CountUnitType:
                    duplicateValue = (IEditField)((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_CountUnitType_CountLoadUnit);
                    break;
                default:
                    duplicateValue = (IEditField)((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_PopulationBasedType_PopulationUnit);
                    break;
            }
             duplicateValue.SetValue(destinationID, duplicateValue.GetValue(sourceID));
        }
        
        private IEditField UnitDemandLoadType
        {
            get
            {
                // The field is fetched from the manager on first use and reused for every later
                // call.
                if (m_fieldUnitDemandType == null)
                {
                    m_fieldUnitDemandType = (IEditField)((ISupportElementManager)Manager).SupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
                }

                return m_fieldUnitDemandType;
            }
        }
    }
}
