/*
 * Reads fixed-size target pipe records in the oldest layout: pipe ID, maximum achieved velocity,
 * the event ID of that velocity and a satisfied flag. Each getter calls SeekToRecord and then
 * skips the fields before the one it wants. Fields this layout lacks are virtual and return 0 or
 * false here. Subclasses override them and extend the record.
 */
using System.Collections;
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public class TargetPipeFileSection : DynamicFileSection
	{
		/// <summary>
		/// Maps each pipe ID to its record position; it is built on first use.
		/// </summary>
		private IDictionary m_targetPipeIDs;

		/// <summary>
		/// The sizes of the record's fields as BinaryReader reads them.
		/// </summary>
		protected const int Int32Size = sizeof(int);
		protected const int SingleSize = sizeof(float);
		protected const int BooleanSize = sizeof(bool);

		public TargetPipeFileSection(int recordCount, long sectionOffset, BinaryReader binaryReader) : base(recordCount, sectionOffset, binaryReader)
		{
		}

		public int GetTargetPipeID(int index)
		{
			SeekToRecord(index);
			return Reader.ReadInt32();
		}

		public float GetMaxAchievedVelocity(int index)
		{
			SeekToRecord(index);
			// Skips the 4-byte pipe ID, so the velocity is read at offset 4.
			Stream.Seek(sizeof(int), SeekOrigin.Current);
			return Reader.ReadSingle();
		}

		public int GetMaxAchievedVelocityEventID(int index)
		{
			SeekToRecord(index);
			// Offset 8, after the ID and the velocity.
			Stream.Seek(sizeof(int) * 2, SeekOrigin.Current);
			return Reader.ReadInt32();
		}

		public bool GetIsVelocitySatisfied(int index)
		{
			SeekToRecord(index);
			// Offset 12; ReadBoolean consumes one byte.
			Stream.Seek(sizeof(int) * 3, SeekOrigin.Current);
			return Reader.ReadBoolean();
		}

		public bool ContainsTargetPipe(int id)
		{
			return TargetPipeIDs.Contains(id);
		}

		public int IndexOfTargetPipe(int id)
		{
			// A missing ID yields a null Hashtable entry, and unboxing null to int throws, so call
			// ContainsTargetPipe first.
			return (int)TargetPipeIDs[id];
		}

		public virtual float GetShearStressMaximumAchieved(int index)
		{
			return 0;
		}

		public virtual float GetBaseMaximumVelocity(int index)
		{
			return 0;
		}

		public virtual bool SatisfiesTargetShearStress(int index)
		{
			return false;
		}

		protected override long RecordSize
		{
			// 4 + 4 + 4 + 1 = 13 bytes, because the flag takes one byte.
			get { return sizeof(int) * 3 + 1; }
		}

		private IDictionary TargetPipeIDs
		{
			get 
			{
				if (m_targetPipeIDs == null)
				{
					m_targetPipeIDs = new Hashtable();
					// Reads every record once, and Hashtable.Add throws if two records share a
					// pipe ID.
					for (int i = 0; i < RecordCount; ++i)
					{
						m_targetPipeIDs.Add(GetTargetPipeID(i), i);
					}
				}

				return m_targetPipeIDs;
			}
		}
	}
}
