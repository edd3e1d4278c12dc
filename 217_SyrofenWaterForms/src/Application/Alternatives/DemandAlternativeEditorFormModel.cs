using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Application.Alternatives
{
    /// <summary>
    /// Form model of the demand alternative editor (DemandAlternativeEditorForm).
    /// The form's tabs run junction, hydrant, tank, surge tank and customer; each tab's table is the
    /// water editor model factory's alternative table of its element type, wrapped as the record
    /// table of the demand alternative.
    /// </summary>
    public class DemandAlternativeEditorFormModel : WaterAlternativeRecordTableFormModelBase
    {
        // The element type of each of the form's tabs, in tab order.
        private static readonly DomainElementType[] TabElementTypes = new DomainElementType[]
        {
            DomainElementType.IdahoJunctionElementManager,
            DomainElementType.IdahoHydrantElementManager,
            DomainElementType.IdahoTankElementManager,
            DomainElementType.SurgeTank,
            DomainElementType.CustomerNodeElementManager
        };

        public DemandAlternativeEditorFormModel(AlternativesTreeEditorModel treeEditorModel, ITreeNodeModel treeNodeModel, string astringName, IApplicationModel amodel,
            IFeatureManager featureManager, ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : base(treeEditorModel, treeNodeModel, astringName, amodel, featureManager, zoomToElement, selectionInteraction, selectionSetInteraction)
        {
        }

        public DemandAlternativeEditorFormModel(string astringName, IApplicationModel amodel, IAlternative aalternative,
            IFeatureManager featureManager, ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : base(astringName, amodel, aalternative, featureManager, zoomToElement, selectionInteraction, selectionSetInteraction)
        {
        }

        public override int ElementTypeIDForIndex(int index)
        {
            return (int)TabElementTypes[index];
        }

        /// <summary>
        /// The model's data set has the element type and the type carries the demand alternative.
        /// </summary>
        public override bool SupportsElementType(DomainElementType elementType)
        {
            foreach (IDomainElementType domainElementType in DomainDataSet.DomainDataSetType().DomainElementTypes())
            {
                if (domainElementType.Id == (int)elementType)
                {
                    return domainElementType.SupportsAlternativeType(Alternative.AlternativeTypeID, true);
                }
            }
            return false;
        }

        /// <summary>
        /// The junctions' demand alternative holds a unit demand collection.
        /// </summary>
        public override bool SupportsUnitDemands
        {
            get
            {
                if (!SupportsElementType(DomainElementType.IdahoJunctionElementManager))
                {
                    return false;
                }
                FieldCollection fields = Alternative.AlternativeFields((int)DomainElementType.IdahoJunctionElementManager);
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].Name == "UnitDemandLoadCollection")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected override ITableEditorModel NewAlternativeTableEditorModel(IDomainElementManager domainElementManager, IDomainElementType domainElementType, IAlternative alternative)
        {
            return NewAlternativeTableEditorModelBasic(domainElementManager, alternative, domainElementType);
        }

        protected override ITableEditorModel NewAlternativeTableEditorModelBasic(IDomainElementManager domainElementManager, IAlternative alternative, IDomainElementType domainElementType)
        {
            IAlternativeTableEditorModel tableModel = (IAlternativeTableEditorModel)WaterEditorModelFactory.GetAlternativeTableEditorModel(domainElementType.Id);
            return NewWrapperedAlternativeTableEditorModel(tableModel, domainElementManager, alternative, domainElementType);
        }

        /// <summary>
        /// The demand alternative has no system record.
        /// </summary>
        protected override IEditorModel NewSystemRecordEditorModel(IAlternative aalternative)
        {
            return null;
        }
    }
}
