// Part of the DevExpress.XtraPrinting stand-in: the sizes of the standard paper kinds, in
// hundredths of an inch (portrait).
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting.Native
{
    public static class PaperSizes
    {
        public static Size GetSize(PaperKind kind, Size customSize)
        {
            switch (kind)
            {
                case PaperKind.Letter:
                case PaperKind.LetterSmall:
                    return new Size(850, 1100);
                case PaperKind.Legal:
                    return new Size(850, 1400);
                case PaperKind.Executive:
                    return new Size(725, 1050);
                case PaperKind.Tabloid:
                case PaperKind.Ledger:
                    return new Size(1100, 1700);
                case PaperKind.A3:
                    return new Size(1169, 1654);
                case PaperKind.A4:
                case PaperKind.A4Small:
                    return new Size(827, 1169);
                case PaperKind.A5:
                    return new Size(583, 827);
                case PaperKind.B4:
                    return new Size(984, 1390);
                case PaperKind.B5:
                    return new Size(717, 1012);
                default:
                    return customSize;
            }
        }
    }
}
