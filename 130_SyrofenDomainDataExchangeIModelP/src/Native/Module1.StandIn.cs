// Stand-in for the CAD host's (MicroStation's) MDL functions and native records that this plug-in
// calls from inside the publishing engine; the host can't be had here. There is no host: no design
// file is exchanged (mdlSystem_exchangeDesignFile answers a non-zero status), no view is turned on,
// fitted or redrawn, the colour palette is empty, no cell library holds a cell and no reference is
// attached. The element builders make element descriptors in memory holding the geometry, level and
// symbology they were given (the host would make its MSElementDescr records), handed out as handles.
// The active model has the host's default V8 seed resolution (10000 UORs per master unit, master and
// storage units alike).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("130_SyrofenDomainDataExchangeIModelP.Tests")]

/// <summary>The host's list of model references (opaque here).</summary>
public struct DgnModelRefList { }

/// <summary>The host's RGB colour record.</summary>
public struct rgbColorDef
{
    public byte rgbRed;
    public byte rgbGreen;
    public byte rgbBlue;
}

/// <summary>The host's colour descriptor (opaque here: the palette is empty).</summary>
public struct colordescr { }

/// <summary>An element descriptor made by the stand-in's element builders.</summary>
internal class ElementDescrStandIn
{
    public int Type;
    public List<double[]> Points = new List<double[]>();
    public List<ElementDescrStandIn> Components = new List<ElementDescrStandIn>();
    public double BaseRadius;
    public double TopRadius;
    public string CellName;
    public double Scale = 1.0;
    public uint LevelId;
    public uint Color;
    public uint Weight;
    public int Style;
}

internal static unsafe class Module1
{
    // The host's element types.
    internal const int CELL_HEADER_ELM = 2;
    internal const int LINE_ELM = 3;
    internal const int LINE_STRING_ELM = 4;
    internal const int SHAPE_ELM = 6;
    internal const int CONE_ELM = 23;
    internal const int SURFACE_ELM = 18;

    /// <summary>The host's "no design file/host" status.</summary>
    internal const int MDLERR_NOHOST = -1;

    internal const double UorPerMaster = 10000.0;
    internal const uint DefaultLevelId = 64;

    internal static readonly List<string> AttachedCellLibraries = new List<string>();
    internal static readonly List<string> AttachedReferences = new List<string>();

    /// <summary>Would make the named design file the host's active one; there is no host.</summary>
    internal static int mdlSystem_exchangeDesignFile(sbyte* fileName, int mode)
    {
        return MDLERR_NOHOST;
    }

    internal static int mdlView_turnOn(int view) { return MDLERR_NOHOST; }
    internal static int mdlView_fit(int view, DgnModelRefList* modelRefs) { return MDLERR_NOHOST; }
    internal static int mdlView_updateSingle(int view) { return MDLERR_NOHOST; }

    /// <summary>The colour palette of the active file: empty without the host.</summary>
    internal static colordescr* mdlColorPal_getColorDescr(int modelRef, int colorIndex) { return null; }
    internal static int mdlColorDescr_getRgb(rgbColorDef* rgb, colordescr* descr) { return MDLERR_NOHOST; }

    internal static double mdlModelRef_getUorPerMaster() { return UorPerMaster; }
    internal static double mdlModelRef_getUorPerStorage() { return UorPerMaster; }
    /// <summary>No design file is open here: the host's default model is 2D.</summary>
    internal static bool mdlModelRef_is3D() { return false; }
    internal static uint mdlLevel_getActive() { return DefaultLevelId; }

    /// <summary>Records the cell library; the stand-in reads no cells from it.</summary>
    internal static int mdlCell_attachLibrary(string fileName)
    {
        AttachedCellLibraries.Add(fileName);
        return 0;
    }

    /// <summary>No cell library here holds a cell.</summary>
    internal static bool mdlCell_existsInLibrary(string cellName) { return false; }

    internal static int mdlRefFile_attach(string fileName, double originX, double originY, double scale)
    {
        AttachedReferences.Add(fileName);
        return 0;
    }

    internal static IntPtr NewElement(ElementDescrStandIn element)
    {
        return GCHandle.ToIntPtr(GCHandle.Alloc(element));
    }

    internal static ElementDescrStandIn GetElement(IntPtr handle)
    {
        return (ElementDescrStandIn)GCHandle.FromIntPtr(handle).Target;
    }

    internal static void mdlElmdscr_freeAll(IntPtr handle)
    {
        if (handle != IntPtr.Zero)
            GCHandle.FromIntPtr(handle).Free();
    }

    private static ElementDescrStandIn WithPoints(int type, double[] xs, double[] ys, double[] zs)
    {
        var e = new ElementDescrStandIn { Type = type, LevelId = DefaultLevelId };
        for (int i = 0; i < xs.Length; i++)
            e.Points.Add(new[] { xs[i], ys[i], zs[i] });
        return e;
    }

    internal static IntPtr mdlLine_create(double x, double y, double z)
    {
        return NewElement(WithPoints(LINE_ELM, new[] { x, x }, new[] { y, y }, new[] { z, z }));
    }

    internal static IntPtr mdlLineString_create(double[] xs, double[] ys, double[] zs)
    {
        return NewElement(WithPoints(LINE_STRING_ELM, xs, ys, zs));
    }

    internal static IntPtr mdlShape_create(double[] xs, double[] ys, double[] zs)
    {
        return NewElement(WithPoints(SHAPE_ELM, xs, ys, zs));
    }

    internal static IntPtr mdlCone_create(double baseRadius, double topRadius, double[] baseCenter, double[] topCenter)
    {
        var e = new ElementDescrStandIn { Type = CONE_ELM, BaseRadius = baseRadius, TopRadius = topRadius, LevelId = DefaultLevelId };
        e.Points.Add(baseCenter);
        e.Points.Add(topCenter);
        return NewElement(e);
    }

    /// <summary>A named cell (or group) holding the given elements, which it takes over.</summary>
    internal static IntPtr mdlCell_create(string cellName, IList<IntPtr> components)
    {
        var cell = new ElementDescrStandIn { Type = CELL_HEADER_ELM, CellName = cellName, LevelId = DefaultLevelId };
        foreach (IntPtr c in components)
        {
            cell.Components.Add(GetElement(c));
            mdlElmdscr_freeAll(c);
        }
        return NewElement(cell);
    }

    internal static IntPtr mdlCell_placeCell(string cellName, double x, double y, double z, double scale)
    {
        var cell = new ElementDescrStandIn { Type = CELL_HEADER_ELM, CellName = cellName, Scale = scale, LevelId = DefaultLevelId };
        cell.Points.Add(new[] { x, y, z });
        return NewElement(cell);
    }

    /// <summary>A profile swept along a path: a surface holding the profile and the path.</summary>
    internal static IntPtr mdlSurface_extrudeAlongPath(IntPtr profile, IntPtr path)
    {
        var surface = new ElementDescrStandIn { Type = SURFACE_ELM, LevelId = DefaultLevelId };
        surface.Components.Add(GetElement(profile));
        surface.Components.Add(GetElement(path));
        mdlElmdscr_freeAll(profile);
        mdlElmdscr_freeAll(path);
        return NewElement(surface);
    }

    internal static void mdlElement_setLevel(IntPtr handle, uint levelId)
    {
        GetElement(handle).LevelId = levelId;
    }

    internal static void mdlElement_setSymbology(IntPtr handle, uint color, uint weight, int style)
    {
        ElementDescrStandIn e = GetElement(handle);
        e.Color = color;
        e.Weight = weight;
        e.Style = style;
    }
}
