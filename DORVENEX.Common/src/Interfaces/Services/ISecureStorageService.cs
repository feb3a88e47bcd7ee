namespace DORVENEX.Common.Interfaces.Services
{
    /// <summary>
    /// The device's key store: values kept per user id and key.
    /// </summary>
    public interface ISecureStorageService
    {
        void Store(string userId, string key, string value);

        string Restore(string userId, string key);

        void Remove(string userId, string key);
    }
}
