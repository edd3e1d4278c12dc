/*
 * Turns a 2D source point into a placed element. The point and an elevation are converted to UORs,
 * and then either a cell or a default node is placed, tagged with the element's old ID. Whether a
 * cell is used depends on a cell-name pointer held in CoTaskMem memory. Disposal frees that
 * memory, after which CellDefConfirmed reports false.
 */
namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    using Syrofen.Support.Support;
    using System;
    using System.Runtime.InteropServices;

    public partial class GeometryPoint2DDataTransformation : GeometryDataTransformationBase, IDisposable
    {
        private IntPtr m_cellName;
        private double m_cellSizeMultiplier;

        /// <summary>
        /// Default elevation is zero; subclasses override it to lift points off the base plane.
        /// </summary>
        protected virtual double GetElevation(DataTransformationContext context)
        {
            return 0.0;
        }

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            GeometryPoint sourcePoint = (GeometryPoint) sourceValue;
            GeometryPoint point = this.ConvertToUors(sourcePoint);
            // The elevation goes through the same UOR conversion as the point so both share one
            // unit system.
            double toElevation = this.ConvertToUors(this.GetElevation(context));
            if (this.CellDefConfirmed)
            {
                return this.PlaceCell(point, toElevation, context.OldElementID);
            }
            return this.PlaceDefaultNode(point, toElevation, context.OldElementID);
        }

        /// <summary>
        /// Both branches reach pvDisposeDisamble, so the cell-name memory is released whether
        /// disposal is explicit or not.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.pvDispose();
            }
            else
            {
                this.pvDisposeDisamble();
            }
        }

        private void pvDispose()
        {
            this.pvDisposeDisamble();
        }

        private void pvDisposeDisamble()
        {
            if (this.m_cellName != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(this.m_cellName);
                // Zeroing the pointer makes repeated disposal harmless and switches
                // CellDefConfirmed to false.
                this.m_cellName = IntPtr.Zero;
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected bool CellDefConfirmed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (this.m_cellName != IntPtr.Zero);
            }
        }

        protected double CellSizeMultiplier
        {
            get
            {
                return this.m_cellSizeMultiplier;
            }
        }

        protected IntPtr CellName
        {
            get
            {
                return this.m_cellName;
            }
        }
    }
}
