/*
 * Holds the bindable state of a manual curve draft page. ActionedBy and ActionDescription raise
 * change notification on each set. It also exposes an embedded curve editor view model and a
 * back-navigation command.
 */
using DevExpress.Mvvm;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.ViewModels;

public class ManualCurveDraftViewModel : BindableBase
{
    private string? _actionedBy;
    private string? _actionDescription;

    /// <summary>
    /// The null! only silences the nullable warning, so the command stays null until something
    /// assigns it.
    /// </summary>
    public Prism.Commands.DelegateCommand NavigateBackCommand { get; set; } = null!;
    public ManualCurveEditorViewModel ManualCurve { get; } = new();

    public string? ActionedBy
    {
        get => _actionedBy;
        set
        {
            _actionedBy = value;
            RaisePropertyChanged();
        }
    }

    public string? ActionDescription
    {
        get => _actionDescription;
        set
        {
            _actionDescription = value;
            RaisePropertyChanged();
        }
    }
}
