/*
 * Supplies a field definition for a collection editor and, on request, builds the table editor
 * model used to edit that collection. When a table model is requested, it looks up a
 * roughness-type binding field definition on its owning element editor model and passes that
 * definition to the new conduit table model. All other constructor arguments go straight to the
 * base class.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;

#endregion Using Directives

namespace Syrofen.StormSewer.EditorModel.Collections
{
	/// <summary>
	/// Used for the Pipe Channel Cross Section.
	/// </summary>
	public class ConduitIrregularChannelStationElevationCollectionFieldDefinition : IrregularChannelStationElevationCollectionFieldDefinitionBase
	{
		/// <summary>
		/// Name of the roughness-type field on the owning editor model; it is kept as a string and
		/// resolved only when a table model is built.
		/// </summary>
		private String m_strRoughnessTypeFieldName;


		/// <summary>
		/// Constructs a ConduitIrregularChannelStationElevationCollectionFieldDefinition.
		/// </summary>
		/// <param name="acollectionEditorModelName"></param>
		/// <param name="acollectionEditorType"></param>
		/// <param name="aeditormodel"></param>
		/// <param name="domainApplicationModel"></param>
		/// <param name="anpm"></param>
		/// <param name="afield"></param>
		/// <param name="aname"></param>
		/// <param name="arguments"></param>
		/// <param name="astrRoughnessTypeFieldName"></param>
		public ConduitIrregularChannelStationElevationCollectionFieldDefinition(String acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, IDomainApplicationModel domainApplicationModel, NumericPresentationManager anpm, IField afield, String aname, CollectionEventArgs arguments, String astrRoughnessTypeFieldName)
			: base(acollectionEditorModelName, acollectionEditorType, aeditormodel, domainApplicationModel, anpm, afield, aname, arguments)
		{
			m_strRoughnessTypeFieldName=astrRoughnessTypeFieldName;
		}

		
		#region Methods

		/// <summary>
		/// Casts EditorModel to ElementEditorModelBase and acollection to
		/// ICollectionFieldListManager, so an editor model or collection of any other type throws
		/// InvalidCastException here.
		/// </summary>
		protected override ITableEditorModel NewTableEditorModelFor(Object acollection)
		{
			// The lookup runs on every call, so each new table model gets the binding definition
			// the editor model holds at that moment.
			IBindingFieldDefinition aIBindingFieldDefinition = ((ElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed(m_strRoughnessTypeFieldName);
			
			return new ConduitIrregularChannelStationElevationCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, DomainApplicationModel, aIBindingFieldDefinition);
		}

		#endregion Methods

	}
}
