/*
 * Defines an abstract collection field definition that does everything its base does and also
 * carries a domain application model. The constructor passes every other argument straight to the
 * base and keeps only the application model, which derived definitions read through the public
 * property.
 */
namespace Syrofen.StormSewer.EditorModel.Collections
{
	using System;
	using System.Windows.Forms;
	
	using Syrofen.Domain;
	using Syrofen.Framework;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;
	
	public abstract class IrregularChannelStationElevationCollectionFieldDefinitionBase : CollectionDomainFieldDefinition
	{
		/// <summary>
		/// Set by the constructor and replaceable through the property setter, so it may be null if
		/// null is passed or assigned.
		/// </summary>
		private IDomainApplicationModel m_DomainApplicationModel;

		public IrregularChannelStationElevationCollectionFieldDefinitionBase(string acollectionEditorModelName, 
			Type acollectionEditorType,
			IElementEditorModel aeditormodel, 
			IDomainApplicationModel domainApplicationModel,
			NumericPresentationManager anpm, 
			IField afield,
			string aname, 
			CollectionEventArgs arguments) :
			base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, afield, aname, arguments)
		{
			m_DomainApplicationModel = domainApplicationModel;
		}

		/// <summary>
		/// Readable and writable, so a caller can swap the application model after construction
		/// without rebuilding the definition.
		/// </summary>
		public IDomainApplicationModel DomainApplicationModel
		{
			get { return m_DomainApplicationModel; }
			set { m_DomainApplicationModel = value; }
		}
	}
}
