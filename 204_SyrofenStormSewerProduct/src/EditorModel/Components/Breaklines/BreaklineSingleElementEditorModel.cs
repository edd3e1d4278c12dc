/*
 * Edit model for a single breakline element that exposes only its ID and Label. Each is an
 * ObjectAttributeModel over the element with a disconnected attribute definition created on
 * demand, and ElementProperties lists the same two names. The constructor keeps the data set,
 * project, feature manager and application model passed in alongside the element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Breaklines
{
    public class BreaklineSingleElementEditorModel : SingleElementEditorModelBase
    {
        private IProject m_project;
        private IDomainDataSet m_domainDataSet;
        private IFeatureManager m_featureManager;
        private IApplicationModel m_applicationModel;

        #region Constructors...

        public BreaklineSingleElementEditorModel(NumericPresentationManager npm, object element, IDomainDataSet domainDataSet, IProject project,
                                                  IFeatureManager featureManager, IApplicationModel applicationModel)
            : base("BreaklineSingleElementEditorModel", npm, element)
        {
            m_domainDataSet = domainDataSet;
            m_project = project;
            m_featureManager = featureManager;
            m_applicationModel = applicationModel;
        }
        #endregion

        #region Public Properties...

        /// <summary>
        /// Casts the held element, so reading this throws InvalidCastException when the element is
        /// not a BreaklinePolyline3DElement.
        /// </summary>
        public BreaklinePolyline3DElement BreaklineElement
        {
            get
            {
                return (BreaklinePolyline3DElement)Element;
            }
        }

        #endregion

        #region SingleElementEditorModelBase Members

        protected override void InitializeFieldDefinitions()
        {
            //Id
            IField field = new ObjectAttributeModel(NewIDAttributeDefinition(), Element, "ID"); //Id.
            // The field's own name is used as the definition name, so the definitions are found as
            // ID and Label.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            //Label
            field = new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        protected override String[] ElementProperties
        {
            get { return new String[] { "ID", "Label" };}
        }
        #endregion

        /// <summary>
        /// A new definition is built on each call: a string attribute with no unit and no choice
        /// validation, whose last argument is the localized NewBreakline text.
        /// </summary>
        IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "Label", String.Empty, null, TextManager.Current["NewBreakline"]);
        }

        IAttributeDefinition NewIDAttributeDefinition()
        {
            // The ID attribute is an int with no unit or choice validation, and its last argument
            // is 0.
            return new DisconnectedAttributeDefinition("ID", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ID", String.Empty, null, 0);
        }
    }
}
