/*
 * Internal contract for loading a file by a string id, returning an int.
 */
namespace Fendetec.DMS
{
    interface fileproviders
    {
        int load(string str_fileid);
    }
}
