/*
 * A pump station table editor that keeps a map from alternative type name to active alternative ID
 * for the IAlternativeTableEditorModel interface. Reading a name that was never set returns 0, and
 * setting a name only stores the value without changing any fields.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	public class IdahoPumpStationAlternativeEditorModel : IdahoPumpStationTableEditorModel, IAlternativeTableEditorModel
	{
		/// <summary>
		/// Absent keys count as alternative ID 0.
		/// </summary>
		private IDictionary alternativeIDsDictionary = new Hashtable();
		public IdahoPumpStationAlternativeEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundoManager,
			IDomainProject aprojectDomain, IGraphicalParentFormUIModel parentFormUIModel)
			: base(amanager, anpm, achannel, aundoManager, aprojectDomain, parentFormUIModel) { }

		#region IAlternativeTableEditorModel Members

		public int GetActiveAlternativeID(string alternativeTypeName)
		{
			if (alternativeIDsDictionary.Contains(alternativeTypeName))
			{
				return (int)alternativeIDsDictionary[alternativeTypeName];
			}
			return 0;
		}

		public void SetActiveAlternativeID(string alternativeTypeName, int alternativeID)
		{
			// Overwrites any earlier ID stored for this type name.
			alternativeIDsDictionary[alternativeTypeName] = alternativeID;
		}

		#endregion
	}
}
