// Plain stand-in for DW.exe, the outside dynamic-wave solver (an outside engine that no registry
// serves). 076's DynamicEngineBase.RunEngine starts it as it starts the real one: the input file,
// the result file and the text output file, quoted, and "nogui" under unit tests. It computes
// nothing: it checks that the input file is there, writes into the text output that no solver is
// present, writes a result file whose last number is the solver's "calculation did not converge"
// mark (the footer's CALCULATIONNOTCONVERGEMAGICNUMBER, after the header's magic number and a
// known file version), so that the engine reports that the solver could not compute, and ends
// with exit code 1.
using System;
using System.IO;

namespace DW
{
    public static class Program
    {
        public const string NotComputed = "DW.exe is a stand-in: the dynamic-wave solver is not present, so nothing was computed.";

        private const int HeaderMagicNumber = 4321;
        private const int FileVersion = 109;
        private const int CalculationNotConvergeMagicNumber = 12345;

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: DW <input file> <result file> <text output file> [nogui]");
                return 2;
            }
            string inputFileName = args[0];
            string resultFileName = args[1];
            string outputTxtFileName = args[2];

            if (!File.Exists(inputFileName))
            {
                Console.Error.WriteLine("DW: input file not found: " + inputFileName);
                return 2;
            }

            File.WriteAllText(outputTxtFileName, NotComputed + Environment.NewLine + "Input: " + inputFileName + Environment.NewLine);
            using (BinaryWriter writer = new BinaryWriter(File.Create(resultFileName)))
            {
                writer.Write(HeaderMagicNumber);
                writer.Write(FileVersion);
                writer.Write(CalculationNotConvergeMagicNumber);
            }
            Console.Error.WriteLine(NotComputed);
            return 1;
        }
    }
}
