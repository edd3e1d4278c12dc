/*
 * Gives every section reader of a binary results file one set of read helpers over a single
 * BinaryReader. A derived reader is built with its section type and absolute start offset, and the
 * constructor moves the stream there. In InitializeSection it works out SectionSize and, if it
 * needs per-object lookups, fills the Offsets list. Reads that take an offset seek to an absolute
 * position first, while the parameterless reads continue from the current stream position, so call
 * order matters. The GetXxxValue helpers add the section start, an object's entry in Offsets and a
 * field offset to find a single value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
    public abstract class FileSectionReaderBase : IFileSectionReader 
    {
        /// <summary>
        /// HeaderFileSectionReader compares the first Int32 of the file against this value; it is
        /// only matched, never interpreted.
        /// </summary>
        protected const int MAGIC_NUMBER = 12282012;
        /// <summary>
        /// Byte size of a section made of just two Int32 values; the footer uses it as its whole
        /// size and the header as the start of its definition table.
        /// </summary>
        protected const int EMPTY_SECTION_SIZE = 8;
        
        public FileSectionReaderBase (OutputSectionType sectionType, 
                                      long sectionOffset,
                                      BinaryReader reader)
        {
            SectionType = sectionType;
            SectionOffset = sectionOffset;
            Reader = reader;

            // Leaves the stream at the section start, so a derived constructor or
            // InitializeSection can read sequentially from there without its own seek.
            Seek(SectionOffset);
        }
        

        #region IFileSectionReader Members

        /// <summary>
        /// Reads the section's first Int32 and leaves the stream just after it; readers whose
        /// version sits elsewhere override this.
        /// </summary>
        public virtual int GetVersion ()
        {
            return ReadInt32(SectionOffset);
        }

        public abstract void InitializeSection ();

        public abstract long SectionSize {get;}
        #endregion
        

        #region IFileSection Members

        /// <summary>
        /// Absolute position just past the section; for readers that compute SectionSize it is
        /// meaningful only after InitializeSection has run.
        /// </summary>
        public long SectionEnd
        {
            get {return SectionOffset + SectionSize;}
        }
             
        public OutputSectionType SectionType {get; private set;}

        #endregion

        #region Protected

        /// <summary>
        /// Offsets here and in every read helper are absolute from the start of the stream, not
        /// relative to the section.
        /// </summary>
        protected void Seek (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
        }

        #region Read methods

        protected int ReadInt32 (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Reader.ReadInt32();
        }

        /// <summary>
        /// Continues from the current stream position, so it relies on the previous seek or read
        /// having left the stream at the right place.
        /// </summary>
        protected int ReadInt32 ()
        {
            return Reader.ReadInt32();
        }

        protected long ReadInt64 (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Reader.ReadInt64();
        }
        
        protected long ReadInt64 ()
        {
            return Reader.ReadInt64();
        }

        protected bool ReadBool (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Reader.ReadBoolean();
        }

        protected bool ReadBool ()
        {
            return Reader.ReadBoolean();
        }

        protected double ReadDouble (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Reader.ReadDouble();
        }

        protected double ReadDouble ()
        {
            return Reader.ReadDouble();
        }

        protected float ReadFloat ()
        {
            return Reader.ReadSingle();
        }

        protected string ReadString (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Reader.ReadString();
        }

        protected string ReadString ()
        {
            return Reader.ReadString();
        }

        /// <summary>
        /// Returns the length prefix that BinaryReader.ReadString would consume and leaves the
        /// stream at the first byte of the string data, so a caller can size or skip a string
        /// without decoding it.
        /// </summary>
        protected int ReadStringSize (long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            return Read7BitEncodedInt();
        }

        //Only here to support legacy string reader support.  Not Interested in updating string reader.
        protected int ReadStringSize ()
        {
            return Read7BitEncodedInt();
        }
        #endregion

        #region Read value methods

        /// <summary>
        /// Reads a double value for given object ID stored in <seealso cref="Offsets"/>.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="fieldOffset">The offset of the data field.</param>
        /// <returns>The value located at the offset, or NaN otherwise.</returns>
        protected double GetValue (int id, long fieldOffset)
        {
            double result = double.NaN;
            // Linear search for the first Offsets entry whose key equals the id; the derived
            // reader must have assigned Offsets first, otherwise this throws
            // NullReferenceException.
            int index = Offsets.FindIndex( ( KeyValuePair<int, long> k) =>{ return k.Key == id; } );

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                // The target is section start plus the object's entry plus the field offset; for
                // example SectionOffset 1000, entry 240 and fieldOffset 8 read at 1248. For an id
                // with no entry nothing is read, the stream does not move and NaN comes back.
                offset += Offsets[index].Value;
                Seek(offset);
                result = Reader.ReadDouble();
            }
            return result;
        }

        /// <summary>
        /// Reads a int32 value for given object ID stored in <seealso cref="Offsets"/>.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="fieldOffset">The offset of the data field.</param>
        /// <returns>The value located at the offset, or 0 otherwise.</returns>
        protected int GetInt32Value (int id, long fieldOffset)
        {
            int result = 0;
            // Same lookup and offset sum as GetValue; an unknown id returns 0, which cannot be
            // told apart from a stored zero.
            int index = Offsets.FindIndex((KeyValuePair<int, long> k) => { return k.Key == id; });

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                offset += Offsets[index].Value;
                Seek(offset);
                result = Reader.ReadInt32();
            }
            return result;
        }
        
        /// <summary>
        /// Reads a string value for given object ID stored in <seealso cref="Offsets"/>.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="fieldOffset">The offset of the data field.</param>
        /// <returns>The value located at the offset, or empty string otherwise.</returns>
        protected string GetStringValue (int id, long fieldOffset)
        {
            string result = string.Empty;
            int index = Offsets.FindIndex( (KeyValuePair<int, long> k) => { return k.Key == id; } );

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                offset += Offsets[index].Value;
                Seek(offset);
                // The bytes at the target must begin with the 7-bit length prefix that
                // BinaryReader.ReadString expects.
                result = Reader.ReadString();
            }
            return result;
        }

        /// <summary>
        /// Reads size raw bytes at the same computed position and returns null, not an empty array,
        /// for an unknown id; near the end of the stream ReadBytes can return fewer than size
        /// bytes.
        /// </summary>
        protected byte[] GetByteArrayValue (int id, int size, long fieldOffset)
        {
            byte[] result = null;
            int index = Offsets.FindIndex((KeyValuePair<int, long> k) => { return k.Key == id; });

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                offset += Offsets[index].Value;
                Seek(offset);
                result = Reader.ReadBytes(size);
            }
            return result;
        }

        /// <summary>
        /// Returns the Int64 stored for the object, or 0 when the id has no entry.
        /// </summary>
        protected long GetOffsetValue (int id, long fieldOffset)
        {
            long result = 0;
            int index = Offsets.FindIndex((KeyValuePair<int, long> k) => { return k.Key == id; });

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                offset += Offsets[index].Value;
                Seek(offset);
                result = Reader.ReadInt64();
            }
            return result;
        }

        /// <summary>
        /// Reads a single byte as a bool; returns false for an unknown id.
        /// </summary>
        protected bool GetBoolValue(int id, long fieldOffset)
        {
            bool result = false;
            int index = Offsets.FindIndex((KeyValuePair<int, long> k) => { return k.Key == id; });

            long offset = SectionOffset + fieldOffset;
            if (index > -1)
            {
                offset += Offsets[index].Value;
                Seek(offset);
                result = Reader.ReadBoolean();
            }
            return result;
        }

        #endregion Read value methods

        #endregion

        #region Properties

        protected long SectionOffset { get; private set; }

        protected long Position {get {return Stream.Position;}}

        protected BinaryReader Reader {get; private set;}

        protected Stream Stream 
        {
            get 
            {
                // The reader is fixed once construction is done, so the stream cached on first
                // access is always the one it wraps.
                if (m_stream == null)
                    m_stream = Reader.BaseStream;
                return m_stream;
            }
        }

        /// <summary>
        /// Pairs of object id and that object's byte offset relative to SectionOffset, filled by
        /// derived readers; when an id appears twice, only its first pair is ever used.
        /// </summary>
        protected List<KeyValuePair<int, long>> Offsets {get; set;}

        #endregion

        /// <summary>
        /// Decodes the variable-length Int32 used as a string length prefix: each byte adds its low
        /// seven bits at the next 7-bit position, and a set top bit means another byte follows. For
        /// bytes 0xAC 0x02, 0x2C gives 44, then 0x02 shifted by 7 adds 256, for a total of 300.
        /// </summary>
        private int Read7BitEncodedInt()
        {
            int result = 0; int value = 0;
            byte num;

            do
            {
                // After five bytes the shift has reached 35, so a sixth byte would go past 32 bits
                // and the input is rejected.
                if (value == 5 * 7)
                {
                    throw new FormatException("Format_Bad7BitInt32");
                }

                num = Reader.ReadByte();
                result |= (num & 0x7f) << value;
                value += 7;

            } while (num >= 128 /*0x80*/);

            return result;
        }

        private Stream m_stream;
    }
}
