/// <summary>
/// Key-value store behind Ut.Storage; GetValue gives null for a missing key.
/// </summary>
public interface IStorage
{
    bool HasKey(string key);
    object GetValue(string key);
    void SetValue(string key, object value);
    bool Load();
    void Save();
    void Setup(IParameter parameter);
}
