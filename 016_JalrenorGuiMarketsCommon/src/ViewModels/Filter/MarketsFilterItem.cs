/*
 * A bindable filter entry for one market curve. It wraps a CurveItemDefinition and reads its name
 * and manual flag from it, while holding selection state of its own.
 */
using Jalrenor.Gui.Markets.Common.Models;
using Prism.Mvvm;

namespace Jalrenor.Gui.Markets.Common.ViewModels.Filter
{
    public class MarketsFilterItem : BindableBase
    {
        #region Private fields

        private readonly CurveItemDefinition _definition;
        private bool _isSelected;
        private bool _canSelect = false;

        #endregion

        #region Constructor

        public MarketsFilterItem(CurveItemDefinition curveItemDefinition)
        {
            _definition = curveItemDefinition;
        }

        #endregion

        #region Given a CurveItemDefinition define all derived properties

        /// <summary>
        /// A method returning the definition. Callers use its ids to link live, draft and manual
        /// items.
        /// </summary>
        public CurveItemDefinition Definition() => _definition;

        /// <summary>
        /// An item counts as manual when its linked curve is a derived curve. This throws if the
        /// definition or its LinkedCurve is null.
        /// </summary>
        public bool IsManual => _definition.LinkedCurve.IsDerivedCurve;

        public string Name => _definition.Name;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool CanSelect
        {
            get => _canSelect;
            set
            {
                _canSelect = value;
                RaisePropertyChanged(nameof(CanSelect));
            }
        }

        /// <summary>
        /// Holds the starting selection for later comparison. Unlike IsSelected, it raises no
        /// change notification.
        /// </summary>
        public bool OriginalIsSelected { get; set; }

        #endregion

        public override string ToString()
        {
            // Used as a debug description. It includes the ids that link live, draft and manual
            // items.
            return $"MarketsFilterItem : {Name} , {_definition.LinkedCurve} , PriceCurveId {_definition.PriceCurveId}, IsDraft {_definition.IsDraft}, PendingCurve {_definition.PendingCurveId}";
        }
    }
}
