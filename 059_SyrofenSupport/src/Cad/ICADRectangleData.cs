/*
 * Exposes the read-only bounds of a CAD rectangle, both as separate edges, width and height and as
 * one GeometryRectangle value.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
   {
   public interface ICADRectangleData : ICADGeometryData
      {
      double         Left                    {get; }
      double         Right                   {get; }
      double         Top                     {get; }
      double         Bottom                  {get; }
      double         Width                   {get; }
      double         Height                  {get; }
      GeometryRectangle GeometryRectangle    {get; }
      }
   }
