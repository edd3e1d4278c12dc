using System;
using System.Collections;

namespace Syrofen.Support.Support
{
   /// <summary>
   /// Orders points by a single coordinate, for non-generic sorts that take an IComparer.
   /// </summary>
   public class GeometryPoint3DComparer : IComparer
   {
      public enum CompareType
      {
         IncreasingX,
         IncreasingY,
      }

      CompareType m_compareType;

      /// <summary>
      /// Creates a comparer using the specified comparison type.
      /// </summary>
      /// <param name="compareType">The coordinate by which points are ordered.</param>
      public GeometryPoint3DComparer(CompareType compareType)
      {
         m_compareType = compareType;
      }

      /// <summary>
      /// Compares two objects.
      /// </summary>
      /// <returns>-1 if x is less than y, 0 if x is equal to y, and 1 if x is greater than y.</returns>
      public int Compare(
         object x,
         object y)
      {
         // Both arguments must be GeometryPoint3D; other types throw InvalidCastException.
         GeometryPoint3D x1 = (GeometryPoint3D)x;
         GeometryPoint3D y1 = (GeometryPoint3D)y;

         switch (m_compareType)
         {
            case CompareType.IncreasingY:
               // Math.Sign reduces the difference to -1, 0 or 1; points with equal Y compare equal
               // whatever their X.
               return Math.Sign(x1.Y - y1.Y);
            case CompareType.IncreasingX:
            // An unrecognised CompareType value falls through to ordering by X.
            default:
               return Math.Sign(x1.X - y1.X);
         }
      }
   }
}
