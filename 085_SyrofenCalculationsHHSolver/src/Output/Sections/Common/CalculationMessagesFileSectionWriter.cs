using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// The calculation messages section: version, section size, then the offsets (from the section
    /// start) of the fatal error, warning and information lists, each an int count followed by its
    /// messages. The messages are those the run gave the data reader's message manager.
    /// </summary>
    public class CalculationMessagesFileSectionWriter : FileSectionWriterBase
    {
        public CalculationMessagesFileSectionWriter()
            : base(OutputSectionType.CalculationMessages)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            ISolverMessageManager messages = Engine.Current.DataReader.Messages;
            IList<IUserNotification>[] lists = { messages.FatalErrorMessages, messages.WarningMessages, messages.InfoMessages };

            long start = writer.BaseStream.Position;
            writer.Write(Version);
            writer.Write(0L);
            long offsets = writer.BaseStream.Position;
            writer.Write(0L);
            writer.Write(0L);
            writer.Write(0L);

            long[] listOffsets = new long[lists.Length];
            for (int i = 0; i < lists.Length; i++)
            {
                listOffsets[i] = writer.BaseStream.Position - start;
                writer.Write(lists[i] == null ? 0 : lists[i].Count);
                if (lists[i] != null)
                {
                    foreach (IUserNotification notification in lists[i])
                        WriteNotification(writer, notification);
                }
            }

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 4, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(offsets, SeekOrigin.Begin);
            for (int i = 0; i < listOffsets.Length; i++)
                writer.Write(listOffsets[i]);
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// One message as the reader takes it back: element type, level, message key, source key,
        /// element id, help id, scenario id, the parameters (a number with its unit and formatter,
        /// or a text), then the time step when it has one.
        /// </summary>
        private static void WriteNotification(BinaryWriter writer, IUserNotification notification)
        {
            writer.Write(notification.ElementType);
            writer.Write((int)notification.Level);
            writer.Write(notification.MessageKey ?? string.Empty);
            writer.Write(notification.SourceKey ?? string.Empty);
            writer.Write(notification.ElementId);
            writer.Write(notification.HelpId ?? string.Empty);
            writer.Write(notification.ScenarioId);

            object[] parameters = notification.Parameters ?? new object[0];
            writer.Write(parameters.Length);
            for (int i = 0; i < parameters.Length; i++)
            {
                object value = parameters[i];
                bool isNumeric = value is double || value is float || value is int || value is long || value is short || value is decimal;
                writer.Write(isNumeric);
                if (isNumeric)
                {
                    Unit unit = notification.WorkingUnits != null && i < notification.WorkingUnits.Length ? notification.WorkingUnits[i] : null;
                    string formatter = notification.NumericFormatterKeys != null && i < notification.NumericFormatterKeys.Length ? notification.NumericFormatterKeys[i] : null;
                    writer.Write(Convert.ToDouble(value));
                    writer.Write((int)(unit ?? Unit.None).UnitIndex);
                    writer.Write(formatter ?? string.Empty);
                }
                else
                {
                    writer.Write(value == null ? string.Empty : value.ToString());
                }
            }

            ICalculationUserNotification calculation = notification as ICalculationUserNotification;
            bool hasTimeStep = calculation != null && calculation.TimeStepIndex >= 0;
            writer.Write(hasTimeStep);
            if (hasTimeStep)
                writer.Write(calculation.TimeStepIndex);
        }
    }
}
