using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Jalrenor.Serialization;

/// <summary>
/// The JSON settings of the wire (hubs and HTTP bodies), the same on the dashboard and the backend.
/// </summary>
public static class JsonSettingsFactory
{
    private static readonly IContractResolver DefaultResolver = new CustomContractResolver();

    public static JsonSerializerSettings Create(IContractResolver? contractResolver = null) =>
        new()
        {
            ContractResolver = contractResolver ?? DefaultResolver,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };
}
