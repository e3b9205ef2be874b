/*
 * Chooses a serializer for a type and format. Protobuf requests get a dedicated serializer for
 * three known contract types, and every other type falls back to JSON.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Serialization;

public class SerializerFactory : ISerializerFactory
{
    public ISerializer<T> Create<T>(SerializerFormat format = SerializerFormat.Protobuf)
    {
        switch (format)
        {
            case SerializerFormat.Protobuf: return CreateProtobuf<T>();
            case SerializerFormat.Json: return CreateJson<T>();
            // Reached only for format values other than Protobuf or Json, such as an undefined
            // enum value cast in.
            default: throw new ArgumentException($"{typeof(T)} has no serializers defined for {format}");
        }
    }

    private static ISerializer<T> CreateProtobuf<T>()
    {
        var type = typeof(T);

        // Matching is by exact type, so a subclass of a known contract type gets JSON. The cast is
        // valid because T is exactly the matched type.
        if (typeof(MarketDataUpdate) == type)
            return (ISerializer<T>) new MarketDataUpdateSerializer();

        if (typeof(PriceCurve) == type)
            return (ISerializer<T>) new PriceCurveSerializer();
        if (typeof(FxPriceCurve) == type)
            return (ISerializer<T>) new FxPriceCurveSerializer();

        return CreateJson<T>();
    }

    private static ISerializer<T> CreateJson<T>()
    {
        return new JsonSerializer<T>();
    }
}
