/*
 * Internal contract for loading a folder by a string id, returning an int.
 */
namespace Fendetec.DMS
{
    interface folderproviders
    {
        int load(string str_folderid);
    }
}
