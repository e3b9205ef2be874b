using System.Text.Json;

namespace Jalrenor.DataContracts.Configuration;

/// <summary>
/// Reads the configuration from jalrenor.json beside the application; without that file every
/// setting keeps its default.
/// </summary>
public class ConfigProvider : IConfigProvider
{
    public const string FileName = "jalrenor.json";

    public ConfigProvider()
    {
        var path = Path.Combine(AppContext.BaseDirectory, FileName);
        Configuration = File.Exists(path)
            ? JsonSerializer.Deserialize<JalrenorConfiguration>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new JalrenorConfiguration()
            : new JalrenorConfiguration();
    }

    public JalrenorConfiguration Configuration { get; }
}
