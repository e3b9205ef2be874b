/*
 * Pairs a monthly tenor with an enabled flag, forming one entry in an EfpNarrativeViewModel's
 * month list.
 */
using Jalrenor.DataContracts;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public class EfpMonthItem : BindableBase
{
    private bool _isEnabled;
    private MonthlyTenor _tenor;
    
    /// <summary>
    /// Assigns through the setters, but the PropertyChanged raised here reaches no one, because no
    /// handler can be attached before construction ends.
    /// </summary>
    public EfpMonthItem(MonthlyTenor tenor, bool isEnabled)
    {
        Tenor = tenor;
        IsEnabled = isEnabled;
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value; 
            RaisePropertyChanged();
        }
    }

    public MonthlyTenor Tenor
    {
        get => _tenor;
        set
        {
            _tenor = value; 
            RaisePropertyChanged();
        }
    }
}
