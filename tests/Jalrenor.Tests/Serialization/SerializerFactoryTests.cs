/*
 * Checks which serializer the factory returns for each type and that the returned serializers
 * round-trip values. The dedicated serializers cover PriceCurve, FxPriceCurve and
 * MarketDataUpdate. JsonSerializer<T> covers any other type and any explicit SerializerFormat.Json
 * request. A format value the factory does not handle throws ArgumentException.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Serialization;

namespace Jalrenor.Tests.Serialization;

public class SerializerFactoryTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test gets its own factory.
    /// </summary>
    private readonly ISerializerFactory _factory = new SerializerFactory();

    private static readonly DateTime Time = new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc);

    [Fact]
    public void Create_PicksProtobufForCurvesAndUpdatesAndJsonForEverythingElse()
    {
        Assert.IsType<PriceCurveSerializer>(_factory.Create<PriceCurve>());
        Assert.IsType<FxPriceCurveSerializer>(_factory.Create<FxPriceCurve>());
        Assert.IsType<MarketDataUpdateSerializer>(_factory.Create<MarketDataUpdate>());
        Assert.IsType<JsonSerializer<string>>(_factory.Create<string>());
        Assert.IsType<JsonSerializer<PriceCurve>>(_factory.Create<PriceCurve>(SerializerFormat.Json));
        Assert.Throws<ArgumentException>(() => _factory.Create<PriceCurve>((SerializerFormat)7));
    }

    [Fact]
    public void ProtobufSerializers_RoundTripTheirTypes()
    {
        // The FX curve sets every flag and a null bid price, so the round trip must keep nullable
        // entries and their positions in the price lists.
        var fx = new FxPriceCurve
        {
            Id = 4, ProductName = "EURUSD", PublisherId = 9, Publisher = "pub", Timestamp = Time,
            Tradeable = true, IsVisible = true, Stale = true,
            MonthlyPrices = new TenorPrices<MonthlyTenor>
            {
                Tenors = { new MonthlyTenor(202701), new MonthlyTenor(202702) },
                BidPrices = { 1.1, null }, MidPrices = { 1.2, 1.3 }, AskPrices = { 1.3, 1.4 }
            }
        };
        var curve = new PriceCurve
        {
            Id = 1, Timestamp = Time, Validity = ValidityIndicator.Stale,
            DailyPrices = new TenorPrices<DailyTenor> { Tenors = { new DailyTenor(20270104) }, MidPrices = { 80.5 } }
        };
        var update = new MarketDataUpdate
        {
            PriceCurves = { curve },
            FxPriceCurves = { fx },
            Timestamp = Time
        };

        var serializer = _factory.Create<MarketDataUpdate>();
        // The update nests both curve kinds, so one round trip exercises curve serialization
        // inside the update serializer; the FX curve is then round-tripped again on its own.
        var back = serializer.Deserialize(serializer.Serialize(update));

        Assert.Equal(Time, back.Timestamp);
        Assert.Equivalent(curve, Assert.Single(back.PriceCurves));
        var fxBack = Assert.Single(back.FxPriceCurves);
        Assert.Equivalent(fx, fxBack);
        var fxSerializer = _factory.Create<FxPriceCurve>();
        Assert.Equivalent(fx, fxSerializer.Deserialize(fxSerializer.Serialize(fx)));
    }

    [Fact]
    public void JsonSerializer_RoundTripsOtherTypes()
    {
        var serializer = _factory.Create<Dictionary<string, int>>();

        var back = serializer.Deserialize(serializer.Serialize(new Dictionary<string, int> { ["a"] = 1 }));

        Assert.Equal(1, back["a"]);
    }
}
