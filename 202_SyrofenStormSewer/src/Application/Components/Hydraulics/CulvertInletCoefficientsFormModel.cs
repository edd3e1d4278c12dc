/*
 * Form model for editing culvert inlet coefficients. It lazily creates the list view control model
 * and reads and writes fields of that model's editor model by name. It uses the barrel shape field
 * to look up a culvert code category map, and writes a chosen code back into the culvert code
 * field.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Application.Components.Hydraulics
{
    public class CulvertInletCoefficientsFormModel : SyrofenFormModel
    {
        #region Constructors
        
        /// <summary>
        /// The element id is only stored for callers; this class does not pass it to the control
        /// model it creates.
        /// </summary>
        public CulvertInletCoefficientsFormModel(IApplicationModel aapplicationModel, int elementID) 
            : base("CulvertInletCoefficientsFormModel", aapplicationModel)
        {
            SelectedElementId = elementID;
        }
        #endregion //Constructors

        #region Methods
		//Clean up any resources being used.
        public override void Dispose()
        {
            if (m_controlModel != null) { m_controlModel.Dispose(); }
            m_controlModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Reads the current value of the BarrelShape field, casts it to the barrel shape enum and
        /// asks the lazily created code map for the matching category map.
        /// </summary>
        public SwmmCulvertCodeMap.SwmmCulvertCodeCategoryMap GetCulvertCodeCategoryMapForCurrentShape()
        {
            DomainFieldDefinition fieldDefinition = (DomainFieldDefinition)CulvertInletCoefficientsControlModel.CulvertInletCoefficientsListViewEditorModel.FieldDefinitionNamed("BarrelShape");
            CulvertInletCoefficientBarrelShapeEnum enumBarrelShape = (CulvertInletCoefficientBarrelShapeEnum)fieldDefinition.Value;
            return CulvertCodeMap.GetCategoryMapForShape(enumBarrelShape);
        }

        /// <summary>
        /// Writes the new code straight into the Value of the field definition; nothing is
        /// committed here.
        /// </summary>
        public void UpdateCulvertCode(int newCode)
        {
            DomainFieldDefinition fieldDefinition = (DomainFieldDefinition)CulvertInletCoefficientsControlModel.CulvertInletCoefficientsListViewEditorModel.FieldDefinitionNamed("CulvertInletCoefficients_SwmmCulvertCode");
            fieldDefinition.Value = newCode;
        }
        #endregion //Methods

        #region Properties

        public CulvertInletCoefficientsListViewControlModel CulvertInletCoefficientsControlModel
        {
            get
            {
                if (m_controlModel == null)
                {
                    m_controlModel = new CulvertInletCoefficientsListViewControlModel(DomainApplicationModel);
                }
                return m_controlModel;
            }
        }

        /// <summary>
        /// Built on first use and reused afterwards, so repeated shape lookups share one map.
        /// </summary>
        SwmmCulvertCodeMap CulvertCodeMap
        {
            get
            {
                if (_CulvertCodeMap == null)
                {
                    _CulvertCodeMap = new SwmmCulvertCodeMap();
                }
                return _CulvertCodeMap;
            }
        }



        public int SelectedElementId { get; set; }
        public bool OpenForSelection { get; set; }
        
        #endregion //Properties

        #region private
        SwmmCulvertCodeMap _CulvertCodeMap;
        private CulvertInletCoefficientsListViewControlModel m_controlModel;
        #endregion //private

    }
}
