/*
 * Loads a whole file when it is constructed. Its nested section type reads one block of option
 * lines from an enumerator that it shares with the outer reading loop.
 */
using Syrofen.Calculations.SWMM5.Flood;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Syrofen.Calculations.SWMM5.Flood.Support
{
    public class ActionSoftFile : ActionSoftData
    {
        public ActionSoftFile(string path) : base(path)
        {
            LoadDictionary();
        }

        public class FileSection : ActionSoftData
        {
            public FileSection(string filePath, ref List<string>.Enumerator lineEnum) : base(filePath)
            {
                LoadDictionary(ref lineEnum);
            }

            void LoadDictionary(ref List<string>.Enumerator le)
            {
                // The loop stops at the end of input or on the next line starting with "<". Only
                // option lines are kept, so no deeper sections are built here.
                while (le.MoveNext() && !IsSectionLine(le.Current))
                {
                    if (IsCommemtLine(le.Current))
                    {
                        continue;
                    }

                    if (IsOptionLine(le.Current))
                    {
                        // Relative MODEL_CONFIGURATION values resolve against the directory of the
                        // file the section came from.
                        ReadOptionLine(le.Current, Path.GetDirectoryName(FilePath));
                    }
                }
            }
        }

        private void LoadDictionary()
        {
            LoadDictionaryImpl(FilePath);
        }
    }
}
