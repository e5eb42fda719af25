/*
 * Value type pairing an object type string with an object id string; a default instance has both
 * fields null.
 */
namespace Fendetec.Global
{
    public struct SFendetecObject
    {
        public string object_type;
        public string object_id;
    }
}
