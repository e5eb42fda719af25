/*
 * Holds PDF details as plain data: layer, color and font names, plus five lists of doubles for
 * each page's boxes. PdfUtilFile and ArtworkBoundingBox reuse these types. No list here is created
 * by default, so each stays null until assigned.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class PdfInformation
    {
        public List<string> Layers { get; set; }
        public List<string> Colors { get; set; }
        public List<string> Fonts { get; set; }
        public Boxes Boxes { get; set; }
    }

    public class Boxes
    {
        public List<Page> pages { get; set; }
    }

    public class Page
    {
        public List<double> ArtBox { get; set; }
        public List<double> TrimBox { get; set; }
        public List<double> BleedBox { get; set; }
        public List<double> CropBox { get; set; }
        public List<double> MediaBox { get; set; }
    }
}
