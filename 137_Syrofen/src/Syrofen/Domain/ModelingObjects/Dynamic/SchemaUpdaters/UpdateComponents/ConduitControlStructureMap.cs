/*
 * Updates conduit control structure support elements, built with 9 and 9. SetData reads
 * _ControlStructureList, which only InitializeFields sets inside RunPostUpdate, so that field must
 * be fetched before SetData runs. For each source element with a non-empty list, every row gets a
 * fresh Guid. Rows whose control structure value is 1 also copy the weir coefficient into the side
 * weir coefficient. The edited list is then written back.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Conduit Support Element Updater--controlStructure.
    /// </summary>
    public class ConduitControlStructureMap : SupportElementMap
    {
        #region Private Fields

        /// <summary>
        /// Assigned only by InitializeFields, which runs at the start of RunPostUpdate.
        /// </summary>
        IEditField _ControlStructureList;
        #endregion

        #region Constructors: Public

        /// <summary>
        /// Constructor: Initializes the file map.
        /// </summary>
        public ConduitControlStructureMap()
            : base(9, 9, MapMethod.OverrideElement)
        {
        }

        #endregion

        #region  Public

        /// <summary>
        /// Executes the post-update process of the file map.
        /// </summary>
        /// <param name="dataSet">File map data set.</param>
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Fetched before the base post-update call, so the field is set by the time later
            // steps read it.
            InitializeFields(dataSet);
            base.RunPostUpdate(dataSet);
        }
        #endregion

        #region Helpers

        private void InitializeFields(IDomainDataSet dataSet)
        {
            _ControlStructureList = dataSet.FieldManager.SupportElementField(@"ConduitControlStructureList", 9) as IEditField;
        }
        #endregion

        #region SupportElementMap Methods

        protected override void SetData()
        {
            // The base copy runs first; the row fixes below then work on its result.
            base.SetData();
            foreach (int eltID in SourceIDs)
            {
                ICollectionFieldListManager oList = (ICollectionFieldListManager)(_ControlStructureList).GetValue(eltID);  
                 // An element with an empty list is skipped and not written back.
                 int listCount = oList.Count;
                if (listCount > 0)
                {

                    IEditField guidlFld = oList.Field(@"ConduitControlStructureList_Guid") as IEditField;
                    IField controlStrucFld = oList.Field(@"CsControlStructure");
                    IField csWeirCoeffFld = oList.Field(@"CsWeirStructureType_CsWeirCoefficient");
                    IEditField sideWeirCoeffFld = oList.Field(@"CsWeirStructureType_CsSideWeirCoefficient") as IEditField;
                    
                    for (int i = 0; i < listCount; i++)
                    {
                        guidlFld.SetValue(i, System.Guid.NewGuid().ToString());
                        int controlStrucEnum = (int) controlStrucFld.GetValue(i);
                        // Only rows with value 1 get the side weir coefficient; the weir
                        // coefficient is cast straight to double, so it must hold a non-null
                        // double.
                        if (controlStrucEnum == 1)
                        {
                            // sidewier coeff = weir coeff
                            double csWeirCoeffValue = (double)csWeirCoeffFld.GetValue(i);
                            sideWeirCoeffFld.SetValue(i, csWeirCoeffValue);
                        }
                    }
                    // The whole list is written back even when only Guids changed.
                    _ControlStructureList.SetValue(eltID, oList);
                }
            }
        }
        #endregion
    }
}
