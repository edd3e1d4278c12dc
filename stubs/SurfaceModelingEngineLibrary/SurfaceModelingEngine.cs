// Stand-in for the surface modeling engine (SurfaceModelingEngineLibrary.dll), the native TIN and
// contouring library behind Syrofen.SurfaceModeling. Its 20 entry points are exported by the small
// native library SurfaceModelingEngineLibrary.c, which hands each call on to the methods below
// (Register gives it their addresses). TINs and contours are kept by the ids their callers give.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SurfaceModelingEngineLibrary
{
    public static unsafe class SurfaceModelingEngine
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int NewIdFunction();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int IdFunction(int id);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int IdBufferFunction(int id, IntPtr buffer);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int CreateTinFunction(int tinID, IntPtr points, int numPoints);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int GetZFunction(int tinID, double x, double y, IntPtr z);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int CreateContourFunction(int contourID, int tinID, double startZ, double endZ, double incrementZ);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int CreateCatmullRomContourFunction(int contourID, int tinID, double startZ, double endZ, double incrementZ,
            double distanceFactor, double numberCurvePoints);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int LineFunction(int contourID, int contourLineIndex, IntPtr buffer);

        [DllImport("SurfaceModelingEngineLibrary.dll")]
        static extern void SurfaceModelingEngine_Register(IntPtr[] entryPoints, int count);

        static readonly object s_lock = new object();
        static readonly Dictionary<int, Tin> s_tins = new Dictionary<int, Tin>();
        static readonly Dictionary<int, Contour> s_contours = new Dictionary<int, Contour>();
        static int s_lastTinID;
        static int s_lastContourID;

        // Kept for as long as the native library may call them.
        static Delegate[] s_entryPoints;

        /// <summary>
        /// Called by the native library before its first call is handed on; the order is that of
        /// its table of entry points.
        /// </summary>
        public static void Register()
        {
            s_entryPoints = new Delegate[]
            {
                new NewIdFunction(GetNewTinID),
                new CreateTinFunction(CreateTin),
                new IdFunction(DeleteTin),
                new IdFunction(GetTinPointCount),
                new IdFunction(GetTinTriangleCount),
                new IdBufferFunction(GetTinPoints),
                new IdBufferFunction(GetTinTriangles),
                new GetZFunction(GetZFromTin),
                new NewIdFunction(GetNewContourID),
                new CreateContourFunction(CreateContour),
                new CreateCatmullRomContourFunction(CreateCatmullRomContour),
                new IdFunction(DeleteContour),
                new IdBufferFunction(GetNumberOfContourLines),
                new LineFunction(GetNumberOfPointsInContourLine),
                new IdBufferFunction(GetNumberOfPointsInAllContourLines),
                new IdBufferFunction(GetTotalNumberOfPointsInAllContourLines),
                new LineFunction(GetContourLinePoints),
                new IdBufferFunction(GetAllContourLinePoints),
                new LineFunction(GetContourLineLevel),
                new IdBufferFunction(GetAllContourLineLevels),
            };

            IntPtr[] addresses = new IntPtr[s_entryPoints.Length];
            for (int i = 0; i < addresses.Length; ++i)
            {
                addresses[i] = Marshal.GetFunctionPointerForDelegate(s_entryPoints[i]);
            }
            SurfaceModelingEngine_Register(addresses, addresses.Length);
        }

        #region Tin functions

        static int GetNewTinID()
        {
            lock (s_lock)
            {
                s_lastTinID = NextId(s_lastTinID, s_tins.Keys);
                return s_lastTinID;
            }
        }

        /// <summary>
        /// Replaces any TIN under tinID; false (and no TIN) when the points make no triangle.
        /// </summary>
        static int CreateTin(int tinID, IntPtr points, int numPoints)
        {
            TinPoint* source = (TinPoint*)points;
            List<TinPoint> list = new List<TinPoint>(numPoints);
            for (int i = 0; i < numPoints; ++i)
            {
                list.Add(source[i]);
            }

            Tin tin = Tin.Create(list);
            lock (s_lock)
            {
                s_tins.Remove(tinID);
                if (null == tin)
                {
                    return 0;
                }
                s_tins.Add(tinID, tin);
                return 1;
            }
        }

        static int DeleteTin(int tinID)
        {
            lock (s_lock)
            {
                return s_tins.Remove(tinID) ? 1 : 0;
            }
        }

        static int GetTinPointCount(int tinID)
        {
            Tin tin = FindTin(tinID);
            return (null == tin) ? 0 : tin.Points.Count;
        }

        static int GetTinTriangleCount(int tinID)
        {
            Tin tin = FindTin(tinID);
            return (null == tin) ? 0 : tin.Triangles.Count;
        }

        static int GetTinPoints(int tinID, IntPtr buffer)
        {
            Tin tin = FindTin(tinID);
            if (null == tin)
            {
                return 0;
            }

            TinPoint* target = (TinPoint*)buffer;
            for (int i = 0; i < tin.Points.Count; ++i)
            {
                target[i] = tin.Points[i];
            }
            return 1;
        }

        static int GetTinTriangles(int tinID, IntPtr buffer)
        {
            Tin tin = FindTin(tinID);
            if (null == tin)
            {
                return 0;
            }

            TinTriangle* target = (TinTriangle*)buffer;
            for (int t = 0; t < tin.Triangles.Count; ++t)
            {
                for (int k = 0; k < 3; ++k)
                {
                    target[t].PointIndices[k] = (uint)tin.Triangles[t][k];
                    int neighbour = tin.Neighbours[t][k];
                    target[t].AdjIndices[k] = (neighbour < 0) ? TinTriangle.NoTriangle : (uint)neighbour;
                }
                target[t].Status = 0;
            }
            return 1;
        }

        static int GetZFromTin(int tinID, double x, double y, IntPtr z)
        {
            Tin tin = FindTin(tinID);
            double value = 0.0;
            bool found = (null != tin) && tin.TryGetZ(x, y, out value);
            *(double*)z = value;
            return found ? 1 : 0;
        }

        #endregion

        #region Contour functions

        static int GetNewContourID()
        {
            lock (s_lock)
            {
                s_lastContourID = NextId(s_lastContourID, s_contours.Keys);
                return s_lastContourID;
            }
        }

        static int CreateContour(int contourID, int tinID, double startZ, double endZ, double incrementZ)
        {
            return CreateCatmullRomContour(contourID, tinID, startZ, endZ, incrementZ, 0.0, 0.0);
        }

        /// <summary>
        /// Replaces any contour under contourID; false without a TIN under tinID or with an
        /// increment that is not above zero.
        /// </summary>
        static int CreateCatmullRomContour(int contourID, int tinID, double startZ, double endZ, double incrementZ,
            double distanceFactor, double numberCurvePoints)
        {
            Tin tin = FindTin(tinID);
            Contour contour = (null == tin) ? null : Contour.Create(tin, startZ, endZ, incrementZ);
            if (null != contour)
            {
                contour.Smooth(distanceFactor, numberCurvePoints);
            }

            lock (s_lock)
            {
                s_contours.Remove(contourID);
                if (null == contour)
                {
                    return 0;
                }
                s_contours.Add(contourID, contour);
                return 1;
            }
        }

        static int DeleteContour(int contourID)
        {
            lock (s_lock)
            {
                return s_contours.Remove(contourID) ? 1 : 0;
            }
        }

        static int GetNumberOfContourLines(int contourID, IntPtr result)
        {
            Contour contour = FindContour(contourID);
            *(int*)result = (null == contour) ? 0 : contour.Lines.Count;
            return (null == contour) ? 0 : 1;
        }

        static int GetNumberOfPointsInContourLine(int contourID, int contourLineIndex, IntPtr result)
        {
            ContourLine line = FindLine(contourID, contourLineIndex);
            *(int*)result = (null == line) ? 0 : line.Points.Count;
            return (null == line) ? 0 : 1;
        }

        static int GetNumberOfPointsInAllContourLines(int contourID, IntPtr buffer)
        {
            Contour contour = FindContour(contourID);
            if (null == contour)
            {
                return 0;
            }

            int* target = (int*)buffer;
            for (int i = 0; i < contour.Lines.Count; ++i)
            {
                target[i] = contour.Lines[i].Points.Count;
            }
            return 1;
        }

        static int GetTotalNumberOfPointsInAllContourLines(int contourID, IntPtr result)
        {
            Contour contour = FindContour(contourID);
            int total = 0;
            if (null != contour)
            {
                foreach (ContourLine line in contour.Lines)
                {
                    total += line.Points.Count;
                }
            }
            *(int*)result = total;
            return (null == contour) ? 0 : 1;
        }

        static int GetContourLinePoints(int contourID, int contourLineIndex, IntPtr buffer)
        {
            ContourLine line = FindLine(contourID, contourLineIndex);
            if (null == line)
            {
                return 0;
            }

            ContourPoint* target = (ContourPoint*)buffer;
            for (int i = 0; i < line.Points.Count; ++i)
            {
                target[i] = line.Points[i];
            }
            return 1;
        }

        static int GetAllContourLinePoints(int contourID, IntPtr buffer)
        {
            Contour contour = FindContour(contourID);
            if (null == contour)
            {
                return 0;
            }

            ContourPoint* target = (ContourPoint*)buffer;
            foreach (ContourLine line in contour.Lines)
            {
                foreach (ContourPoint point in line.Points)
                {
                    *target++ = point;
                }
            }
            return 1;
        }

        static int GetContourLineLevel(int contourID, int contourLineIndex, IntPtr result)
        {
            ContourLine line = FindLine(contourID, contourLineIndex);
            *(int*)result = (null == line) ? 0 : line.Level;
            return (null == line) ? 0 : 1;
        }

        static int GetAllContourLineLevels(int contourID, IntPtr buffer)
        {
            Contour contour = FindContour(contourID);
            if (null == contour)
            {
                return 0;
            }

            int* target = (int*)buffer;
            for (int i = 0; i < contour.Lines.Count; ++i)
            {
                target[i] = contour.Lines[i].Level;
            }
            return 1;
        }

        #endregion

        static Tin FindTin(int tinID)
        {
            lock (s_lock)
            {
                Tin tin;
                return s_tins.TryGetValue(tinID, out tin) ? tin : null;
            }
        }

        static Contour FindContour(int contourID)
        {
            lock (s_lock)
            {
                Contour contour;
                return s_contours.TryGetValue(contourID, out contour) ? contour : null;
            }
        }

        static ContourLine FindLine(int contourID, int contourLineIndex)
        {
            Contour contour = FindContour(contourID);
            if (null == contour || contourLineIndex < 0 || contourLineIndex >= contour.Lines.Count)
            {
                return null;
            }
            return contour.Lines[contourLineIndex];
        }

        /// <summary>
        /// An id above the last one handed out and above every id in use (callers may also pick
        /// their own ids).
        /// </summary>
        static int NextId(int lastId, IEnumerable<int> idsInUse)
        {
            int id = lastId;
            foreach (int used in idsInUse)
            {
                id = Math.Max(id, used);
            }
            return id + 1;
        }
    }
}
