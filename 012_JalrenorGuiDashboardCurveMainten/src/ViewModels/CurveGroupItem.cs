/*
 * Wraps a CurveGroup for binding, copying its Id and Name at construction; init-only properties
 * mean Name's change notification fires only then, before any listener exists.
 */
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class CurveGroupItem : BindableBase
{
    private readonly string _name;

    public CurveGroupItem(CurveGroup curveGroup)
    {
        CurveGroup = curveGroup;
        Id = curveGroup.Id;
        Name = curveGroup.Name;
    }

    public CurveGroup CurveGroup { get; init; }
    public int Id { get; init; }

    public string Name
    {
        get => _name;

        init
        {
            _name = value;

            RaisePropertyChanged(nameof(Name));
        }
    }
}
