/*
 * Presents pump definitions as a list with a single Label column. It moves the selection to a
 * given element id and refreshes the table model that matches the selected element's pump
 * definition type.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	public class PumpDefinitionListViewEditorModel : PumpDefinitionEditorModel, IListViewEditorModel
	{
		private IField m_fieldPumpDefinitionType = null;
             
        public PumpDefinitionListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel, Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions.ITransientPumpDefinitionData iTransientPumpDefinitionData)
			: base(amanager, anpm, achannel, aundomanager, aapplicationModel, iTransientPumpDefinitionData)
		{
			InitializeColumnDefinitions();
		}

		#region public methods
		public void SelectPosition(int elementID)
		{
			int index = ElementIds.IndexOf(elementID);
			this.Position = index;
		}

		/// <summary>
		/// Only the design-point, standard and the two extended types have table models here.
		/// Constant power and multiple point types refresh nothing.
		/// </summary>
		public void RefreshTable()
		{
			switch (CurrentPumpDefinitionType)
			{
				case PumpDefinitionTypeEnum.DesignPointType:
					DesignPointTableModel.Refresh();
					break;
				case PumpDefinitionTypeEnum.StandardType:
					StandardTableModel.Refresh();
					break;
                case PumpDefinitionTypeEnum.StandardExtendedType:
                    StandardExtendedTableModel.Refresh();
                    break;
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    CustomExtendedTableModel.Refresh();
                    break;
			}
		}
		#endregion

		#region private methods and properties
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewPumpDefinition"], Manager);
		}

		/// <summary>
		/// Adds the 25-wide Label column only once m_boolInitialized is true; otherwise it leaves
		/// the columns untouched.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
            if (!m_boolInitialized) { return; }
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
		}

		private PumpDefinitionTypeEnum CurrentPumpDefinitionType
		{
			get
			{
				// With no element selected, ElementId is 0 or less and the type reads as
				// ConstantPowerType. RefreshTable then does nothing.
				if (ElementId <= 0) {return PumpDefinitionTypeEnum.ConstantPowerType;}
				if (m_fieldPumpDefinitionType == null) {m_fieldPumpDefinitionType = ((ISupportElementManager)Manager).SupportElementField("PumpDefinitionType");}
				return (PumpDefinitionTypeEnum)m_fieldPumpDefinitionType.GetValue(ElementId);
			}
		}
        #endregion
	}
}
