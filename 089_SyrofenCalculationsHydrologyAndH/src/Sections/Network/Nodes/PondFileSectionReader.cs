/*
 * Reads the pond section of a binary results file: a header and an index of pond IDs with record
 * offsets come first, then each getter pulls one field of a pond's record from a fixed byte
 * position. InitializeSection fills Offsets and the section size from the header at SectionOffset,
 * so it runs before anything that depends on them. Scalar fields come through GetValue,
 * GetInt32Value and GetBoolValue. The first four record slots hold positions of variable-length
 * tables, relative to SectionOffset, which the table getters follow with Seek on the shared
 * BinaryReader. Stored times are in seconds and are returned in hours, most of them rounded to
 * whole seconds first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Network;
using Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes;
using Syrofen.Support.Units;

using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Network;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Nodes
{
	public class PondFileSectionReader : FileSectionReaderBase, IPondFileSectionReader
	{
		/// <summary>
		/// Nothing is read from the stream here; Offsets starts empty and is filled only by
		/// InitializeSection.
		/// </summary>
		public PondFileSectionReader(long sectionOffset, BinaryReader reader)
			: base(OutputSectionType.Ponds, sectionOffset, reader)
		{
			Offsets = new List<KeyValuePair<int, long>>();
		}

		public override void InitializeSection()
		{
			// The header sits at the start of the section, so seeking first makes the read
			// independent of where the shared reader was left by an earlier call.
			Seek(SectionOffset);

			// The version value is read to step past its four bytes; the layout that follows is
			// read the same way whatever its value.
			int sectionVersion = Reader.ReadInt32();
			m_sectionSize = Reader.ReadInt64();

			// The header is 16 bytes: a 4-byte version, an 8-byte size and this 4-byte entry
			// count.
			int count = Reader.ReadInt32();

			// Each index entry is 12 bytes, a 4-byte pond ID then an 8-byte record offset; a count
			// of 3 gives a 36-byte index after the 16-byte header.
			for (int i = 0; i < count; i++)
			{
				int ID = Reader.ReadInt32();
				long offset = Reader.ReadInt64();
		
				// Entries keep file order, and a repeated ID is simply added again, since a list
				// of pairs does not check keys.
				Offsets.Add(new KeyValuePair<int, long>(ID, offset));
			}
        }
		#region Class Constants

		/// <summary>
		/// Stays 0 until InitializeSection reads it from the header; SectionSize reports this
		/// value.
		/// </summary>
		long m_sectionSize;

		/// <summary>
		/// Byte positions of fields within one pond's record. Slots 0 to 24 hold table offsets,
		/// read with GetOffsetValue and measured from SectionOffset; the rest are scalar fields,
		/// mostly 8 bytes apart.
		/// </summary>
		const long OFFSET_EVQ					= 0; // IList<IEVQTableRow>					table
		const long OFFSET_AVGINFILT				= 8;
		const long OFFSET_HEADDEPTHINFILT		= 16;
		const long OFFSET_DIVERSIONRATINGTBL	= 24;
		/// <summary>
		/// This flag takes a single byte, so the next field starts at 33 rather than 40, and each
		/// later offset up to 481 ends in 1 or 9.
		/// </summary>
		const long OFFSET_ISICPMPOND			= 32;
		const long OFFSET_TOTALPEAKFLOW			= 33;
		const long OFFSET_TOTALTIMETOPEAK		= 41;
		const long OFFSET_TOTALVOLUME			= 49;
		const long OFFSET_STARTINGVOLUME		= 57;
		const long OFFSET_ICPM_STARTINGVOLUME	= 65;
		const long OFFSET_ICPM_STARTINGWSELEVATION	= 73;
		const long OFFSET_ICPM_STARTINGOUTFLOW		= 81;
		const long OFFSET_ICPM_STARTINGINFILTRATION	= 89;
		const long OFFSET_TIMETOMAXIMUMSTORAGE		= 97;
		const long OFFSET_MAXIMUMELEVATION			= 105;
		const long OFFSET_MAXIMUMVOLUME				= 113;
		const long OFFSET_TIMETOFORWARDINFLOWPEAK	= 121;
		const long OFFSET_FORWARDINFLOWPEAK			= 129;
		const long OFFSET_TIMETOREVERSEINFLOWPEAK	= 137;
		const long OFFSET_REVERSEINFLOWPEAK			= 145;
		const long OFFSET_TIMETOFORWARDOUTFLOWPEAK	= 153;
		const long OFFSET_FORWARDOUTFLOWPEAK		= 161;
		const long OFFSET_TIMETOREVERSEOUTFLOWPEAK	= 169;
		const long OFFSET_REVERSEOUTFLOWPEAK		= 177;
		const long OFFSET_TIMETOFORWARDINFILTRATIONPEAK	= 185;
		const long OFFSET_FORWARDINFILTRATIONPEAK		= 193;
		const long OFFSET_TIMETOREVERSEINFILTRATIONPEAK	= 201;
		const long OFFSET_REVERSEINFILTRATIONPEAK		= 209;
		const long OFFSET_ICPM_INITIALVOLUME			= 217;
		const long OFFSET_ICPM_TOTALVOLUMEIN			= 225;
		const long OFFSET_ICPM_TOTALVOLUMEOUT			= 233;
		const long OFFSET_ICPM_ENDINGPONDVOLUME			= 241;
		const long OFFSET_ICPM_DIFFERENCE				= 249;
		const long OFFSET_ICPM_PERCENTOFVOLUME			= 257;
		const long OFFSET_ICPM_ENDINGPONDELEVATION		= 265;
		const long OFFSET_STARTINGWSELEVATION			= 273;
		const long OFFSET_STARTINGOUTFLOW				= 281;
		const long OFFSET_STARTINGINFILTRATION			= 289;
		const long OFFSET_STARTINGTOTALQOUT				= 297;
		const long OFFSET_TIMEINCREMENT					= 305;
		const long OFFSET_INITIALVOLUME					= 313;
		const long OFFSET_HYGVOLUMEIN					= 321;
		const long OFFSET_INFILTRATIONVOLUME			= 329;
		const long OFFSET_HYDROGRAPHVOLUMEOUT			= 337;
		const long OFFSET_RETAINEDVOLUME				= 345;
		const long OFFSET_UNROUTEDVOLUME				= 353;
		const long OFFSET_PERCENTOFINFLOWVOLUME			= 361;
		const long OFFSET_PEAKINFLOW					= 369;
		const long OFFSET_PEAKINFLOWTIME				= 377;
		const long OFFSET_PEAKOUTFLOW					= 385;
		const long OFFSET_PEAKOUTFLOWTIME				= 393;
		const long OFFSET_PEAKINFILTRATION				= 401;
		const long OFFSET_PEAKINFILTRATIONTIME			= 409;
		const long OFFSET_PEAKELEVATION					= 417;
		const long OFFSET_PEAKSTORAGE					= 425;
		const long OFFSET_FORWARDTOTALVOLUMEIN			= 433;
		const long OFFSET_FORWARDTOTALVOLUMEOUT			= 441;
		const long OFFSET_REVERSETOTALVOLUMEIN			= 449;
		const long OFFSET_REVERSETOTALVOLUMEOUT			= 457;
		const long OFFSET_FORWARDINFTOTALVOLUMEIN		= 465;
		const long OFFSET_REVERSEINFTOTALVOLUMEOUT		= 473;
		/// <summary>
		/// A 4-byte integer, so the double after it starts at 481 + 4 = 485 and the later fields
		/// end in 5 or 3.
		/// </summary>
		const long OFFSET_INFILTRATIONMETHOD			= 481;
		const long OFFSET_CONSTANTFLOWRATE				= 485;
		const long OFFSET_AVERAGEFLOWRATE				= 493;
		const long OFFSET_INFILTRATIONRATE				= 501;
		const long OFFSET_KEXP							= 509;
		const long OFFSET_PEAKTIMEOUT					= 517;
		const long OFFSET_PEAKTIMEIN					= 525;
		const long OFFSET_PEAKTOPEAK					= 533;
		const long OFFSET_CENTOUTFLOW					= 541;
		const long OFFSET_CENTINFLOW					= 549;
		const long OFFSET_CENTTOCENT					= 557;
		const long OFFSET_INCRPLUGFLOW					= 565;
		const long OFFSET_LARGEPLUGTIME					= 573;
		const long OFFSET_LARGEPLUGVOL					= 581;
		const long OFFSET_LARGEPLUGT1					= 589;
		const long OFFSET_LARGEPLUGT2					= 597;


		#endregion


		public override long SectionSize
		{
			get
			{
				return m_sectionSize;
			}
		}

		#region Pond FileSectionReader

		/// <summary>
		/// Unlike the peak-time getters, the stored seconds are converted without rounding, so
		/// fractions of a second survive: 90 s gives 0.025 h.
		/// </summary>
		public double GetCentOutflow(int id)
		{
			double seconds = GetValue(id, OFFSET_CENTOUTFLOW);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetCentInflow(int id)
		{
			double seconds = GetValue(id, OFFSET_CENTINFLOW);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetCentToCent(int id)
		{
			double seconds = GetValue(id, OFFSET_CENTTOCENT);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetIncrPlugFlow(int id)
		{
			double seconds = GetValue(id, OFFSET_INCRPLUGFLOW);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetLargePlugTime(int id)
		{
			// Rounding to whole seconds happens before the conversion: a stored 5399.6 s becomes
			// 5400 s and then 1.5 h.
			double seconds = Math.Round(GetValue(id, OFFSET_LARGEPLUGTIME), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetLargePlugVol(int id)
		{
			// Returned exactly as stored, with no unit conversion.
			double ret = GetValue(id, OFFSET_LARGEPLUGVOL);
			
			return ret;
		}

		public double GetLargePlugT1(int id)
		{
			// T1 and T2 are also passed through unchanged, unlike the time fields that this reader
			// converts from seconds to hours.
			double ret = GetValue(id, OFFSET_LARGEPLUGT1);
			
			return ret;
		}

		public double GetLargePlugT2(int id)
		{
			double ret = GetValue(id, OFFSET_LARGEPLUGT2);
			
			return ret;
		}

		public double GetPeakTimeOut(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKTIMEOUT), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetPeakTimeIn(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKTIMEIN), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetPeakToPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKTOPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}


		/// <summary>
		/// Returns null, not an empty list, when the slot offset is zero or negative; a stored
		/// table whose count is 0 gives an empty list instead.
		/// </summary>
		public IList<IInfiltrationResultsRow> GetAverageInfiltrationTable(int id)
		{
			IList<IInfiltrationResultsRow> ret = null;

			long offset = GetOffsetValue(id, OFFSET_AVGINFILT);

			if (offset > 0)
			{
				// The slot holds a position relative to the section start, so SectionOffset is
				// added to get the absolute stream position.
				Seek(SectionOffset + offset);

				// The row count precedes the rows; each row is three doubles (24 bytes), so a
				// 10-row table spans 4 + 240 bytes.
				int nValues = Reader.ReadInt32();

				ret = new List<IInfiltrationResultsRow>(nValues);

				for (int i = 0; i < nValues; i++)
				{
					double el	= Reader.ReadDouble();
					double iArea	= Reader.ReadDouble();
					double ff	= Reader.ReadDouble();

					// The file order is elevation, area, then the third value, but the constructor
					// takes the third value before the area, so the arguments are not in read
					// order.
					ret.Add(new InfiltrationResultsRow(el, ff, iArea));
				}
			}

			return ret;
		}

		/// <summary>
		/// Follows the same null-versus-empty rule and relative offset as
		/// GetAverageInfiltrationTable, but each row is seven doubles, or 56 bytes.
		/// </summary>
		public IList<IInfiltrationHeadDepthResultsRow> GetHeadDepthInfiltrationTable(int id)
		{
			IList<IInfiltrationHeadDepthResultsRow> ret = null;

			long offset = GetOffsetValue(id, OFFSET_HEADDEPTHINFILT);

			if (offset > 0)
			{
				Seek(SectionOffset + offset);

				int nValues = Reader.ReadInt32();

				ret = new List<IInfiltrationHeadDepthResultsRow>(nValues);

				for (int i = 0; i < nValues; i++)
				{
					double el          = Reader.ReadDouble();
					double iArea       = Reader.ReadDouble();
					double ff          = Reader.ReadDouble();
                    double headDepth = Reader.ReadDouble();
                    double systemDepth = Reader.ReadDouble();
                    double actualInfiltrationHeadDepth = Reader.ReadDouble();
                    double actualInfiltrationSystemDepth = Reader.ReadDouble();

                    // The constructor arguments are reordered from the read order, so any change
                    // to the row layout must keep each read variable going to the right parameter.
                    ret.Add(new InfiltrationHeadDepthResultsRow(el, headDepth, actualInfiltrationHeadDepth, iArea, ff, systemDepth, actualInfiltrationSystemDepth));
				}
			}

			return ret;
		}

		/// <summary>
		/// This reads the table-offset slot and follows it to the table, returning the table's row
		/// count, or 0 when the pond has no stored table.
		/// </summary>
		public int GetAverageInfiltrationTableCount(int id)
		{
			// Only the leading count is read; the rows are not parsed.
			int val = 0;		
			
			long tableOffset = GetOffsetValue(id, OFFSET_AVGINFILT);
			if (tableOffset > 0)
			{
				Seek(SectionOffset + tableOffset);
				val = Reader.ReadInt32();
			}
			
			return val;
		}

		/// <summary>
		/// Mirrors GetAverageInfiltrationTableCount for the head-depth slot, returning 0 when no
		/// table offset is stored.
		/// </summary>
		public int GetHeadDepthInfiltrationTableCount(int id)
		{
			int val = 0;		
			
			long tableOffset = GetOffsetValue(id, OFFSET_HEADDEPTHINFILT);
			if (tableOffset > 0)
			{
				Seek(SectionOffset + tableOffset);
				val = Reader.ReadInt32();
			}
			
			return val;
		}

		/// <summary>
		/// The 4-byte code is returned as stored; no mapping to named methods happens here.
		/// </summary>
		public int GetInfiltrationMethod(int id)
		{
			return GetInt32Value(id, OFFSET_INFILTRATIONMETHOD);
		}

		public double GetConstantFlowRate(int id)
		{
			return GetValue(id, OFFSET_CONSTANTFLOWRATE);
		}

		public double GetAverageFlowRate(int id)
		{
			return GetValue(id, OFFSET_AVERAGEFLOWRATE);
		}

		public double GetInfiltrationRate(int id)
		{
			return GetValue(id, OFFSET_INFILTRATIONRATE);
		}

		public double GetKexp(int id)
		{
			return GetValue(id, OFFSET_KEXP);
		}


		public bool GetIsICPMPond(int id)
		{
			// GetBoolValue reads the single byte at offset 32, which is why the following fields
			// start on odd offsets.
			return GetBoolValue(id, OFFSET_ISICPMPOND);
		}

		public double GetTotalPeakFlow(int id)
		{
			return GetValue(id, OFFSET_TOTALPEAKFLOW);
		}

		public double GetTotalTimeToPeak(int id)
		{
			return GetValue(id, OFFSET_TOTALTIMETOPEAK);
		}

		public double GetTotalVolume(int id)
		{
			return GetValue(id, OFFSET_TOTALVOLUME);
		}

		public double GetInitialVolume(int id)
		{
			return GetValue(id, OFFSET_INITIALVOLUME);
		}

		public double GetHYGVolumeIn(int id)
		{
			return GetValue(id, OFFSET_HYGVOLUMEIN);
		}

		public double GetInfiltrationVolume(int id)
		{
			return GetValue(id, OFFSET_INFILTRATIONVOLUME);
		}

		public double GetHydrographVolumeOut(int id)
		{
			return GetValue(id, OFFSET_HYDROGRAPHVOLUMEOUT);
		}

		public double GetRetainedVolume(int id)
		{
			return GetValue(id, OFFSET_RETAINEDVOLUME);
		}

		public double GetUnroutedVolume(int id)
		{
			return GetValue(id, OFFSET_UNROUTEDVOLUME);
		}

		public double GetPercentOfInflowVolume(int id)
		{
			return GetValue(id, OFFSET_PERCENTOFINFLOWVOLUME);
		}

		public double GetStartingVolume(int id)
		{
			return GetValue(id, OFFSET_STARTINGVOLUME);
		}


		public double GetPeakInflow(int id)
		{
			return GetValue(id, OFFSET_PEAKINFLOW);
		}

		public double GetPeakInflowTime(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKINFLOWTIME), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetPeakOutflow(int id)
		{
			return GetValue(id, OFFSET_PEAKOUTFLOW);
		}

		public double GetPeakOutflowTime(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKOUTFLOWTIME), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetPeakInfiltration(int id)
		{
			return GetValue(id, OFFSET_PEAKINFILTRATION);
		}

		public double GetPeakInfiltrationTime(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_PEAKINFILTRATIONTIME), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetPeakElevation(int id)
		{
			return GetValue(id, OFFSET_PEAKELEVATION);
		}

		public double GetPeakStorage(int id)
		{
			return GetValue(id, OFFSET_PEAKSTORAGE);
		}

		public double GetStartingWSElevation(int id)
		{
			return GetValue(id, OFFSET_STARTINGWSELEVATION);
		}

		public double GetStartingOutflow(int id)
		{
			return GetValue(id, OFFSET_STARTINGOUTFLOW);
		}

		public double GetStartingInfiltration(int id)
		{
			return GetValue(id, OFFSET_STARTINGINFILTRATION);
		}

		public double GetStartingTotalQOut(int id)
		{
			return GetValue(id, OFFSET_STARTINGTOTALQOUT);
		}

		/// <summary>
		/// Rounded before conversion, so a stored increment of 299.7 s becomes 300 s, or about
		/// 0.0833 h.
		/// </summary>
		public double GetTimeIncrement(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMEINCREMENT), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public int GetnElevations(int id)
		{
			// Reads only the leading row count through the positional ReadInt32 helper and gives 0
			// when no table offset is stored; when a table exists it equals the Count of the list
			// from GetEVQTable.
			long offset = GetOffsetValue(id, OFFSET_EVQ);
			return offset > 0 ? ReadInt32(SectionOffset + offset) : 0;
		}

		public IList<IEVQTableRow> GetEVQTable(int id)
		{
			long offset = GetOffsetValue(id, OFFSET_EVQ);

			IList<IEVQTableRow> ret = null;

			if (offset > 0)
			{
				Seek(SectionOffset + offset);

				// Each row is eight doubles (64 bytes); all eight are read in order so that the
				// reader is positioned at the start of the next row.
				int nValues = Reader.ReadInt32();

				ret = new List<IEVQTableRow>(nValues);

				for (int i = 0; i < nValues; i++)
				{
					double el			= Reader.ReadDouble();
					double q			= Reader.ReadDouble();
					double vol			= Reader.ReadDouble();
					double iArea		= Reader.ReadDouble();
					double index		= Reader.ReadDouble();
					double dbIndex		= Reader.ReadDouble();
					double uDepth		= Reader.ReadDouble();
					double lDepth		= Reader.ReadDouble();

					// The row is built from seven of the values just read, in this argument order.
					ret.Add(new EVQTableRow(el, q, vol, iArea, index, dbIndex, lDepth));
				}
			}

			return ret;
		}



		public double GetTimeToForwardInfiltrationPeak(int id)
		{
			// Like the other time-to getters, the stored seconds are rounded to whole seconds
			// before being converted to hours.
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOFORWARDINFILTRATIONPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetForwardInfiltrationPeak(int id)
		{
			return GetValue(id, OFFSET_FORWARDINFILTRATIONPEAK);
		}

		public double GetTimeToReverseInfiltrationPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOREVERSEINFILTRATIONPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetReverseInfiltrationPeak(int id)
		{
			return GetValue(id, OFFSET_REVERSEINFILTRATIONPEAK);
		}



		public double GetICPM_StartingWaterSurfaceElevation(int id)
		{
			return GetValue(id, OFFSET_ICPM_STARTINGWSELEVATION);
		}

		public double GetICPM_StartingVolume(int id)
		{
			return GetValue(id, OFFSET_ICPM_STARTINGVOLUME);
		}

		public double GetICPM_StartingOutflow(int id)
		{
			return GetValue(id, OFFSET_ICPM_STARTINGOUTFLOW);
		}

		public double GetICPM_StartingInfiltration(int id)
		{
			return GetValue(id, OFFSET_ICPM_STARTINGINFILTRATION);
		}

		public double GetICPM_InitialVolume(int id)
		{
			return GetValue(id, OFFSET_ICPM_INITIALVOLUME);
		}

		public double GetICPM_TotalVolumeIn(int id)
		{
			return GetValue(id, OFFSET_ICPM_TOTALVOLUMEIN);
		}

		public double GetICPM_TotalVolumeOut(int id)
		{
			return GetValue(id, OFFSET_ICPM_TOTALVOLUMEOUT);
		}

		public double GetICPM_EndingPondVolume(int id)
		{
			return GetValue(id, OFFSET_ICPM_ENDINGPONDVOLUME);
		}

		public double GetICPM_Difference(int id)
		{
			return GetValue(id, OFFSET_ICPM_DIFFERENCE);
		}

		public double GetICPM_EndingPondElevation(int id)
		{
			return GetValue(id, OFFSET_ICPM_ENDINGPONDELEVATION);
		}

		public double GetICPM_PercentOfVolume(int id)
		{
			return GetValue(id, OFFSET_ICPM_PERCENTOFVOLUME);
		}

		public double GetTimeToMaximumStorage(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOMAXIMUMSTORAGE), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}


		public double GetMaximumElevation(int id)
		{
			return GetValue(id, OFFSET_MAXIMUMELEVATION);
		}

		public double GetMaximumVolume(int id)
		{
			return GetValue(id, OFFSET_MAXIMUMVOLUME);
		}


		/// <summary>
		/// Forward and reverse flows are kept in separate slots, each with its own peak value and
		/// time; the time is returned in rounded hours, the peak as stored.
		/// </summary>
		public double GetTimeToForwardInflowPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOFORWARDINFLOWPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetForwardInflowPeak(int id)
		{
			return GetValue(id, OFFSET_FORWARDINFLOWPEAK);
		}

		public double GetTimeToReverseInflowPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOREVERSEINFLOWPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetReverseInflowPeak(int id)
		{
			return GetValue(id, OFFSET_REVERSEINFLOWPEAK);
		}



		public double GetTimeToForwardOutflowPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOFORWARDOUTFLOWPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetForwardOutflowPeak(int id)
		{
			return GetValue(id, OFFSET_FORWARDOUTFLOWPEAK);
		}

		public double GetTimeToReverseOutflowPeak(int id)
		{
			double seconds = Math.Round(GetValue(id, OFFSET_TIMETOREVERSEOUTFLOWPEAK), 0);
			
			return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
		}

		public double GetReverseOutflowPeak(int id)
		{
			return GetValue(id, OFFSET_REVERSEOUTFLOWPEAK);
		}



		/// <summary>
		/// The forward and reverse volume totals are returned as stored, with no unit conversion or
		/// rounding.
		/// </summary>
		public double GetForwardTotalVolumeIn(int id)
		{
			return GetValue(id, OFFSET_FORWARDTOTALVOLUMEIN);
		}

		public double GetForwardInfTotalVolumeIn(int id)
		{
			return GetValue(id, OFFSET_FORWARDINFTOTALVOLUMEIN);
		}

		public double GetForwardTotalVolumeOut(int id)
		{
			return GetValue(id, OFFSET_FORWARDTOTALVOLUMEOUT);
		}

		public double GetReverseTotalVolumeIn(int id)
		{
			return GetValue(id, OFFSET_REVERSETOTALVOLUMEIN);
		}

		public double GetReverseInfTotalVolumeOut(int id)
		{
			return GetValue(id, OFFSET_REVERSEINFTOTALVOLUMEOUT);
		}

		public double GetReverseTotalVolumeOut(int id)
		{
			return GetValue(id, OFFSET_REVERSETOTALVOLUMEOUT);
		}


		/// <summary>
		/// Unlike the list tables, this one parses itself: Read gets the reader and the absolute
		/// position, so where the reader ends up afterwards depends on that method.
		/// </summary>
		public IDiversionRatingTable GetDiversionRatingTable(int id)
		{
			IDiversionRatingTable ret = null;

			long offset = GetOffsetValue(id, OFFSET_DIVERSIONRATINGTBL);

			// A zero or negative slot means no table is stored, and the method returns null.
			if (offset > 0)
			{
				// The formatters set up fixed-point display with three decimals, pairing metres
				// with feet for elevation and cubic metres per second with CFS for flow.
				ret = new DiversionRatingTable("OutfallDiversionRatingCurve",
					NewElevationFormatter(), NewFlowFormatter(), null);

				ret.Read(Reader, SectionOffset + offset);
			}

			return ret;
		}

		/// <summary>
		/// A new formatter is built on every call, so each returned table gets its own formatter
		/// instances.
		/// </summary>
		NumericFormatter NewElevationFormatter()
		{
			return new NumericFormatter(1, "elevation", "F", 3, Unit.Meters, Unit.Feet, true, "Elevation");
		}

		NumericFormatter NewFlowFormatter()
		{
			return new NumericFormatter(2, "flow", "F", 3, Unit.CubicMetersPerSecond, Unit.CFS, true, "Flow");
		}


		#endregion

	}
}
