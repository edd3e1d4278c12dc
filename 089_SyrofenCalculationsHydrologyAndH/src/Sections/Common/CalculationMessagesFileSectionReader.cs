/*
 * Reads the calculation-messages section of the binary results file: fatal errors, warnings and
 * informational notices, each rebuilt as an ICalculationUserNotification. The section begins with
 * a version int and an int64 size, followed by three int64 pointers, one per message group, each
 * measured from the section start. Each public reader seeks to its pointer, jumps to the group it
 * names, reads an int32 count and then decodes that many records through ReadUserNotification. All
 * calls share the reader's position, and each public reader seeks before reading, so they can be
 * called in any order.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common
{
    public class CalculationMessagesFileSectionReader : FileSectionReaderBase, ICalculationMessagesFileSectionReader
    {
        /// <summary>
        /// Filled by InitializeSection; SectionSize reports zero until that runs.
        /// </summary>
        private long m_sectionSize;
        /// <summary>
        /// Header layout in bytes from the section start: int32 version at 0, int64 size at 4, then
        /// the three 8-byte group pointers at 12, 20 and 28.
        /// </summary>
        private const long OFFSET_VERSION = 0;
        private const long OFFSET_SECTIONSIZE = 4;
        private const long OFFSET_FATALERRORS = 12;
        private const long OFFSET_WARNINGMSGS = 20;
        private const long OFFSET_INFOMSGS = 28;
        public CalculationMessagesFileSectionReader(long sectionOffset, System.IO.BinaryReader reader)
        :base(OutputSectionType.CalculationMessages, sectionOffset, reader)
        {
            
        }
        /// <summary>
        /// Reads from the reader's current position without seeking, so the stream must already sit
        /// at the section start when this is called.
        /// </summary>
        public override void InitializeSection()
        {
            int version = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
        }
        #region ICalculationMessagesFileSectionReader Members
        public IList<ICalculationUserNotification> ReadFatalErrorMessages()
        {
            // Two-step lookup: read the pointer stored in the header, then add SectionOffset to
            // it, because stored pointers are relative to the section. For example, SectionOffset
            // 5000 and a stored pointer 40 put the fatal-error count at byte 5040.
            Seek(OFFSET_FATALERRORS + SectionOffset);
            long offset = Reader.ReadInt64();
            Seek(offset + SectionOffset);
            int numFatalErrors = Reader.ReadInt32();
            // A zero count gives an empty list; a negative count would make this capacity argument
            // throw ArgumentOutOfRangeException.
            IList<ICalculationUserNotification> fatalErrors = new List<ICalculationUserNotification>(numFatalErrors);
            for (int i = 0; i < numFatalErrors; i++)
            {
                ICalculationUserNotification error = ReadUserNotification();
                fatalErrors.Add(error);
            }
            return fatalErrors;
        }
        public IList<ICalculationUserNotification> ReadWarningMessages()
        {
            // Same two-step lookup as for fatal errors, using the pointer at byte 20 of the
            // section.
            Seek(OFFSET_WARNINGMSGS + SectionOffset);
            long offset = Reader.ReadInt64();
            Seek(offset + SectionOffset);
            int numWarnings = Reader.ReadInt32();
            IList<ICalculationUserNotification> warnings = new List<ICalculationUserNotification>(numWarnings);
            for (int i = 0; i < numWarnings; i++)
            {
                ICalculationUserNotification error = ReadUserNotification();
                warnings.Add(error);
            }
            return warnings;
        }
        public IList<ICalculationUserNotification> ReadInfoMessages()
        {
            // Same two-step lookup, using the pointer at byte 28 of the section.
            Seek(OFFSET_INFOMSGS + SectionOffset);
            long offset = Reader.ReadInt64();
            Seek(offset + SectionOffset);
            int numInfos = Reader.ReadInt32();
            IList<ICalculationUserNotification> infos = new List<ICalculationUserNotification>(numInfos);
            for (int i = 0; i < numInfos; i++)
            {
                ICalculationUserNotification info = ReadUserNotification();
                infos.Add(info);
            }
            return infos;
        }
        #endregion
        #region IFileSection Members
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
        #endregion
        #region Utility Methods
        /// <summary>
        /// Decodes one notification record in the exact field order it was written. Every read
        /// advances the stream, so reordering or dropping a read shifts all later fields and every
        /// following record. Strings use BinaryReader's length-prefixed format.
        /// </summary>
        private ICalculationUserNotification ReadUserNotification()
        {
            int userNotificationNameID = Reader.ReadInt32();
            NotificationLevel notificationLevel = (NotificationLevel)Reader.ReadInt32();
            string message = Reader.ReadString();
            string resolution = Reader.ReadString();
            int numDomainObjects = Reader.ReadInt32();
            string moreInformation = Reader.ReadString();
            int elementID = Reader.ReadInt32();
            int numParameters = Reader.ReadInt32();
            // Three parallel arrays indexed by parameter position; entry i of each describes the
            // same parameter.
            object[] parameterValues = new object[numParameters];
            Unit[] parameterUnits = new Unit[numParameters];
            string[] parameterNames = new string[numParameters];
            if (numParameters > 0)
            {
                for (int i = 0; i < numParameters; i++)
                {
                    // Each parameter starts with a flag. A numeric parameter holds a double, an
                    // int32 unit index resolved through UnitConversionManager, and a name. Any
                    // other parameter holds only a string and is given Unit.None and an empty
                    // name.
                    bool isNumeric = Reader.ReadBoolean();
                    if (isNumeric)
                    {
                        double parameterValue = Reader.ReadDouble();
                        Unit parameterUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)Reader.ReadInt32());
                        string parameterName = Reader.ReadString();
                        parameterValues[i] = parameterValue;
                        parameterUnits[i] = parameterUnit;
                        parameterNames[i] = parameterName;
                    }
                    else
                    {
                        parameterValues[i] = Reader.ReadString();
                        parameterUnits[i] = Unit.None;
                        parameterNames[i] = string.Empty;
                    }
                }
            }
            // The conduit number is optional in the record. When the flag is false no int32
            // follows, and -1 stands for its absence.
            bool hasAssociatedConduitNumber = Reader.ReadBoolean();
            int associatedConduitNumber = -1;
            if (hasAssociatedConduitNumber)
            {
                associatedConduitNumber = Reader.ReadInt32();
            }
            return new CalculationUserNotification(
                userNotificationNameID,
                notificationLevel,
                message,
                resolution,
                numDomainObjects,
                moreInformation,
                elementID,
                parameterValues,
                parameterUnits,
                parameterNames,
                associatedConduitNumber);
        }
        #endregion
    }
}
