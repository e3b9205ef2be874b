/*
 * Common integer Id contract, implemented here by FxCurveDefinition and User.
 */
namespace Jalrenor.DataContracts;

public interface IIdentifiable
{
    int Id { get; }
}
