namespace Jalrenor.DataContracts.Configuration;

/// <summary>A configuration value the server holds, keyed by category and name.</summary>
public class DynamicConfiguration
{
    public DynamicConfiguration(int id, string categoryName, string configName, string configValue)
    {
        Id = id;
        CategoryName = categoryName;
        ConfigName = configName;
        ConfigValue = configValue;
    }

    public int Id { get; }
    public string CategoryName { get; }
    public string ConfigName { get; }
    public string ConfigValue { get; }
}
