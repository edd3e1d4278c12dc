#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Units;
using System.Drawing.Drawing2D;
using System.Drawing;

#endregion

namespace Syrofen.StormSewer.Application
{
   /// <summary>
   /// Describes a cross-section plot as read-only data for a renderer. A plot has a title, axis
   /// units, key elevations and station and elevation arrays, and it holds a list of decorations.
   /// Each decoration carries a kind, a label, a loosely typed value, a color and a dash style.
   /// Neither interface declares a setter, so a consumer can read a plot through them but never
   /// change it. In the decoration kind enum, HorizontalLine is 0, so an unset kind reads as a
   /// horizontal line.
   /// </summary>
   public enum CrossSectionDecorationType
   {
      HorizontalLine,
      VerticalLine,
      Custom,
   }

   public interface ICrossSectionPlot
   {
      int Count
      {
         get;
      }

      string Title
      {
         get;
      }

      Unit XAxisUnit
      {
         get;
      }

      Unit YAxisUnit
      {
         get;
      }

      double RendatiaElevation
      {
         get;
      }

      double InvertElevation
      {
         get;
      }

      double GroundElevation
      {
         get;
      }

      /// <summary>
      /// Read as pairs with Elevations by index; the interface itself does not enforce equal
      /// lengths or a match with Count.
      /// </summary>
      double[] Stations
      {
         get;
      }

      double[] Elevations
      {
         get;
      }

      IList<ICrossSectionPlotDecoration> Decorations
      {
         get;
      }

      double MinStation
      {
         get;
      }

      double MaxStation
      {
         get;
      }

      double MaxDepth
      {
         get;
      }

      IUnitizedField GetStationField();
      IUnitizedField GetElevationField();
   }

   public interface ICrossSectionPlotDecoration
   {
      CrossSectionDecorationType DecorationType
      {
         get;
      }

      string DecorationLabel
      {
         get;
      }

      /// <summary>
      /// Typed as object, so the consumer must know the runtime type of the value and cast it.
      /// </summary>
      object Value
      {
         get;
      }

      Color DecorationColor
      {
         get;
      }

      DashStyle LineStyle
      {
         get;
      }
   }
}
