/*
 * A read-only tree editor model over flex table manager elements. It turns off drop, drag-drop,
 * label editing, adding and removing, and changes only which image a node gets. When built with an
 * element type id, element nodes of any other table type get image 5, and all other nodes take
 * their image from the base model. One constructor passes an availability context to the base; the
 * other passes null and records the type id.
 */
#region Imports

using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Framework.EditorModel
{
	public class FlexTableEditGroupTreeEditorModel : FlexTableManagerTreeEditorModel
	{
		/// <summary>
		/// A value of -1 means no type filter, so the first constructor leaves every node with its
		/// base image.
		/// </summary>
		private int m_elementTypeId = -1;

		public FlexTableEditGroupTreeEditorModel(IDomainApplicationModel domainApplicationModel,
			IProjectEventChannel projectEventChannel,
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			IMessageHandler aimessagehandler,
			Object tableEditorModelProvider,
			DomainElementAvailabilityContext domainElementAvailabilityContext)
			: base(domainApplicationModel,
			projectEventChannel,
			flexTableDefinitionEventChannel,
			aimessagehandler,
			tableEditorModelProvider,
			domainElementAvailabilityContext)
		{ }

		public FlexTableEditGroupTreeEditorModel(IDomainApplicationModel domainApplicationModel,
			IProjectEventChannel projectEventChannel,
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			IMessageHandler aimessagehandler,
			Object tableEditorModelProvider,
			int currentElementTypeId)
			: base(domainApplicationModel,
			projectEventChannel,
			flexTableDefinitionEventChannel,
			aimessagehandler,
			tableEditorModelProvider,
			null)
		{
			// With this id set, GetIndexOfImage marks elements whose table type differs from it.
			m_elementTypeId = currentElementTypeId;
		}

		public override Boolean AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return false;
		}

		public override Boolean AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override Boolean AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			return false;
		}

		public override Boolean AllowRemove(ITreeNodeModel anodeModel)
		{
			return false;
		}

		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			// A null node gets image 0 without reaching the base model.
			int returnValue = 0;
			if (anodeModel != null) {
				FlexTableManagerTreeEditorModel.FlexTableTreeNodeType nodeType =
					(FlexTableManagerTreeEditorModel.FlexTableTreeNodeType)anodeModel.Type;

				if (nodeType == FlexTableManagerTreeEditorModel.FlexTableTreeNodeType.Element) {
					// The casts need Element nodes to be FlexTableElementTreeNodeModel over a
					// FlexTableManagerElement, or they throw InvalidCastException. For example,
					// with id 3, a table of type 7 gets 5, and one of type 3 gets the base image.
					if (((FlexTableManagerElement)((FlexTableElementTreeNodeModel)anodeModel).FlexTableManagerElement).GetTableType() != m_elementTypeId &&
						m_elementTypeId != -1) {
						returnValue = 5;
					}
					else {
						returnValue = base.GetIndexOfImage(anodeModel);
					}
				}
				else {
					returnValue = base.GetIndexOfImage(anodeModel);
				}

			}

			return returnValue;
		}

		/// <summary>
		/// This goes together with AllowDrop returning false.
		/// </summary>
		public override Boolean SupportsDragDrop
		{
			get
			{
				return false;
			}
		}
	}
}
