/*
 * Builds the protobuf reflection descriptor for four message types (FxPriceCurveProto,
 * TenorFxPricesProto, FxPricingFailureProto and FxReference) so their generated classes can expose
 * field metadata. The static constructor decodes an embedded base64 block into descriptor bytes,
 * links it to the Timestamp well-known type descriptor it depends on, and registers each CLR type
 * with its parser and property names. Descriptor then returns that cached result. C# runs the
 * static constructor before the first static member access, so callers need no explicit setup
 * step.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using wkt = global::Google.Protobuf.WellKnownTypes;
namespace Jalrenor.Serialization {

  /// <summary>Holder for reflection information generated from FxPriceCurveProto.proto</summary>
  public static partial class FxPriceCurveProtoReflection {

    #region Descriptor
    /// <summary>File descriptor for FxPriceCurveProto.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor assigns the field before this getter can run, so it is not null
      // once the class has initialised.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If anything in here throws, every later use of the class fails with
    /// TypeInitializationException wrapping that error.
    /// </summary>
    static FxPriceCurveProtoReflection() {
      // The chunks are concatenated and then decoded; a malformed string would throw
      // FormatException here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdGeFByaWNlQ3VydmVQcm90by5wcm90bxIRRHNwLlNlcmlhbGl6YXRpb24a",
            "H2dvb2dsZS9wcm90b2J1Zi90aW1lc3RhbXAucHJvdG8ikgUKEUZ4UHJpY2VD",
            "dXJ2ZVByb3RvEgoKAmlkGAEgASgFEhQKDHByb2R1Y3RfbmFtZRgCIAEoCRIU",
            "CgxwdWJsaXNoZXJfaWQYAyABKAUSEQoJcHVibGlzaGVyGAQgASgJEi0KCXRp",
            "bWVzdGFtcBgFIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASEQoJ",
            "dHJhZGVhYmxlGAYgASgIEhIKCmlzX3Zpc2libGUYByABKAgSDQoFc3RhbGUY",
            "CCABKAgSEAoIdmFsaWRpdHkYCSABKAUSOwoMZGFpbHlfcHJpY2VzGAogASgL",
            "MiUuRHNwLlNlcmlhbGl6YXRpb24uVGVub3JGeFByaWNlc1Byb3RvEjwKDXdl",
            "ZWtseV9wcmljZXMYCyABKAsyJS5Ec3AuU2VyaWFsaXphdGlvbi5UZW5vckZ4",
            "UHJpY2VzUHJvdG8SPQoObW9udGhseV9wcmljZXMYDCABKAsyJS5Ec3AuU2Vy",
            "aWFsaXphdGlvbi5UZW5vckZ4UHJpY2VzUHJvdG8SPwoQcXVhcnRlcmx5X3By",
            "aWNlcxgNIAEoCzIlLkRzcC5TZXJpYWxpemF0aW9uLlRlbm9yRnhQcmljZXNQ",
            "cm90bxI/ChBoYWxmX3llYXJfcHJpY2VzGA4gASgLMiUuRHNwLlNlcmlhbGl6",
            "YXRpb24uVGVub3JGeFByaWNlc1Byb3RvEjwKDWFubnVhbF9wcmljZXMYDyAB",
            "KAsyJS5Ec3AuU2VyaWFsaXphdGlvbi5UZW5vckZ4UHJpY2VzUHJvdG8SQQoP",
            "cHJpY2luZ19mYWlsdXJlGBAgASgLMiguRHNwLlNlcmlhbGl6YXRpb24uRnhQ",
            "cmljaW5nRmFpbHVyZVByb3RvIqMBChJUZW5vckZ4UHJpY2VzUHJvdG8SDgoG",
            "dGVub3JzGAEgAygFEhIKCmJpZF9wcmljZXMYAiADKAESEgoKbWlkX3ByaWNl",
            "cxgDIAMoARISCgphc2tfcHJpY2VzGAQgAygBEhkKEXByZXZfY2xvc2VfcHJp",
            "Y2VzGAUgAygBEhIKCmVmcF9tb250aHMYBiADKAUSEgoKZWZwX3ZhbHVlcxgH",
            "IAMoASKkAQoVRnhQcmljaW5nRmFpbHVyZVByb3RvEhYKDnByaWNlX2N1cnZl",
            "X2lkGAEgASgFEhgKEGRlcml2ZWRfY3VydmVfaWQYAiABKAUSDgoGcmVhc29u",
            "GAMgASgFEjgKEHJlbGF0ZWRfY3VydmVfaWQYBCABKAsyHi5Ec3AuU2VyaWFs",
            "aXphdGlvbi5GeFJlZmVyZW5jZRIPCgdkZXRhaWxzGAUgASgJIi0KC0Z4UmVm",
            "ZXJlbmNlEgoKAmlkGAEgASgFEhIKCmN1cnZlX3R5cGUYAiABKAVCFKoCEURz",
            "cC5TZXJpYWxpemF0aW9uYgZwcm90bzM="));
      // Three things must line up with the decoded bytes. The dependency array must list each
      // imported file, here only Timestamp. The type infos must follow the order of the messages
      // in the descriptor. Each name array must follow field order, so the FxReference array
      // {"Id", "CurveType"} binds its first and second fields. The two leading nulls mean no
      // top-level enums or extensions, and the trailing nulls per message mean no oneofs, nested
      // enums, extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Jalrenor.Serialization.FxPriceCurveProto), global::Jalrenor.Serialization.FxPriceCurveProto.Parser, new[]{ "Id", "ProductName", "PublisherId", "Publisher", "Timestamp", "Tradeable", "IsVisible", "Stale", "Validity", "DailyPrices", "WeeklyPrices", "MonthlyPrices", "QuarterlyPrices", "HalfYearPrices", "AnnualPrices", "PricingFailure" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Jalrenor.Serialization.TenorFxPricesProto), global::Jalrenor.Serialization.TenorFxPricesProto.Parser, new[]{ "Tenors", "BidPrices", "MidPrices", "AskPrices", "PrevClosePrices", "EfpMonths", "EfpValues" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Jalrenor.Serialization.FxPricingFailureProto), global::Jalrenor.Serialization.FxPricingFailureProto.Parser, new[]{ "PriceCurveId", "DerivedCurveId", "Reason", "RelatedCurveId", "Details" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Jalrenor.Serialization.FxReference), global::Jalrenor.Serialization.FxReference.Parser, new[]{ "Id", "CurveType" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
