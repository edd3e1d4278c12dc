/*
 * Property grid model for a background layer folder that exposes a single field: the folder label,
 * set read-only. InitializeFieldDefinitions builds that field from the supported attribute map.
 * FilteredFieldDefinitions fetches it by the same name for the grid and marks it read-only again.
 * The type converter attribute lets the grid present the model through
 * ElementEditorModelTypeConverter.
 */
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Components;
using System.ComponentModel;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Adapting
{
    [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class BackgroundLayerFolderDefinitionPropertyEditorModel : DisconnectedObjectEditorModelBase,
                                                                Syrofen.Framework.Adapting.IPropertyGridEditorModel
    {
        object[] arguments = null;
        NumericFormatter m_backgroundLayerUnit = null;
        IApplicationModel m_applicationModel = null;

        public BackgroundLayerFolderDefinitionPropertyEditorModel(string astringName, Syrofen.Framework.Manager.IObjectListManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm,
                                                            Syrofen.Support.Units.NumericFormatter backgroundLayerUnit, int position, Syrofen.Framework.Application.IApplicationModel applicationModel)
            : base(astringName, amanager, anpm)
        {
            // Position records which element of the list this grid edits; the unit formatter and
            // application model are stored next to it.
            Position = position;
            m_backgroundLayerUnit = backgroundLayerUnit;
            m_applicationModel = applicationModel;
        }

        #region IPropertyGridEditorModel Members

        public void UpdateElementID(int id)
        {

        }

        protected override object[] NewElementArguments()
        {
            // Hands back the arguments field unchanged; within this class that field keeps its
            // initial null.
            return arguments;
        }

        protected override object AddNewElement(object[] aarrayArgs)
        {
            // Passes straight through to the base, so element creation behaves as it does there.
            return base.AddNewElement(aarrayArgs);
        }

        #endregion

        #region FieldDefinitions

        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();

            Hashtable lhashAttributes = SupportedAttributeMap();
            IField lifieldData = null;
            IFieldDefinition lifd = null;

            // The attribute map is keyed by field name, and the label is fetched by its qualified
            // name; a missing name yields null from the Hashtable.
            lifieldData = ((IField)lhashAttributes["BackgroundLayerFolderData.Label"]);
            lifd = FieldDefinition.NewFieldDefinition(this, lifieldData);
            ((FieldDefinitionBase)lifd).ReadOnly = true;
            FieldDefinitions.Add(lifd);
        }

        public IList FilteredFieldDefinitions()
        {
            IList fields = new ArrayList();
            // Fetches the definition built in InitializeFieldDefinitions; the cast assumes it is a
            // FieldDefinition.
            fields.Add(FieldDefinitionNamed("BackgroundLayerFolderData.Label"));
            ((Syrofen.Framework.Adapting.FieldDefinition)fields[fields.Count - 1]).ReadOnly = true;

            return fields;
        }

        #endregion
    }
}
