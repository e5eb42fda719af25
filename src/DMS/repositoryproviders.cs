/*
 * Internal contract for loading a repository by a string id, returning an int.
 */
namespace Fendetec.DMS
{
    interface repositoryproviders
    {
        int load(string str_repositoryid);
    }
}
