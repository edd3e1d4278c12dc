/*
 * Shared base for gravity node maps that extends the base node setup by copying the invert
 * elevation on the physical alternator.
 */
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class GravityNodeMap : BaseNodeMap
    {
        #region Constructor
 
        public GravityNodeMap(int sourceElementType, int elementType, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(sourceElementType, elementType, dataSetType, progressIndicator, preNanjingDataSet)
        {
        }
        #endregion
 
        #region Overrides
 
        protected override void InitializeAlternators()
        {
            // The base call comes first; PhysAlter is used only after it.
            base.InitializeAlternators();

            PhysAlter.AddFieldMap("Physical_InvertElevation");
        }
        #endregion
    }
}
