/*
 * Describes stored file content. The caller assigns a karomidb, the logged-in user, a storage type
 * and a storage path, then reads existence, bytes, length, content type and names through get-only
 * properties. Content is written through the two update overloads or addcontent, each returning an
 * int.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
    public interface IFileContent : IDisposable
    {
        karomidb db { get; set; }
        user loggedinuser { get; set; }
        SqlStorage.dmsassociated dmsassociated { get; set; }

        int storagetype { get; set; }
        string storagepath { set;get;}

        bool ifexists { get;}
        string id { get;}


        byte[] content { get; }
        long contentlength { get; }
        string contenttype { get; }
        string filename { get;}
        string filefullpath { get;}

        /// <summary>
        /// The byte array is passed by ref, so an implementation may replace the caller's array
        /// reference; the second overload also takes a long start index.
        /// </summary>
        int update(ref byte[] byt_content, long long_contentlength, string str_contenttype, string str_extension);
        int update(ref byte[] byt_content, long long_startindex, long long_contentlength, string str_contenttype, string str_extension);
        int addcontent(string str_contentid, long long_contentlength, string str_contenttype, string str_extension);

        bool isnative { get; }
        string documenttype { get; }

        viewersetting viewersetting {get;}
        new void Dispose();
    }
}
