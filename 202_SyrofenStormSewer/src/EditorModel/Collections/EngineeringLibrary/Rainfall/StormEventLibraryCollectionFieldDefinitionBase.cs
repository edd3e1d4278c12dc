using System;
using System.Windows.Forms;
using System.Collections;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// This is the base class for all the Storm Event Library collection editors
	/// This is the container for FIELDS not table editor models.
	/// </summary>
    public abstract class StormEventLibraryCollectionFieldDefinitionBase : CollectionDomainFieldDefinition
	{


		/// <summary>
		/// Fields of the rainfall curve, handed in by the caller. Stored by reference and never
		/// copied or checked for null.
		/// </summary>
		private IDictionary m_hashtableFields = null;


        #region Constructors (2)

        /// <summary>
        /// Constructor taking an explicit name for the field definition.
        /// </summary>
        /// <param name="aname"> The name of the field definition. </param>
        /// <param name="anpm"> The presentation manager used to format the displayed values. </param>
        /// <param name="anattribute"> This is used by input objects to retrieve and set values with the collection provider </param>
		public StormEventLibraryCollectionFieldDefinitionBase( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, string aname, IDictionary ahashtableFields) : base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname)
		{
			m_hashtableFields = ahashtableFields;
		}


        /// <summary>
        /// Constructor without an explicit name for the field definition.
        /// </summary>
        /// <param name="anpm"> The presentation manager used to format the displayed values. </param>
        /// <param name="anattribute"> This is used by input objects to retrieve and set values with the collection provider </param>
        public StormEventLibraryCollectionFieldDefinitionBase( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, IDictionary ahashtableFields ) : base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute )
        {
			m_hashtableFields = ahashtableFields;
        }

        #endregion Constructors 

		/// <summary>
		/// The caller's dictionary as given, so derived classes see any later changes made to it.
		/// </summary>
		protected IDictionary RainfallCurveFields
		{
			get
			{
				return m_hashtableFields;
			}

		}

	}
}
