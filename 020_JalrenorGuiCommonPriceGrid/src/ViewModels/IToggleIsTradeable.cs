using System.ComponentModel;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// A live price band whose curve the publisher can switch between tradeable and not.
/// </summary>
public interface IToggleIsTradeable : INotifyPropertyChanged
{
    int? LinkedCurveId { get; }

    bool IsTradeable { get; set; }

    bool CanEditIsTradeable { get; set; }

    bool IsExternallySourced { get; }

    bool CurrentUserIsPublisher { get; }

    PriceCurveSetting PriceCurveSetting();
}
