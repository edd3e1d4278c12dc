/*
 * Write a small DXF drawing to a temporary folder, open it with AutoCADFile and read it as a
 * cursor. SetEntityType picks which kind of record to walk, MoveFirst, MoveNext and IsEOF step
 * through the records, and the Get calls read the current one. Counts and the extent are read
 * while the file is open, and CloseFile clears them. A second test checks that a DWG-named file
 * and a missing file both fail to open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.RealDWG;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.RealDWG.Tests
{
  // The model builder's CAD source (177) opens a drawing and walks its records by entity
  // type, reading layers, texts and points; the tests play it on a DXF file they make.
  public class AutoCADFileTests : IDisposable
  {
    private readonly string m_folder = Path.Combine(Path.GetTempPath(), "185_RealDWG_" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The drawing is DXF code and value pairs, one per line, where code 8 is the layer and 5 the
    /// handle. The ATTRIB follows its INSERT, and the VERTEX records follow their POLYLINE until
    /// SEQEND, so they belong to those entities. Flag 70 = 1 closes the LWPOLYLINE.
    /// </summary>
    private const string Drawing =
      "0\nSECTION\n2\nHEADER\n9\n$ACADVER\n1\nAC1015\n0\nENDSEC\n" +
      "0\nSECTION\n2\nENTITIES\n" +
      "0\nPOINT\n5\n1A\n8\nMH\n10\n100.0\n20\n200.0\n30\n12.5\n" +
      "0\nINSERT\n5\n1B\n8\nMH\n2\nManhole\n66\n1\n10\n110.0\n20\n205.0\n30\n13.0\n" +
      "0\nATTRIB\n8\nMH\n1\nM-2\n10\n0\n20\n0\n0\nSEQEND\n" +
      "0\nTEXT\n8\nLABELS\n10\n101.0\n20\n201.0\n40\n2.5\n1\nMH-1\n" +
      "0\nLINE\n5\n2A\n8\nPIPES\n62\n3\n10\n100.0\n20\n200.0\n30\n12.5\n11\n110.0\n21\n205.0\n31\n13.0\n" +
      "0\nLWPOLYLINE\n5\n2B\n8\nAREAS\n90\n4\n70\n1\n38\n5.0\n10\n0\n20\n0\n10\n50\n20\n0\n10\n50\n20\n40\n10\n0\n20\n40\n" +
      "0\nPOLYLINE\n5\n2C\n8\nPIPES\n66\n1\n70\n8\n10\n0\n20\n0\n30\n0\n" +
      "0\nVERTEX\n8\nPIPES\n10\n110.0\n20\n205.0\n30\n13.0\n0\nVERTEX\n8\nPIPES\n10\n120.0\n20\n215.0\n30\n14.0\n0\nSEQEND\n" +
      "0\nENDSEC\n0\nEOF\n";

    public AutoCADFileTests()
    {
      Directory.CreateDirectory(m_folder);
    }

    public void Dispose()
    {
      Directory.Delete(m_folder, true);
    }

    /// <summary>
    /// Each row is position:layer:handle:text, for example "1:MH:1B:Manhole". The walk leaves the
    /// cursor at the end, so callers call MoveFirst again before they read a record.
    /// </summary>
    private static List<string> Walk(AutoCADFile file, ACADEntityType type)
    {
      List<string> rows = new List<string>();
      file.SetEntityType(type);
      file.MoveFirst();
      while (!file.IsEOF())
      {
        rows.Add(file.GetPosition() + ":" + file.GetFieldValue("Layer") + ":" + file.GetFieldValue("Handle") + ":" + file.GetFieldValue("Text"));
        file.MoveNext();
      }
      return rows;
    }

    [Fact]
    public void OpensADxfDrawingAndWalksItsEntities()
    {
      string path = Path.Combine(m_folder, "network.dxf");
      File.WriteAllText(path, Drawing.Replace("\n", "\r\n"));

      using (AutoCADFile file = new AutoCADFile(false))
      {
        // This is set before OpenFile, so the closed polyline counts as the one polygon.
        file.TreatClosedPolylinesAsPolygons = true;
        Assert.True(file.OpenFile(path));
        Assert.True(file.IsOpen());
        Assert.Equal(2, file.PointCount);
        Assert.Equal(3, file.LineCount);
        Assert.Equal(1, file.PolygonCount);
        Assert.Equal(1, file.AnnotationCount);

        // Points: the block reference is a point whose text is its block name; its attribute is no entity.
        Assert.Equal(new[] { "0:MH:1A:", "1:MH:1B:Manhole" }, Walk(file, ACADEntityType.Point));
        file.MoveFirst();
        Assert.Equal(new GeometryPoint(100, 200), file.GetPointLocation());
        Assert.Equal(12.5, file.GetPointZ());
        Assert.False(file.GetIsBlockReference());
        file.MoveNext();
        Assert.True(file.GetIsBlockReference());
        Assert.Equal("Point", file.GetFieldValue("Entity"));

        // Lines: the line, the closed polyline (read as an area too) and the 3-D polyline.
        Assert.Equal(new[] { "0:PIPES:2A:", "1:AREAS:2B:", "2:PIPES:2C:" }, Walk(file, ACADEntityType.Polyline));
        file.MoveFirst();
        Assert.Equal(3, file.GetFieldValue("Color"));
        // The line has one part, made of its two endpoints in plan, and asking for a second part
        // gives null.
        Assert.Equal(new ArrayList { new GeometryPoint(100, 200), new GeometryPoint(110, 205) }, file.GetPartData(0));
        Assert.Null(file.GetPartData(1));
        file.MoveNext();
        file.MoveNext();
        // The 3-D polyline's part is its two vertices, and its elevation matches the first
        // vertex's Z of 13.0.
        Assert.Equal(new ArrayList { new GeometryPoint(110, 205), new GeometryPoint(120, 215) }, file.GetPartData(0));
        Assert.Equal(13.0, file.GetElevation());

        Assert.Equal(new[] { "0:AREAS:2B:" }, Walk(file, ACADEntityType.Area));
        file.MoveFirst();
        // The area keeps the polyline's four vertices and its code 38 elevation of 5.0.
        Assert.Equal(4, file.GetPartData(0).Count);
        Assert.Equal(5.0, file.GetFieldValue("Elevation"));

        Assert.Equal(new[] { "0:LABELS::MH-1" }, Walk(file, ACADEntityType.Text));
        file.MoveFirst();
        Assert.Equal(2.5, file.GetTextHeight());

        GeometryRectangle extent = file.Extent;
        // The extent spans every entity: 0,0 comes from the area and the polyline header, and
        // 120,215 from the last vertex.
        Assert.Equal(new GeometryRectangle(0, 0, 120, 215), extent);

        file.CloseFile();
        Assert.False(file.IsOpen());
        Assert.Equal(0, file.PointCount);
      }
    }

    [Fact]
    public void OpensNoDwgOrMissingFile()
    {
      string dwg = Path.Combine(m_folder, "network.dwg");
      // This is a file with a .dwg name and a few bytes, and OpenFile reports failure for it
      // instead of throwing.
      File.WriteAllBytes(dwg, new byte[] { (byte)'A', (byte)'C', (byte)'1', (byte)'0', (byte)'1', (byte)'5', 0, 0, 0, 1, 2, 3 });
      using (AutoCADFile file = new AutoCADFile())
      {
        Assert.False(file.OpenFile(dwg));
        Assert.False(file.IsOpen());
        Assert.False(file.OpenFile(Path.Combine(m_folder, "missing.dxf")));
        // After the failed opens the cursor is at its end, so a walk over it reads nothing.
        Assert.True(file.IsEOF());
      }
    }
  }
}
