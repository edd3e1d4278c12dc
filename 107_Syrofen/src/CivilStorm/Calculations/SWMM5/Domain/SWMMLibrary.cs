/*
 * Reads and writes binary map files holding four int-to-int tables: node, link, catchment and
 * element codes. A file starts with a 16-byte header of four Int32 version parts. Each table
 * follows as an Int32 count and then that many key/value Int32 pairs. SWMMLibrary only forwards
 * calls to SwmmNetworkMapReaderWriter. Because the writer and reader walk the tables in the same
 * fixed order, that order must be kept in both.
 */
using System;
using System.Collections;
using System.IO;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	/// <summary>
	/// Library for reading SWMM5 map files.
	/// </summary>
	public class SWMMLibrary
	{
      /// <summary>
      /// Reads all four tables but hands back only the catchment map.
      /// </summary>
      public static void LoadMapFile(string astringMapFilename, out IDictionary catchmentMap)
      {
         IDictionary nodeMap;
         IDictionary linkMap;
         IDictionary elementCodes;

         LoadMapFile(astringMapFilename, out nodeMap, out linkMap, out catchmentMap, out elementCodes); 
      }

      public static void LoadMapFile(string astringMapFilename, out IDictionary nodeMap, 
         out IDictionary linkMap, out IDictionary catchmentMap, out IDictionary elementCodes)
      {
         SwmmNetworkMapReaderWriter mapReadWriter = new SwmmNetworkMapReaderWriter();
        

         mapReadWriter.ReadMapFile(astringMapFilename, out nodeMap, out linkMap, out catchmentMap, out elementCodes);
      }

		private SWMMLibrary()
		{
		}
	}


   public class SwmmNetworkMapReaderWriter
   {
      /// <summary>
      /// Stored as the first four Int32 values of every written file.
      /// </summary>
      private Version _CurrentVersion = new Version(1, 0, 0, 0);

      public void WriteMapFile(string mapFileName, IDictionary nodeTable, IDictionary linkTable, IDictionary catchmentTable, IDictionary elementCodes)
      {
         using (FileStream fs = new FileStream(mapFileName, FileMode.Create, FileAccess.Write))
         using (BinaryWriter bw = new BinaryWriter(fs))
         {
            InitializeHeader(bw);

            // Table order must match ReadMapFile: nodes, links, catchments, element codes.
            WriteDictionary(bw, nodeTable);
            WriteDictionary(bw, linkTable);
            WriteDictionary(bw, catchmentTable);
            WriteDictionary(bw, elementCodes);

            bw.Flush();
         }
      }

      private void InitializeHeader(BinaryWriter bw)
      {
         bw.Write(_CurrentVersion.Major);
         bw.Write(_CurrentVersion.Minor);
         bw.Write(_CurrentVersion.Build);
         bw.Write(_CurrentVersion.Revision);
      }

      /// <summary>
      /// Each key and value is unboxed to int, so an entry of any other type throws; 3 entries take
      /// 4 + 3×8 = 28 bytes.
      /// </summary>
      private void WriteDictionary(BinaryWriter bw, IDictionary dict)
      {
         bw.Write(dict.Count);
         IDictionaryEnumerator enumerator = dict.GetEnumerator();
         while (enumerator.MoveNext())
         {
            bw.Write((int)enumerator.Key);
            bw.Write((int)enumerator.Value);
         }
      }

      public void ReadMapFile(string mapFileName, out IDictionary nodeMap, 
         out IDictionary linkMap, out IDictionary catchmentMap, out IDictionary elementCodes)
      {
         // Empty tables are returned when the file is absent, so callers never receive null maps.
         nodeMap = new Hashtable();
         linkMap = new Hashtable();
         catchmentMap = new Hashtable();
         elementCodes = new Hashtable();

         if (File.Exists(mapFileName))
         {
            using (FileStream fs = new FileStream(mapFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
               CheckHeader(br);
               nodeMap = LoadDictionary(br);
               linkMap = LoadDictionary(br);
               catchmentMap = LoadDictionary(br);
               elementCodes = LoadDictionary(br);
            }
         }
      }

      private void CheckHeader(BinaryReader br)
      {
         // Reads the four header parts in the order InitializeHeader wrote them; a file shorter
         // than 16 bytes throws EndOfStreamException here.
         Version fileVersion = new Version(br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32());

         if (!IsAcceptableVersion(fileVersion))
         {
            throw new NotSupportedException();
         }
      }

      private Hashtable LoadDictionary(BinaryReader br)
      {
         Hashtable dict = null;
         try
         {
            int rows = br.ReadInt32();
            // The stored count is used as the initial capacity.
            dict = new Hashtable(rows);

				for(int ctrRow = 0; ctrRow < rows; ctrRow++)
				{
					int user = br.ReadInt32();
					int swmm = br.ReadInt32();
					// A repeated key overwrites the earlier value instead of throwing.
					dict[user] = swmm;
				}
			}
         catch (EndOfStreamException)
         {
            dict = new Hashtable(0);
         }

         return dict;
      }

      private bool IsAcceptableVersion(Version fileVersion)
      {
         // Accepts every version, so the NotSupportedException in CheckHeader is not reached.
         return true;
      }
	}
}
