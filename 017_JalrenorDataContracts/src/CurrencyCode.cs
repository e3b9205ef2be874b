/*
 * Identifiable currency code holding its Id, code text and entity status, all set once by the
 * constructor.
 */
namespace Jalrenor.DataContracts;

public class CurrencyCode : IIdentifiable
{
    public CurrencyCode(int id, string code, EntityStatus status)
    {
        Id = id;
        Code = code;
        Status = status;
    }

    public int Id { get; }
    public string Code { get; }
    public EntityStatus Status { get; }
}
