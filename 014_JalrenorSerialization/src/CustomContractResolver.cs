using System.Reflection;
using Jalrenor.DataContracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Jalrenor.Serialization;

/// <summary>
/// The JSON contract of the wire types, shared by the dashboard and the backend. Immutable types are
/// read through private setters or their constructor, enums travel as names, and tenors through
/// <see cref="TenorJsonConverter"/> (concrete tenors) and <see cref="TenorKindJsonConverter"/>
/// (members typed <see cref="ITenor"/>).
/// </summary>
public class CustomContractResolver : DefaultContractResolver
{
    private static readonly JsonConverter EnumConverter = new StringEnumConverter();
    private static readonly JsonConverter TenorConverter = new TenorJsonConverter();
    private static readonly JsonConverter TenorKindConverter = new TenorKindJsonConverter();

    protected override JsonConverter? ResolveContractConverter(Type objectType)
    {
        var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
        if (type.IsEnum) return EnumConverter;
        if (type == typeof(ITenor)) return TenorKindConverter;
        if (type.IsValueType && typeof(ITenor).IsAssignableFrom(type)) return TenorConverter;
        return base.ResolveContractConverter(objectType);
    }

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var property = base.CreateProperty(member, memberSerialization);
        if (!property.Writable && member is PropertyInfo { SetMethod: not null })
        {
            property.Writable = true;
        }

        if (property.PropertyType == typeof(ITenor))
        {
            property.Converter = TenorKindConverter;
        }

        return property;
    }

    protected override JsonProperty CreatePropertyFromConstructorParameter(JsonProperty? matchingMemberProperty, ParameterInfo parameterInfo)
    {
        var property = base.CreatePropertyFromConstructorParameter(matchingMemberProperty, parameterInfo);
        if (property.PropertyType == typeof(ITenor))
        {
            property.Converter = TenorKindConverter;
        }

        return property;
    }

    /// <summary>
    /// A type without a parameterless constructor and with more than one constructor is built through
    /// the one whose parameters best match its properties by name and type.
    /// </summary>
    protected override JsonObjectContract CreateObjectContract(Type objectType)
    {
        var contract = base.CreateObjectContract(objectType);
        if (contract.DefaultCreator != null || contract.CreatorParameters.Count > 0 || objectType.IsAbstract || objectType.IsInterface)
        {
            return contract;
        }

        var constructor = objectType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                                    .Where(c => !c.GetParameters().Any(p => p.ParameterType == objectType))
                                    .OrderByDescending(c => c.IsPublic)
                                    .ThenByDescending(c => c.GetParameters().Count(p => MatchesProperty(objectType, p)))
                                    .ThenByDescending(c => c.GetParameters().Length)
                                    .FirstOrDefault();
        if (constructor == null)
        {
            return contract;
        }

        contract.OverrideCreator = args => constructor.Invoke(args);
        foreach (var parameter in CreateConstructorParameters(constructor, contract.Properties))
        {
            contract.CreatorParameters.Add(parameter);
        }

        return contract;
    }

    private static bool MatchesProperty(Type objectType, ParameterInfo parameter) =>
        objectType.GetProperties().Any(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase) && p.PropertyType == parameter.ParameterType);
}
