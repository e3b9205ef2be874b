/*
 * Registers the premium editor's services and defines the views and view models used to edit a
 * price curve's fees and its volume and validity premium rows. FeesAndPremiumsProvider fills a
 * PremiumsEditorViewModel from a PriceCurvePremium. It stores the model, copies the five fee
 * values into PriceCurveFees, and rebuilds both row collections in threshold order, creating each
 * row through a controller factory. Each row view model keeps its controller as an IDisposable and
 * disposes it only on an explicit Dispose. CanEditPremiums must be set before
 * UpdateFeesAndPremiums runs, and ResetFeesAndPremiums needs an earlier UpdateFeesAndPremiums
 * call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;
using Jalrenor.Gui.Dashboard.Common.ViewModels.EntityItems;
using Jalrenor.Gui.Dashboard.Premiums.Controllers;
using Jalrenor.Gui.Dashboard.Premiums.Services;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using Prism.Mvvm;
using ServiceCollection.Extensions.Modules;
namespace Jalrenor.Gui.Dashboard.Premiums
{
	[ExcludeFromCodeCoverage]
	public class PremiumsModule : Module
	{
		/// <summary>
		/// Singletons share one instance across the container, so the single
		/// FeesAndPremiumsProvider keeps one _marginPrecision for every caller. The singleton
		/// PremiumsEditorView resolves its transient controller once, when the view itself is
		/// built; transient services get a new instance on every resolve.
		/// </summary>
		protected override void Load(IServiceCollection services)
		{
			base.Load(services);
			services.AddSingleton<Views.PremiumsEditorView>();
			services.AddSingleton<IFeesAndPremiumsProvider, FeesAndPremiumsProvider>();
			services.AddSingleton<IPremiumRowValidationService, PremiumRowValidationService>();
			services.AddSingleton<IPremiumsEditorToolBarCalculator, PremiumsEditorToolBarCalculator>();
			services.AddSingleton<IPriceCurvePremiumBuilder, PriceCurvePremiumBuilder>();
			services.AddSingleton<IUserPriceCurvePermissionsService, UserPriceCurvePermissionsService>();
			services.AddTransient<IPriceCurveFeesService, PriceCurveFeesService>();
			services.AddTransient<IDuplicatePremiumItemsService, DuplicatePremiumItemsService>();
			services.AddTransient<IPremiumThresholdRowService, PremiumThresholdItemCollectionService>();
			services.AddTransient<IPremiumRowSortingService, PremiumRowSortingService>();
			services.AddTransient<IPremiumRowsAddEnabledService, PremiumRowsAddEnabledService>();
			services.AddTransient<IPremiumRowsDeleteEnabledService, PremiumRowsDeleteEnabledService>();
			services.AddTransient<IValidityPremiumItemViewModelController, ValidityPremiumItemViewModelController>();
			services.AddTransient<IVolumePremiumItemViewModelController, VolumePremiumItemViewModelController>();
			services.AddTransient<IPremiumsEditorViewModelController, PremiumsEditorViewModelController>();
			// These register factories for the two row controllers. FeesAndPremiumsProvider
			// receives IServiceFactory of these interfaces through its [Inject] properties and
			// calls Create once per row.
			services.AddFactory<IVolumePremiumItemViewModelController, VolumePremiumItemViewModelController>();
			services.AddFactory<IValidityPremiumItemViewModelController, ValidityPremiumItemViewModelController>();
			// This runs after every registration above. FeesAndPremiumsProvider takes its row
			// factories through [Inject] properties rather than constructor parameters.
			services.AddPropertyInjectedServices();
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.Views
{
	/// <summary>
	/// Interaction logic for PremiumsEditorControl.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	public partial class PremiumsEditorControl : System.Windows.Controls.UserControl
	{
		public PremiumsEditorControl()
		{
			this.InitializeComponent();
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.Views
{
	/// <summary>
	/// Interaction logic for PremiumsEditorView.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	public partial class PremiumsEditorView : System.Windows.Controls.UserControl
	{
		public PremiumsEditorView(IPremiumsEditorViewModelController controller)
		{
			// The DataContext is assigned before InitializeComponent, so bindings declared in the
			// XAML see the controller's view model as soon as they are created.
			DataContext = controller.ViewModel;
			this.InitializeComponent();
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.ViewModels
{
	/// <summary>
	/// Bindable state of the premiums editor. The row collections are replaced as a whole by
	/// FeesAndPremiumsProvider, while PriceCurveFees stays the same object and is updated in place.
	/// </summary>
	public class PremiumsEditorViewModel : BindableBase
	{
		public DelegateCommand AddVolumePremiumCommand { get; set; }
		public DelegateCommand AddValidityPremiumCommand { get; set; }
		/// <summary>
		/// Stores the source premium without raising PropertyChanged. It is read back only through
		/// Model(), which ResetFeesAndPremiums uses to rebuild the rows.
		/// </summary>
		public void SetModel(PriceCurvePremium value)
		{
			_priceCurvePremium = value;
		}
		/// <summary>
		/// Returns null until SetModel has been called, even though the return type is not marked
		/// nullable.
		/// </summary>
		public PriceCurvePremium Model() { return _priceCurvePremium; }
		
		public IList<PriceCurveDefinitionItem>? PriceCurveDefinitions
		{
			get => _priceCurveDefinitions;
			set
			{
				_priceCurveDefinitions = value;
				RaisePropertyChanged(nameof(PriceCurveDefinitions));
			}
		}
		public PriceCurveDefinitionItem? SelectedPriceCurveDefinition
		{
			get => _selectedPriceCurveDefinition;
			set
			{
				_selectedPriceCurveDefinition = value;
				RaisePropertyChanged(nameof(SelectedPriceCurveDefinition));
			}

		}
		/// <summary>
		/// The provider assigns a new ObservableCollection on each update, so the view gets one
		/// PropertyChanged for the whole list instead of one change per row.
		/// </summary>
		public ObservableCollection<VolumePremiumItemViewModel> VolumePremiums
		{
			get => _volumePremiums;
			set
			{
				_volumePremiums = value;
				RaisePropertyChanged();
			}
		}
		
		public ObservableCollection<ValidityPremiumItemViewModel> ValidityPremiums
		{
			get => _validityPremiums;
			set
			{
				_validityPremiums = value;
				RaisePropertyChanged();
			}
		}
		public bool IsBusy
		{
			get => _isBusy;
			set
			{
				_isBusy = value;
				RaisePropertyChanged();
			}
		}
		public string BusyText
		{
			get => _busyText;
			set
			{
				_busyText = value;
				RaisePropertyChanged();
			}
		}
		/// <summary>
		/// FeesAndPremiumsProvider reads this flag to decide whether an empty volume list gets a
		/// default row, so it must be set before UpdateFeesAndPremiums runs.
		/// </summary>
		public bool CanEditPremiums
		{
			get => _canEditPremiums;
			set
			{
				_canEditPremiums = value;
				RaisePropertyChanged();
			}
		}
		public bool ShowPremiums
		{
			get => _showPremiums;
			set
			{
				_showPremiums = value;
				RaisePropertyChanged();
			}
		}
		public bool CanAddVolumePremiums
		{
			get => _canAddVolumePremiums;
			set
			{
				_canAddVolumePremiums = value;
				RaisePropertyChanged();
			}
		}
		public bool CanAddValidityPremiums
		{
			get => _canAddValidityPremiums;
			set
			{
				_canAddValidityPremiums = value;
				RaisePropertyChanged();
			}
		}
		
		public string UnitOfMeasureText
		{
			get => _unitOfMeasureText;
			set
			{
				_unitOfMeasureText = value;
				RaisePropertyChanged();
			}
		}
		private IList<PriceCurveDefinitionItem>? _priceCurveDefinitions;
		private PriceCurveDefinitionItem? _selectedPriceCurveDefinition;

		/// <summary>
		/// Get-only and created once with the view model. Fee updates write into this object, so
		/// bindings to it are never detached.
		/// </summary>
		public PriceCurveFeesViewModel PriceCurveFees { get; } = new();
		
		private PriceCurvePremium? _priceCurvePremium;
		private ObservableCollection<VolumePremiumItemViewModel>? _volumePremiums;
		private ObservableCollection<ValidityPremiumItemViewModel>? _validityPremiums;
		private string? _unitOfMeasureText;
		private bool _canEditPremiums;
		private bool _showPremiums;
		private bool _canAddVolumePremiums;
		private bool _canAddValidityPremiums;
		private bool _isBusy;
		private string? _busyText;
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.ViewModels
{
	/// <summary>
	/// Bindable copy of a PriceCurveFees model. Writing a fee value neither updates the model nor
	/// sets the matching *Changed flag, because each flag is a separate property.
	/// </summary>
	public class PriceCurveFeesViewModel : BindableBase
	{
		/// <summary>
		/// Stores the model without raising PropertyChanged. The fee properties are filled
		/// separately by FeesAndPremiumsProvider.
		/// </summary>
		public void SetModel(PriceCurveFees model)
		{
			this._model = model;
		}
		public PriceCurveFees? Model() { return _model; }
		
		public double InternalPlatformFee
		{
			get => _internalPlatformFee;
			set
			{
				_internalPlatformFee = value;
				RaisePropertyChanged(nameof(InternalPlatformFee));
			}
		}

		public double ExternalPlatformFee
		{
			get => _externalPlatformFee;
			set
			{
				_externalPlatformFee = value;
				RaisePropertyChanged(nameof(ExternalPlatformFee));
			}
		}
		public double InternalServiceFee
		{
			get => _internalServiceFee;
			set
			{
				_internalServiceFee = value;
				RaisePropertyChanged(nameof(InternalServiceFee));
			}
		}

		public double BrokerageFee
		{
			get => _brokerageFee;
			set
			{
				_brokerageFee = value;
				RaisePropertyChanged(nameof(BrokerageFee));
			}
		}
		public double ClearingFee
		{
			get => _clearingFee;
			set
			{
				_clearingFee = value;
				RaisePropertyChanged(nameof(ClearingFee));
			}
		}
		
		public bool InternalPlatformFeeChanged
		{
			get => _internalPlatformFeeChanged;
			set
			{
				_internalPlatformFeeChanged = value;
				RaisePropertyChanged(nameof(InternalPlatformFeeChanged));
			}
		}
		public bool ExternalPlatformFeeChanged
		{
			get => _externalPlatformFeeChanged;
			set
			{
				_externalPlatformFeeChanged = value;
				RaisePropertyChanged(nameof(ExternalPlatformFeeChanged));
			}
		}
		public bool InternalServiceFeeChanged
		{
			get => _internalServiceFeeChanged;
			set
			{
				_internalServiceFeeChanged = value;
				RaisePropertyChanged(nameof(InternalServiceFeeChanged));
			}
		}
		public bool BrokerageFeeChanged
		{
			get => _brokerageFeeChanged;
			set
			{
				_brokerageFeeChanged = value;
				RaisePropertyChanged(nameof(BrokerageFeeChanged));
			}
		}
		public bool ClearingFeeChanged
		{
			get => _clearingFeeChanged;
			set
			{
				_clearingFeeChanged = value;
				RaisePropertyChanged(nameof(ClearingFeeChanged));
			}
		}

		private double _internalPlatformFee;
		private double _externalPlatformFee;
		private double _internalServiceFee;
		private double _brokerageFee;
		private double _clearingFee;
		private bool _internalPlatformFeeChanged;
		private bool _externalPlatformFeeChanged;
		private bool _internalServiceFeeChanged;
		private bool _brokerageFeeChanged;
		private bool _clearingFeeChanged;
		private PriceCurveFees? _model;
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.ViewModels
{
	/// <summary>
	/// Row view model for a time-based premium. It holds its controller only as an IDisposable and
	/// disposes it together with the row.
	/// </summary>
	public sealed class ValidityPremiumItemViewModel : EditableItem, IPremiumThresholdItem
	{
		private readonly IDisposable _controller;

		[ExcludeFromCodeCoverage]
		~ValidityPremiumItemViewModel()
		{
			Dispose(false);
		}
		public ValidityPremiumItemViewModel(IDisposable controller)
		{
			_controller = controller;
		}
		public void SetModel(ValidityPremium value)
		{
			_validityPremium = value;
		}

		public ValidityPremium? Model() { return _validityPremium; }

		public DelegateCommand? DeleteCommand { get; set; }
		public DelegateCommand? UndoDeleteCommand { get; set; }

		/// <summary>
		/// Holds minutes, derived by the provider as ThresholdInSeconds / 60, while ThresholdInSecs
		/// keeps the raw seconds. For example, 600 seconds gives Threshold 10 and ThresholdInSecs
		/// 600.
		/// </summary>
		public int? Threshold
		{
			get => _threshold;
			set
			{
				_threshold = value;
				RaisePropertyChanged();
			}
		}
		public int? ThresholdInSecs
		{
			get => _thresholdInSecs;
			set
			{
				_thresholdInSecs = value;
				RaisePropertyChanged();
			}
		}
		public double BidMargin
		{
			get => _bidMargin;
			set
			{
				_bidMargin = value;
				RaisePropertyChanged();
			}
		}

		public double AskMargin
		{
			get => _askMargin;
			set
			{
				_askMargin = value;
				RaisePropertyChanged();
			}
		}

		public int MarginPrecision
		{
			get => _marginPrecision;
			set
			{
				_marginPrecision = value;
				RaisePropertyChanged();
			}
		}
		/// <summary>
		/// The provider assigns every validity row the same static list instance, whose first entry
		/// is null.
		/// </summary>
		public IList<int?>? AvailableThresholds
		{
			get => _availableThresholds;
			set
			{
				_availableThresholds = value;
				RaisePropertyChanged(nameof(AvailableThresholds));
			}
		}

		public bool CanDelete
		{
			get => _canDelete;
			set
			{
				_canDelete = value;
				RaisePropertyChanged();
			}
		}

		private ValidityPremium? _validityPremium;
		private int? _threshold;
		private int? _thresholdInSecs;
		private IList<int?>? _availableThresholds;
		private double _bidMargin;
		private double _askMargin;
		private int _marginPrecision;
		private bool _canDelete;
		
		private bool _disposed;
		/// <summary>
		/// The _disposed guard turns repeated calls into no-ops. The controller is disposed only on
		/// the explicit path (disposing true), but the flag is set on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_disposed) { return; }
			if (disposing)
			{
                _controller?.Dispose();
			}
			_disposed = true;
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.ViewModels
{
	/// <summary>
	/// Row view model for a volume premium. Threshold is taken directly from ThresholdInUoM, with
	/// no seconds field and no threshold list; CanDelete is not set by the provider.
	/// </summary>
	public sealed class VolumePremiumItemViewModel : EditableItem, IPremiumThresholdItem
	{
		/// <summary>
		/// The finalizer passes false, so the controller is disposed only by an explicit Dispose.
		/// </summary>
		~VolumePremiumItemViewModel()
		{
			Dispose(false);
		}

		public VolumePremiumItemViewModel(IDisposable controller)
		{
			_controller = controller;
		}

		public void SetModel(VolumePremium value)
		{
			_volumePremium = value;
		}

		public VolumePremium? Model() { return _volumePremium; }

		public DelegateCommand? DeleteCommand { get; set; }
		public DelegateCommand? UndoDeleteCommand { get; set; }

		public int? Threshold
		{
			get => _threshold;
			set
			{
				_threshold = value;
				RaisePropertyChanged();
			}
		}
		public double BidMargin
		{
			get => _bidMargin;
			set
			{
				_bidMargin = value;
				RaisePropertyChanged();
			}
		}

		public double AskMargin
		{
			get => _askMargin;
			set
			{
				_askMargin = value;
				RaisePropertyChanged();
			}
		}

		public int MarginPrecision
		{
			get => _marginPrecision;
			set
			{
				_marginPrecision = value;
				RaisePropertyChanged();
			}
		}

		public bool CanDelete
		{
			get => _canDelete;
			set
			{
				_canDelete = value;
				RaisePropertyChanged();
			}
		}

		private readonly IDisposable _controller;
		private VolumePremium? _volumePremium;
		private int? _threshold;
		private double _bidMargin;
		private double _askMargin;
		private int _marginPrecision;
		private bool _canDelete;

		private bool _disposed;
		/// <summary>
		/// Same guard as the validity row: repeated calls do nothing, and the controller is
		/// released only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_disposed) { return; }
			if (disposing)
			{
                _controller?.Dispose();
			}
			_disposed = true;
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.Services
{
	/// <summary>
	/// Works over both row types through IPremiumThresholdItem, keyed on the nullable Threshold.
	/// </summary>
	internal sealed class DuplicatePremiumItemsService : 
		DuplicateItemsService<IPremiumThresholdItem, int?>, 
		IDuplicatePremiumItemsService
	{
        /// <summary>
        /// Passes Threshold for both selectors and a condition that is true only when Threshold has
        /// a value.
        /// </summary>
        public DuplicatePremiumItemsService()
            : base(row => row.Threshold, row => row.Threshold, row => row.Threshold.HasValue)
        { }
	
		~DuplicatePremiumItemsService()
		{
			Dispose(false);
		}
	}
}
namespace Jalrenor.Gui.Dashboard.Premiums.Services
{	
	/// <summary>
	/// A singleton, so _marginPrecision, set by the latest UpdateFeesAndPremiums call, is used by
	/// every row created afterwards, including rows from CreateNewVolumePremiumRow and
	/// CreateNewValidityPremiumRow.
	/// </summary>
	internal class FeesAndPremiumsProvider : IFeesAndPremiumsProvider
    {
        /// <summary>
        /// One shared array that is handed to every validity row as AvailableThresholds.
        /// </summary>
        private static readonly IList<int?> ValidityThresholds = new int?[] { null, 5, 10, 15, 20 };
        /// <summary>
        /// Stays 0 until the first UpdateFeesAndPremiums call.
        /// </summary>
        private int _marginPrecision;

        [Inject]
        public IServiceFactory<IVolumePremiumItemViewModelController> VolumePremiumFactory { get; set; }

        [Inject]
        public IServiceFactory<IValidityPremiumItemViewModelController> ValidityPremiumFactory { get; set; }

        /// <summary>
        /// Rebuilds every row from the stored model and precision, which discards any edits made to
        /// row view models since the last update. It needs an earlier UpdateFeesAndPremiums call,
        /// since Model() is null until then.
        /// </summary>
        public void ResetFeesAndPremiums(PremiumsEditorViewModel viewModel) =>
            UpdateFeesAndPremiums(viewModel, viewModel.Model(), _marginPrecision);

        public void UpdateFeesAndPremiums(
            PremiumsEditorViewModel viewModel,
            PriceCurvePremium premium,
            int marginPrecision)
        {
            // Stored first because CreateVolumePremiumRow and CreateValidityPremiumRow read the
            // field while the rows below are built.
            _marginPrecision = marginPrecision;
            viewModel.SetModel(premium);
            viewModel.PriceCurveFees.SetModel(premium.Fees);

            // Copies the values into the bindable fee properties; the *Changed flags are left as
            // they are.
            viewModel.PriceCurveFees.BrokerageFee = premium.Fees.BrokerageFee;
            viewModel.PriceCurveFees.ClearingFee = premium.Fees.ClearingFee;
            viewModel.PriceCurveFees.ExternalPlatformFee = premium.Fees.ExternalPlatformFee;
            viewModel.PriceCurveFees.InternalPlatformFee = premium.Fees.InternalPlatformFee;
            viewModel.PriceCurveFees.InternalServiceFee = premium.Fees.InternalServiceFee;

            // In edit mode an empty volume list gets one default row: a zero-valued model, a null
            // Threshold and NewRecord left unset. Otherwise rows are sorted ascending by
            // ThresholdInUoM, so thresholds 500 then 100 become rows 100, 500. Select is lazy, so
            // controllers are created when the collection below is constructed.
            var volumePremiums = viewModel.CanEditPremiums && premium.Volume.Count == 0 ?
                new List<VolumePremiumItemViewModel> { GetDefaultVolumePremiumRow() } :
                premium.Volume.OrderBy(v => v.ThresholdInUoM).Select(GetRowFromVolumePremium);

            viewModel.VolumePremiums = new ObservableCollection<VolumePremiumItemViewModel>(volumePremiums);

            // No default validity row is added. An empty Validity list gives an empty collection
            // in either branch, and a non-empty list is sorted ascending by ThresholdInSeconds.
            var validityPremiums = viewModel.CanEditPremiums && premium.Validity.Count == 0 ?
                new List<ValidityPremiumItemViewModel>() :
                premium.Validity.OrderBy(v => v.ThresholdInSeconds).Select(GetRowFromValidityPremium);

            viewModel.ValidityPremiums = new ObservableCollection<ValidityPremiumItemViewModel>(validityPremiums);
        }


        /// <summary>
        /// Builds a zero-valued row marked NewRecord, with Threshold left null. Its MarginPrecision
        /// comes from the latest UpdateFeesAndPremiums call.
        /// </summary>
        public VolumePremiumItemViewModel CreateNewVolumePremiumRow()
        {
            VolumePremium volumePremium = new(0, 0, 0);
            VolumePremiumItemViewModel volumePremiumItemViewModel = CreateVolumePremiumRow(volumePremium);
            volumePremiumItemViewModel.NewRecord = true;
            return volumePremiumItemViewModel;
        }

        /// <summary>
        /// Same as CreateNewVolumePremiumRow except NewRecord is not set, so the default row is not
        /// flagged as new.
        /// </summary>
        private VolumePremiumItemViewModel GetDefaultVolumePremiumRow()
        {
            VolumePremium volumePremium = new(0, 0, 0);
            return CreateVolumePremiumRow(volumePremium);
        }

        /// <summary>
        /// Copies the threshold and both margins onto the row. The model and the precision are
        /// already set by CreateVolumePremiumRow.
        /// </summary>
        private VolumePremiumItemViewModel GetRowFromVolumePremium(VolumePremium volumePremium)
        {
            VolumePremiumItemViewModel viewModel = CreateVolumePremiumRow(volumePremium);
            viewModel.Threshold = volumePremium.ThresholdInUoM;
            viewModel.BidMargin = volumePremium.BidMargin;
            viewModel.AskMargin = volumePremium.AskMargin;
            return viewModel;
        }

        private VolumePremiumItemViewModel CreateVolumePremiumRow(VolumePremium volumePremium)
        {
            // Each row gets a fresh controller, and the row returned is that controller's
            // ViewModel rather than a new instance.
            IVolumePremiumItemViewModelController controller = VolumePremiumFactory.Create();
            VolumePremiumItemViewModel viewModel = controller.ViewModel;
            viewModel.SetModel(volumePremium);
            viewModel.MarginPrecision = _marginPrecision;
            return viewModel;
        }

        /// <summary>
        /// Builds a zero-valued validity row marked NewRecord; Threshold and ThresholdInSecs stay
        /// null.
        /// </summary>
        public ValidityPremiumItemViewModel CreateNewValidityPremiumRow()
        {
            ValidityPremium validityPremium = new(0, 0, 0);
            ValidityPremiumItemViewModel validityPremiumItemViewModel = CreateValidityPremiumRow(validityPremium);
            validityPremiumItemViewModel.NewRecord = true;
            return validityPremiumItemViewModel;
        }

        private ValidityPremiumItemViewModel GetRowFromValidityPremium(ValidityPremium validityPremium)
        {
            ValidityPremiumItemViewModel viewModel = CreateValidityPremiumRow(validityPremium);
            // Integer division truncates, so 90 seconds becomes Threshold 1 while ThresholdInSecs
            // keeps 90.
            viewModel.Threshold = validityPremium.ThresholdInSeconds / 60;
            viewModel.ThresholdInSecs = validityPremium.ThresholdInSeconds;
            viewModel.BidMargin = validityPremium.BidMargin;
            viewModel.AskMargin = validityPremium.AskMargin;
            return viewModel;
        }

        private ValidityPremiumItemViewModel CreateValidityPremiumRow(ValidityPremium validityPremium)
        {
            // A new controller per row, as for volume rows.
            IValidityPremiumItemViewModelController controller = ValidityPremiumFactory.Create();
            ValidityPremiumItemViewModel viewModel = controller.ViewModel;
            viewModel.SetModel(validityPremium);
            viewModel.AvailableThresholds = ValidityThresholds;
            viewModel.MarginPrecision = _marginPrecision;
            // Every validity row is made deletable here, whether it comes from the model or is a
            // new row.
            viewModel.CanDelete = true;
            return viewModel;
        }
    }
}
