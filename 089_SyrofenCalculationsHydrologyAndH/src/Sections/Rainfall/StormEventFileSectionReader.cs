using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Rainfall {
    /// <summary>
    /// Reads the storm event section: a header, an index of event ids with record offsets relative
    /// to the section start, then one fixed-layout record per event. Every getter seeks, so calls
    /// move the shared reader's position.
    /// </summary>
    public class StormEventFileSectionReader : FileSectionReaderBase, IStormEventFileSectionReader {
        private long m_sectionSize;
        private const long OFFSET_LABELOFFSET = 0;
        private const long OFFSET_GUID = 8;
        private const long OFFSET_RETURNPERIOD = 24;
        /// <summary>
        /// The field offsets below are byte positions inside one event record. Curve events and IDF
        /// events share the first 37 bytes and differ after that.
        /// </summary>
        private const long OFFSET_STORMEVENTGROUPTYPE = 32;
        private const long OFFSET_ISLOCAL = 36;
        private const long OFFSET_STORMEVENTDEPTHTYPE = 37;
        private const long OFFSET_STARTTIME = 41;
        private const long OFFSET_INCREMENT = 49;
        private const long OFFSET_ENDTIME = 57;
        private const long OFFSET_XUNITINDEX = 65;
        private const long OFFSET_YUNITINDEX = 69;
        private const long OFFSET_CURVECOUNT = 73;
        /// <summary>
        /// The IDF layout reuses offsets 37 onward, so these overlap the depth type and start time
        /// fields of a curve record. Only read them once the group type says the record is an IDF
        /// kind.
        /// </summary>
        private const long OFFSET_IDFXUNITINDEX = 37;
        private const long OFFSET_IDFYUNITINDEX = 41;
        private const long OFFSET_IDFCOUNT = 45;

        public StormEventFileSectionReader(long sectionOffset, BinaryReader reader) : base(OutputSectionType.StormEvents, sectionOffset, reader) { }

        public override void InitializeSection() {
            // The header is at the section offset itself. It holds the section type, the entry
            // count, the section size, then count index entries of 16 bytes each.
            Reader.BaseStream.Seek(SectionOffset, SeekOrigin.Begin);
            int sectionType = Reader.ReadInt32();
            int count = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            Offsets = new List<KeyValuePair<int, long>>();

            for (int i = 0; i < count; i++) {
                int id = Reader.ReadInt32();
                // The second int of each index entry is read only to advance the stream and is not
                // kept.
                int i2 = Reader.ReadInt32();
                long offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        public double GetStartTime(int id) {
            double value = Double.NaN;
            // An unknown id returns NaN. A known id whose group type is not RainfallCurve or
            // TextTable also returns NaN.
            int index = Offsets.FindIndex(k => k.Key == id);
            
            if(index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);
                
                if(type == StormEventGroupTypeEnum.RainfallCurve || type == StormEventGroupTypeEnum.TextTable) {
                    long pos = Offsets[index].Value + SectionOffset;
                    pos += OFFSET_STARTTIME;
                    Seek(pos);
                    value = Reader.ReadDouble();
                }
            }
            
            return value;
        }

        public double GetIncrement(int id) {
            double value = Double.NaN;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);
                
                if (type == StormEventGroupTypeEnum.RainfallCurve || type == StormEventGroupTypeEnum.TextTable) {
                    long pos = Offsets[index].Value + SectionOffset;
                    pos += OFFSET_INCREMENT;
                    Seek(pos);
                    value = Reader.ReadDouble();
                }
            }
            return value;
        }

        public double GetEndTime(int id) {
            double value = Double.NaN;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);

                if (type == StormEventGroupTypeEnum.RainfallCurve || type == StormEventGroupTypeEnum.TextTable) {
                    long pos = Offsets[index].Value + SectionOffset;
                    pos += OFFSET_ENDTIME;
                    Seek(pos);
                    value = Reader.ReadDouble();
                }
            }
            return value;
        }
        
        public string GetLabel(int id) {
            string value = string.Empty;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                // The record's first eight bytes hold the label's position relative to the section
                // start, not the label itself. This adds the section offset to get an absolute
                // position.
                long pos = GetOffsetValue(id, OFFSET_LABELOFFSET);
                pos += SectionOffset;
                Seek(pos);
                // BinaryReader.ReadString expects a 7-bit encoded length prefix followed by the
                // string bytes.
                value = Reader.ReadString();
            }
            return value;
        }

        public double GetReturnEvent(int id) {
            double value = Double.NaN;
            int index = Offsets.FindIndex(k => k.Key == id);

            if(index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_RETURNPERIOD;
                Seek(pos);
                value = Reader.ReadDouble();
            }

            return value;
        }

        /// <summary>
        /// Returns 0 for an unknown id and for any group type outside the five IDF kinds. It does
        /// not throw in either case.
        /// </summary>
        public int GetIDFCurveCount(int id) {
            int count = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if(index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);
                bool isIDF = false;

                switch (type) {
                    case StormEventGroupTypeEnum.IntensityRainfallCurve:
                    case StormEventGroupTypeEnum.IDFCurve:
                    case StormEventGroupTypeEnum.IntensityDuration:
                    case StormEventGroupTypeEnum.CheyenneIntensity:
                    case StormEventGroupTypeEnum.FAAIntensityChart:
                        isIDF = true;
                        break;
                }

                if(isIDF) {
                    long pos = Offsets[index].Value + SectionOffset;
                    pos += OFFSET_IDFCOUNT;
                    Seek(pos);
                    count = Reader.ReadInt32();
                }
            }

            return count;
        }

        public IIDFRainfallTimeSeries GetIDFCurve(int id) {
            IIDFRainfallTimeSeries returnValue = null;
            int index = Offsets.FindIndex(k => k.Key == id);

            if (index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);
                bool isIDF = false;

                switch (type) {
                    case StormEventGroupTypeEnum.IntensityRainfallCurve:
                    case StormEventGroupTypeEnum.IDFCurve:
                    case StormEventGroupTypeEnum.IntensityDuration:
                    case StormEventGroupTypeEnum.CheyenneIntensity:
                    case StormEventGroupTypeEnum.FAAIntensityChart:
                        isIDF = true;
                        break;
                }

                if (isIDF) {
                    UnitConversionManager.UnitIndex xManager = (UnitConversionManager.UnitIndex)GetIDFXUnitIndex(id);
                    UnitConversionManager.UnitIndex yManager = (UnitConversionManager.UnitIndex)GetIDFYUnitIndex(id);
                    returnValue = new IDFRainfallTimeSeries(xManager, yManager);

                    long pos = Offsets[index].Value + SectionOffset;
                    pos += OFFSET_IDFCOUNT;
                    Seek(pos);
                    
                    // The point count sits directly before the points, so each (x, y) pair of
                    // doubles is read in sequence after it. A count of zero gives an empty series,
                    // not null.
                    var cnt = Reader.ReadInt32();
                    
                    for(int i = 0; i < cnt; i++) {
                        double x = Reader.ReadDouble();
                        double y = Reader.ReadDouble();
                        returnValue.Add(new Point(x, y));
                    }
                }
            }
            return returnValue;
        }

        public int GetTimeDepthCurveCount(int id) {
            int count = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);

                switch(type) {
                    case StormEventGroupTypeEnum.TextTable:
                    case StormEventGroupTypeEnum.RainfallCurve:
                        long pos = Offsets[index].Value + SectionOffset;
                        pos += OFFSET_CURVECOUNT;
                        Seek(pos);
                        count = Reader.ReadInt32();
                        break;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns null unless the id exists and its group type is TextTable or RainfallCurve.
        /// </summary>
        public IFixedStepRainfallCurve GetTimeDepthCurve(int id) {
            IFixedStepRainfallCurve returnValue = null;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                StormEventGroupTypeEnum type = GetStormEventGroupType(id);
                
                switch(type) {
                    case StormEventGroupTypeEnum.TextTable:
                    case StormEventGroupTypeEnum.RainfallCurve:
                        // Each helper call seeks elsewhere in the record, so they all have to
                        // finish before the seek to the curve count below. Moving the point loop
                        // above them would read from the wrong position.
                        UnitConversionManager.UnitIndex xManager = (UnitConversionManager.UnitIndex)GetXUnitIndex(id);
                        UnitConversionManager.UnitIndex yManager = (UnitConversionManager.UnitIndex)GetYUnitIndex(id);
                        StormEventDepthTypeEnum depthType = GetStormEventDepthType(id);
                        var returnPeriod = GetReturnEvent(id);
                        var label = GetLabel(id);
                        Guid guid = GetGuid(id);
                        double doubleStartTime = GetStartTime(id);
                        double doubleIncrement = GetIncrement(id);
                        double doubleEndTime = GetEndTime(id);

                        returnValue = new FixedStepRainfallCurve(xManager, yManager, id, label, guid, type, depthType, returnPeriod, doubleStartTime, doubleIncrement, doubleEndTime);
                        
                        long pos = Offsets[index].Value + SectionOffset;
                        pos += OFFSET_CURVECOUNT;
                        Seek(pos);
                        var cnt = Reader.ReadInt32();
                        
                        for(int i = 0; i < cnt; i++) {
                            double x = Reader.ReadDouble();
                            double y = Reader.ReadDouble();
                            returnValue.Add(x, y);
                        }
                        break;
                }
            }
            return returnValue;
        }

        public StormEventGroupTypeEnum GetStormEventGroupType(int id) {
            StormEventGroupTypeEnum value = StormEventGroupTypeEnum.Unknown;

            int index = Offsets.FindIndex(k => k.Key == id);

            if(index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_STORMEVENTGROUPTYPE;
                Seek(pos);                
                value = (StormEventGroupTypeEnum)Reader.ReadInt32();
            }

            return value;
        }

        public StormEventDepthTypeEnum GetStormEventDepthType(int id) {
            // Incremental is returned when the id is not in the index.
            StormEventDepthTypeEnum value = StormEventDepthTypeEnum.Incremental;

            int index = Offsets.FindIndex(k => k.Key == id);

            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_STORMEVENTDEPTHTYPE;
                Seek(pos);
                value = (StormEventDepthTypeEnum)Reader.ReadInt32();
            }

            return value;
        }

        public bool HasLocalRainfallStored() {
            
            for(int i = 0; i < this.Offsets.Count; i++) {
                var id = this.Offsets[i].Key;
                if(IsLocal(id)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first event not flagged local, in index order. It returns 0 when there are
        /// none, which cannot be told apart from a stored id of 0.
        /// </summary>
        public int GlobalStormEventID() {
            var globalId = 0;
            for (int i = 0; i < this.Offsets.Count; i++) {
                var id = this.Offsets[i].Key;
                if (!IsLocal(id)) {
                    globalId = id;
                    break;
                }
            }
            return globalId;
        }

        public bool IsLocal(int id) {
            bool value = false;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_ISLOCAL;
                Seek(pos);
                // Reads a single byte. Any nonzero value counts as true.
                value = Reader.ReadBoolean();
            }
            return value;
        }

        public override long SectionSize {
            get { return this.m_sectionSize; }
        }

        private int GetIDFXUnitIndex(int id) {
            int value = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_IDFXUNITINDEX;
                Seek(pos);
                value = Reader.ReadInt32();
            }
            return value;
        }

        private int GetIDFYUnitIndex(int id) {
            int value = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_IDFYUNITINDEX;
                Seek(pos);
                value = Reader.ReadInt32();
            }
            return value;
        }

        private int GetXUnitIndex(int id) {
            int value = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_XUNITINDEX;
                Seek(pos);
                value = Reader.ReadInt32();
            }
            return value;
        }

        private int GetYUnitIndex(int id) {
            int value = 0;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                long pos = Offsets[index].Value + SectionOffset;
                pos += OFFSET_YUNITINDEX;
                Seek(pos);
                value = Reader.ReadInt32();
            }
            return value;
        }

        private Guid GetGuid(int id) {
            Guid value = Guid.Empty;
            int index = Offsets.FindIndex(k => k.Key == id);
            if (index > -1) {
                // Sixteen raw bytes are passed to the Guid byte-array constructor, which uses that
                // constructor's own byte order. Guid.Empty stays when the helper returns null.
                byte[] guidData = GetByteArrayValue(id, 16, OFFSET_GUID);
                if (guidData != null) {
                    value = new Guid(guidData);
                }
            }
            return value;
        }
    }
}
