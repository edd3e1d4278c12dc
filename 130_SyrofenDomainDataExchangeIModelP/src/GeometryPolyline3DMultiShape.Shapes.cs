/*
 * Builds a link's solid by sweeping one cross section along its path.
 * NewShapeWithThicknessPolyline3D converts the points to UORs and gets one elevation per point
 * from the start and stop elevations. It lets the delegate passed in, such as NewRectangularShape
 * or NewTrapezoidShape, draw the section at the first point, then sweeps that section along a line
 * string through all the points. Both section builders place their corners through NewSection.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The half of GeometryPolyline3DMultiShape that draws the section at the link's start (a
    // rectangle of the rise and span, or a trapezoid of the rise, bottom width and side slopes, its
    // bottom at the invert) swept along the link's path.
    public abstract partial class GeometryPolyline3DMultiShape
    {
        /// <summary>
        /// The extrude call takes over both the profile and the path; the shown Module1 frees both
        /// handles, so neither may be used afterwards.
        /// </summary>
        protected IntPtr NewShapeWithThicknessPolyline3D(DataTransformationContext context, GeometryPoint[] sourcePoints, CreateShapeDelegate createShape)
        {
            double startElevation = 0.0, stopElevation = 0.0;
            GetStartStopElevationsInUors(context, ref startElevation, ref stopElevation);
            GeometryPoint[] pnts = new GeometryPoint[sourcePoints.Length];
            for (int i = 0; i < pnts.Length; ++i)
            {
                pnts[i] = ConvertToUors(sourcePoints[i]);
            }
            double[] zValues = GetExtrapolatedElevations(pnts, startElevation, stopElevation);
            // The section sits at the first converted point and its elevation, so its bottom is at
            // the start invert.
            IntPtr profile = createShape(context, pnts[0], zValues[0]);
            IntPtr path = NewLineString(pnts, zValues, context.OldElementID);
            return OnLevel(Module1.mdlSurface_extrudeAlongPath(profile, path));
        }

        protected IntPtr NewRectangularShape(DataTransformationContext context, GeometryPoint origin, double z)
        {
            double rise = 0.0, span = 0.0;
            GetRiseSpan(context, ref rise, ref span);
            // For example, span 2 and rise 1 in UORs give X offsets -1, 1, 1, -1, -1 at Z values
            // z, z, z+1, z+1, z.
            double halfSpan = ConvertToUors(span) * 0.5;
            double top = z + ConvertToUors(rise);
            return NewSection(origin,
                new double[] { -halfSpan, halfSpan, halfSpan, -halfSpan, -halfSpan },
                new double[] { z, z, top, top, z });
        }

        protected IntPtr NewTrapezoidShape(DataTransformationContext context, GeometryPoint origin, double z)
        {
            double rise = 0.0, bottomWidth = 0.0, leftSlope = 0.0, rightSlope = 0.0;
            GetTrapezoidParams(context, ref rise, ref bottomWidth, ref leftSlope, ref rightSlope);
            // Each slope is horizontal run per unit of rise, so each top corner moves out by
            // height times its slope. Bottom width 4, rise 2, left slope 1 and right slope 0.5
            // give offsets -2, 2, 3, -4, -2.
            double halfWidth = ConvertToUors(bottomWidth) * 0.5;
            double height = ConvertToUors(rise);
            return NewSection(origin,
                new double[] { -halfWidth, halfWidth, halfWidth + height * rightSlope, -halfWidth - height * leftSlope, -halfWidth },
                new double[] { z, z, z + height, z + height, z });
        }

        /// <summary>A closed section in the vertical plane through the origin, across X.</summary>
        private IntPtr NewSection(GeometryPoint origin, double[] offsets, double[] zs)
        {
            // Y stays at the origin's, so the section lies in the plane through the origin across
            // X whatever direction the path takes.
            double[] xs = new double[offsets.Length];
            double[] ys = new double[offsets.Length];
            for (int i = 0; i < offsets.Length; i++)
            {
                xs[i] = origin.X + offsets[i];
                ys[i] = origin.Y;
            }
            // The section is not put on the level here; only the swept result gets it through
            // OnLevel.
            return Module1.mdlShape_create(xs, ys, zs);
        }
    }
}
