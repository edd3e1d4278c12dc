/*
 * Shared base for connection editor models: it passes a fixed model name and element-type value to
 * its own base, keeps the source adapter for subclasses, and adds the given data-source id as its
 * element before positioning on it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


namespace Syrofen.SCADA.Forms.EditorModel.Connections
{
	///////////////////////////////////////////////////////////////////////////////////////////
	#region Class ScadaConnectionEditorModelBase

	public abstract class ScadaConnectionEditorModelBase : ScadaEditorModelBase
	{
		#region Constructors

		public ScadaConnectionEditorModelBase(int dataSourceID, IModelingElementManager manager, IScadaSourceAdapter scadaSource, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project)
			: base("ScadaDataSource", 256, manager, npm, channel, undomanager, project)
		{
			// Stored before the id is added and positioning runs; subclasses reach the adapter
			// through ScadaSource, for example to reset its connection after a commit.
			ScadaSource = scadaSource;
			ElementIds.Add(dataSourceID);
			InitializePosition();
		}

		#endregion

		#region Class Property Implementation

		protected override void InitializeElementIds()
		{
			// Created empty here; the constructor then adds the data-source id.
			ElementIds = new HmIDCollection();
		}

		protected IScadaSourceAdapter ScadaSource { get; private set; }

		#endregion Class Property Implementation
	}

	#endregion
}
