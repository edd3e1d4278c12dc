/*
 * Runs a hydrograph import in two stages and reports each one through a progress indicator. It
 * reads the file first, then hands each parsed hydrograph to the converter. Load stops after the
 * first stage that fails and keeps that stage's message for GetOutputMessage. After a full
 * success, no message is set.
 */
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System.IO;

namespace Syrofen.StormSewer.Support.HydrographImporter
{
    public class BulkHydrographFileImporter
    {
        string _OutputMessage;

        HydrographConverter _Converter;
        HydrographFile _File;

        public BulkHydrographFileImporter(string filePath, UnitConversionManager.UnitIndex timeUnit, UnitConversionManager.UnitIndex flowUnit,
            HydrographConverter converter)
        {
            _File = new HydrographFile(filePath, timeUnit, flowUnit);
            _Converter = converter;
        }

        /// <summary>
        /// Returns true only when the file read cleanly and the converter found no missing and no
        /// duplicate labels.
        /// </summary>
        public bool Load(IProgressIndicator indicator)
        {
            if (LoadFile(indicator))
            {
                if (ImportHydrographs(indicator))
                {
                    return true;
                }
                else
                {
                    _OutputMessage = _Converter.GetOutputMessage();
                }
            }
            else
            {
                _OutputMessage = _File.GetOutputMessage();
            }
            return false;
        }

        bool LoadFile(IProgressIndicator indicator)
        {
            // Reading is shown as one task with a single step around the whole file load.
            indicator.AddTask(string.Format("Reading File: {0}", Path.GetFileName(_File.FilePath)));
            indicator.IncrementTask();

            indicator.BeginTask(1);

            bool success = _File.Load();

            indicator.IncrementStep();
            indicator.EndTask();

            return success;
        }

        bool ImportHydrographs(IProgressIndicator indicator)
        {
            // The hydrographs are turned into a list first, so their count is known before
            // BeginTask.
            var hydrographs = _File.GetHydrographs().ToList();

            indicator.AddTask("Loading Hydrographs...");
            indicator.IncrementTask();

            indicator.BeginTask(hydrographs.Count);
            foreach (var hydrograph in hydrographs)
            {
                _Converter.ApplyHydrographToElement(hydrograph);
                indicator.IncrementStep();
            }
            indicator.EndTask();

            // Done is reached only after the import stage. It is not reached when reading the file
            // fails.
            indicator.Done();
            // Matched hydrographs have already been written by this point, so a false result can
            // still leave some elements updated.
            return _Converter.MissingElements.Count == 0 && _Converter.DuplicateElements.Count == 0;
        }



        public HydrographConverter Converter
        {
            get { return _Converter; }
        }

        public string GetOutputMessage()
        {
            return _OutputMessage;
        }

    }
}
