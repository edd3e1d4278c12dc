/*
 * Property-grid form of the flow-headloss curve library editor, bound to a single engineering
 * reference id. The constructor adds that id and then positions on it. The grid sees a chosen
 * subset of the inherited fields. Edit, new and remove all follow one read-only flag.
 */
using System.Collections.Generic;

using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using System.Collections;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class FlowHeadlossLibraryPropertyGridEditorModel : FlowHeadlossCurveLibraryEditorModel, IPropertyGridEditorModel
	{
		#region constructors and destructor

        public FlowHeadlossLibraryPropertyGridEditorModel(int referenceID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager,  IDomainProject project, IApplicationModel aapplicationModel, bool isReadOnly)
            : base(amanager, anpm, achannel, aundomanager, project, aapplicationModel, isReadOnly) 
        {
            // The id has to be in ElementIds before InitializePosition so there is an element to
            // position on.
            ElementIds.Add(referenceID);
            InitializePosition();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Order here sets display order. ElementID and the curve count field are left out of the
        /// grid.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList fieldDefinitions = new ArrayList();

            fieldDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            fieldDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            fieldDefinitions.Add(FieldDefinitionNamed("Label"));
            fieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            fieldDefinitions.Add(FieldDefinitionNamed("GenericFlowHeadlossCurve"));

            return fieldDefinitions;
        }

        #endregion
        
        #region public properties

        /// <summary>
        /// All three permissions are the inverse of the read-only flag, so new and remove are
        /// allowed whenever the model is writable.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return !IsReadOnly;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return !IsReadOnly;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return !IsReadOnly;
            }
        }

        #endregion

        #region protected methods

        protected override void InitializeElementIds()
        {
            // The id list starts empty; the constructor then adds the single reference id.
            ElementIds = new HmIDCollection();
        }

        #endregion
	}
}
