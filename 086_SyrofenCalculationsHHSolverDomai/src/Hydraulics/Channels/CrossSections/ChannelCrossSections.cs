using System;
using System.Collections.Generic;
using H = Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels.CrossSections;


namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections
{
    /// <summary>
    /// Interface for channel cross sections.
    /// </summary>
    public interface IChannelCrossSection : Syrofen.Calculations.HHSolver.Domain.IChannelCrossSection
    {
        /// <summary>
        /// Generates the cross section.
        /// </summary>
        /// <param name="channel">The channel.</param>
        void GenerateCrossSection(IChannel channel);
    }

    /// <summary>
    /// The base class for channel cross sections.
    /// </summary>
    public abstract class ChannelCrossSectionBase : List<ICrossSectionPoint>, IChannelCrossSection
    {
        /// <summary>
        /// Generate the cross section based upon the channel properties.
        /// </summary>
        /// <param name="channel">The channel for which to generate the cross section.</param>
        public abstract void GenerateCrossSection(IChannel channel);

        /// <summary>
        /// Adds the specified station and elevation to the channel cross section
        /// </summary>
        /// <param name="station">The horizontal value used to draw the channel cross section.</param>
        /// <param name="elevation">The vertical value used to draw the channel cross section.</param>
        protected new void Add(double station, double elevation)
        {
            base.Add(new CrossSectionPoint(station, elevation));
        }
    }

    /// <summary>
    /// Represents a circular open channel cross section
    /// </summary>
    public class CircularChannelCrossSection : ChannelCrossSectionBase
    {
        /// <summary>
        /// Constructor for Circular cross section type
        /// </summary>
        public CircularChannelCrossSection()
        {
        }

        /// <summary>
        /// Generates cross section points.
        /// </summary>
        /// <param name="channel">The circular channel.</param>
        public override void GenerateCrossSection(IChannel channel)
        {
            // The cast yields null for a channel that is not circular, so the Diameter access
            // below then throws; callers must pass the matching channel type.
            IChannelCircular circleChannel = channel as IChannelCircular;

            // A zero or negative diameter adds no points, leaving the list empty.
            if (circleChannel.Diameter > 0.0)
            {
                float radius = (float)(circleChannel.Diameter / 2.0);
                int numberPoints = 400;
                float station, elevation;
                float invert = (float)channel.Invert;
                // With 400 points the step is radius / 100, so each half of the circle gets about
                // 200 steps; for a 2.0 diameter the step is 0.01.
                float stepSize = radius / (numberPoints / 4);
                // The step is recomputed inline rather than taken from stepSize; float
                // accumulation can make x land just past radius, which skips the last point and is
                // why the closing point is added explicitly after the loop.
                for (float x = -radius; x <= radius; x = x + radius / (numberPoints / 4))
                {
                    if (x <= radius)
                    {
                        station = x;
                        // Upper semicircle: the positive root of r² - x² gives the height above
                        // the centre.
                        elevation = (float)Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(station, 2));
                        // Stations are shifted by radius so the section starts at 0; elevations
                        // are measured from the invert, so the centre sits at invert + radius.
                        Add(station + radius, invert + radius + elevation);
                    }
                }
                // Closes the upper arc at the right spring line, station 2r.
                Add(2 * radius, invert + radius);
                // Walks back right to left so the points trace a continuous outline; the strict >
                // stops before x = -radius, which the final Add supplies.
                for (float x = radius; x > -radius; x = x - radius / (numberPoints / 4))
                {
                    if (x <= radius)
                    {
                        station = x;
                        // Lower semicircle: the negative root places points below the centre,
                        // reaching the invert at station radius.
                        elevation = (float)(-Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(station, 2)));
                        Add(station + radius, invert + radius + elevation);
                    }
                }
                // Closes the outline at the left spring line, station 0.
                Add(0, invert + radius);
            }
        }
    }

    /// <summary>
    /// Represents an irregular open channel cross section.
    /// </summary>
    public class IrregularChannelCrossSection : ChannelCrossSectionBase
    {
        /// <summary>
        /// Constructor for Irregular cross section type
        /// </summary>
        public IrregularChannelCrossSection()
        {
        }

        /// <summary>
        /// Generates the cross section based upon the channel properties.
        /// </summary>
        /// <param name="channel">The irregular channel.</param>
        public override void GenerateCrossSection(IChannel channel)
        {
            // The cast yields null for a non-irregular channel, and the loop then throws.
            IChannelIrregular irrChannel = channel as IChannelIrregular;

            // Points are added in collection order, so the drawn outline follows the stored order;
            // an empty collection gives no points.
            for (int i = 0; i < irrChannel.IrregularChannelCollection.Count; i++)
            {
                double station = irrChannel.IrregularChannelCollection[i].Station;
                // Stored elevations are relative and are lifted by the channel invert.
                double elevation = irrChannel.IrregularChannelCollection[i].Elevation + irrChannel.Invert;
                Add(station, elevation);
            }
        }
    }

    /// <summary>
    /// Represents a parabolic open channel cross section 
    /// </summary>
    public class ParabolicChannelCrossSection : ChannelCrossSectionBase
    {
        /// <summary>
        /// Constructor for Parabolic cross section type
        /// </summary>
        public ParabolicChannelCrossSection()
        {
        }

        /// <summary>
        /// Generates the cross section based upon the channel properties.
        /// </summary>
        /// <param name="channel">The parabolic channel.</param>
        public override void GenerateCrossSection(IChannel channel)
        {
            // The cast yields null for a non-parabolic channel, and the property reads then throw.
            IChannelParabolic parabChannel = channel as IChannelParabolic;

            int numberPoints = 400;
            
            float height = (float)parabChannel.Rise; 
            float width = (float)parabChannel.Span;
            // Stations run from -span/2 to +span/2, centred on 0, unlike the other shapes, which
            // start at 0.
            float startstation = (float)(-width / 2.0);
            float endstation = (float)(width / 2.0);            
            float stepsize = (float)width / numberPoints;
            float station, elevation; 
            // The coefficient puts the edges at full rise: y = a·x², with a = rise / (span/2)².
            // For a 4.0 span and 2.0 rise, a = 0.5 and y at x = 2 is 2.0.
            float a = (float)(height / Math.Pow(width / 2.0, 2));
            // Float accumulation can leave the last x slightly past endstation and drop the final
            // edge point. A zero span makes the step 0, so no points are added.
            for (float x = startstation; stepsize > 0 && x <= endstation; x += stepsize)
            {
                station = x;
                elevation = (float)(a * Math.Pow(x, 2) + channel.Invert);
                Add(station, elevation);
            }
        }
    }

    /// <summary>
    /// Represents a rectangular open channel cross section
    /// </summary>
    public class RectangularChannelCrossSection : ChannelCrossSectionBase
    {
        /// <summary>
        /// Constructor for Rectangular cross section type
        /// </summary>
        public RectangularChannelCrossSection()
        {
        }

        /// <summary>
        /// Generates the cross section based upon the channel properties.
        /// </summary>
        /// <param name="channel">The rectangular channel.</param>
        public override void GenerateCrossSection(IChannel channel)
        {
            // The cast yields null for a non-rectangular channel, and the property reads then
            // throw.
            IChannelRectangular rectChannel = channel as IChannelRectangular;

            // Four points in order top-left, bottom-left, bottom-right, top-right trace an open U
            // from station 0 to the span.
            double station = 0.0;
            double elevation = rectChannel.Invert + rectChannel.Rise;
            Add(station, elevation);
            station = 0.0;
            elevation = rectChannel.Invert;
            Add(station, elevation);
            station = rectChannel.Span;
            elevation = rectChannel.Invert;
            Add(station, elevation);
            station = rectChannel.Span;
            elevation = rectChannel.Invert + rectChannel.Rise;
            Add(station, elevation);
        }
    }

    /// <summary>
    /// Represents a trapezoidal open channel cross section
    /// </summary>
    public class TrapezoidalChannelCrossSection : ChannelCrossSectionBase
    {
        /// <summary>
        /// Constructor for Trapezoidal cross section type
        /// </summary>
        public TrapezoidalChannelCrossSection()
        {
        }

        /// <summary>
        /// Generates the cross section based upon the channel properties.
        /// </summary>
        /// <param name="channel">The trapezoidal channel.</param>
        public override void GenerateCrossSection(IChannel channel)
        {
            // The cast yields null for a non-trapezoidal channel, and the property reads then
            // throw.
            IChannelTrapezoidal trapChannel = channel as IChannelTrapezoidal;

            double height = trapChannel.Rise;
            // The top width adds each side's horizontal run, rise × side slope. For bottom 4, rise
            // 2, slopes 3 and 2, the top width is 4 + 6 + 4 = 14.
            double width = trapChannel.BottomWidth + height * trapChannel.RightSideSlope + height * trapChannel.LeftSideSlope;
            
            double station = 0.0;
            double elevation = trapChannel.Invert + trapChannel.Rise;
            Add(station, elevation);
            // The left toe sits one horizontal run from station 0; with the values above it is at
            // 4, and the right toe is at 14 - 4 = 10, so the bottom spans 6.
            station = height * trapChannel.LeftSideSlope;
            elevation = trapChannel.Invert;
            Add(station, elevation);
            station = width - height * trapChannel.RightSideSlope;
            elevation = trapChannel.Invert;
            Add(station, elevation);
            station = width;
            elevation = trapChannel.Invert + trapChannel.Rise;
            Add(station, elevation);
        }
    }

}
