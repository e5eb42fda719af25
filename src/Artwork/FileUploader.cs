/*
 * Carries uploaded files and PDF results: a success flag wraps a list of file records with base64
 * content, and PdfUtilFile pairs a file version id with a PdfInformation. No list is created here,
 * so _FileDetails is null until assigned.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class ArtworkFileUploadDetails
    {
        public bool IsSuccess;
        public FileUploadDetails FileDetails;
    }

    public class FileUploadDetails
    {
        public List<FileDetails> _FileDetails { get; set; }

    }

    public class FileDetails
    {
        public string FileVersionID;
        public string FileBase64;
        public bool IsPdfFile;
        public bool IsRunutil;
    }

    public class PdfUtilFile
    {
        public string FileVersionID;
        public PdfInformation Pdfinformations;
    }
}
