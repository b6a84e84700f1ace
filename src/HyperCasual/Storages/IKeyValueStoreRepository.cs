/*
 * Contract that returns the KeyValueStore for a given string key.
 */
namespace HyperCasual.Storages
{
    public interface IKeyValueStoreRepository
    {
        KeyValueStore Get(string key);
    }
}
