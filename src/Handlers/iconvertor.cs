/*
 * Converter contract working on file paths. convert and createthumbnail write into a convert
 * location and return a created flag and the content bytes through out parameters. extracttext
 * saves to a path, getproperties returns an info XML string, and createwatermark produces a
 * watermark. Each returns an int with error text out, and the XmlDocument is passed by ref so an
 * implementation may replace it.
 */
using System;
using System.Xml;

namespace Fendetec.Handlers
{
    public interface Iconvertor : IDisposable
    {
        bool Logenabled { get; set; }
        string addonpath { get; set;}

        int convert(string str_filepath, string str_convertlocation, ref XmlDocument obj_xmldoc, int int_exitperiod, string str_inputfilename, out bool bool_iscreated, out byte[] byte_content, out string str_errortext);
        int extracttext(string str_filepath, string str_savepath, out string str_errortext);
        int getproperties(string str_filepath, out string str_infoxml, out string str_errortext);
        int createwatermark(string str_filepath, string str_convertlocation, ref XmlDocument obj_xmldoc, int int_exitperiod, string str_inputfilename,   out string str_errortext);
        int createthumbnail(int int_width, int int_height, string str_thumbid, string str_inputfilepath, string str_outputfile, int int_exitperiod, string str_convertlocation, ref XmlDocument obj_xmldoc, out bool bool_iscreated, out byte[] byte_content, out string str_errortext);
        new void Dispose();
    }
}
