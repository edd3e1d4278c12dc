/*
 * Parses a line-based text file into a dictionary of options and a list of nested sections. Lines
 * that are empty or start with "!" are skipped. A line containing a colon becomes an option, and a
 * line starting with "<" hands the shared line enumerator to a new FileSection, which reads
 * options until the next such line. Reading the STORMWATER_DAT option loads the named file into
 * this same dictionary and section list at once, so both files' keys share one namespace.
 */
using Syrofen.Calculations.SWMM5.Flood;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Syrofen.Calculations.SWMM5.Flood.Support
{
    public class ActionSoftData
    {
        public IList<ActionSoftFile.FileSection> Sections { get; } = new List<ActionSoftFile.FileSection>();

        public ActionSoftData(string path)
        {
            FilePath = path;
        }

        /// <summary>
        /// Every part before the colon may match zero characters, so any line holding a colon
        /// counts as an option line.
        /// </summary>
        private Regex _OptionsLineMatch = new Regex(@"[A-Z_]*\s*:");
        
        Dictionary<string, string> _Options = new Dictionary<string, string>();

        /// <summary>
        /// A missing key gives string.Empty rather than throwing, and the indexer below uses the
        /// same lookup.
        /// </summary>
        public string GetOptionValue(string optionName)
        {
            if (_Options.ContainsKey(optionName))
            {
                return _Options[optionName];
            }

            return string.Empty;
        }

        public string FilePath { get; }

        public string this[string optionsLabel] => GetOptionValue(optionsLabel);

        protected bool IsCommemtLine(string line) => string.IsNullOrEmpty(line) || line.Trim().StartsWith("!");
        protected bool IsOptionLine(string line) => _OptionsLineMatch.IsMatch(line);
        protected bool IsSectionLine(string line) => line.Trim().StartsWith("<");

        protected void ReadOptionLine(string line, string  currentFileDirectory)
        {
            // The line is split at the first colon only, so "KEY : C:\data\x" yields key "KEY" and
            // value "C:\data\x".
            var firstColonPosition = line.IndexOf(':');
            var value = line.Substring(firstColonPosition + 1).Trim();
            var key = line.Substring(0, firstColonPosition).Trim();
            
            if (key == ActionSoftStrings.STORMWATER_DAT_MODEL_CONFIGURATION)
            {
                // For directory "C:\run" and value "..\cfg\m.dat", GetFullPath turns the combined
                // path into "C:\cfg\m.dat". A rooted value replaces the directory outright.
                var fullPath = System.IO.Path.Combine(currentFileDirectory, value);

                value = System.IO.Path.GetFullPath(fullPath);
            }

            // Add throws on a key already read, including one repeated in a loaded STORMWATER_DAT
            // file.
            _Options.Add(key, value);

            if (key == ActionSoftStrings.NOMFICH_STORMWATER_DAT)
            {
                ReadStormwaterDatFile();
            }
        }

        protected void LoadDictionaryImpl(string filePathToRead)
        {
            var directory = System.IO.Path.GetDirectoryName(filePathToRead);

            var lines = System.IO.File.ReadAllLines(filePathToRead).ToList();

            var lineEnum = lines.GetEnumerator();

            while (lineEnum.MoveNext())
            {
                var line = lineEnum.Current;

                if (IsCommemtLine(line))
                {
                    continue;
                }

                if (IsOptionLine(line))
                {
                    ReadOptionLine(line, directory);
                }

                if (IsSectionLine(line))
                {
                    // The enumerator is passed by ref, so lines the section consumes advance this
                    // loop as well.
                    Sections.Add(new ActionSoftFile.FileSection(filePathToRead, ref lineEnum));
                }
            }
        }

        private void ReadStormwaterDatFile()
        {
            var stormwaterDat = _Options[ActionSoftStrings.NOMFICH_STORMWATER_DAT];

            // The path is checked as written, not joined to the current directory, and a missing
            // file is skipped silently.
            if (!System.IO.File.Exists(stormwaterDat))
            {
                return;
            }

            LoadDictionaryImpl(stormwaterDat);
        }
    }
}
