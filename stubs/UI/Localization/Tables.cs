// Stand-in for UnityEngine.Localization.Tables.TableReference and TableEntryReference (Localization package): a table name and an entry key, made from strings.
namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        /// <summary>
        /// Every string becomes a collection name here; the package reads a GUID-prefixed one as a
        /// GUID.
        /// </summary>
        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { TableCollectionName = tableCollectionName };
        }

        public override string ToString()
        {
            return TableCollectionName ?? "";
        }
    }

    public struct TableEntryReference
    {
        public string Key { get; private set; }

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { Key = key };
        }

        public override string ToString()
        {
            return Key ?? "";
        }
    }
}
