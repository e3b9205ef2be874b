/*
 * Wraps a CurrencyCode for binding, copying its Id and Code at construction. All properties are
 * init-only, so Code's change notification fires only during construction, before any listener
 * exists.
 */
using Jalrenor.DataContracts;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class CurrencyCodeItem : BindableBase
{
    private readonly string _code;

    public CurrencyCodeItem(CurrencyCode currencyCode)
    {
        CurrencyCode = currencyCode;
        Id = currencyCode.Id;
        Code = currencyCode.Code;
    }

    public CurrencyCode CurrencyCode { get; init; }
    public int Id { get; init; }

    public string Code
    {
        get => _code;

        init
        {
            _code = value;

            RaisePropertyChanged(nameof(Code));
        }
    }

}
