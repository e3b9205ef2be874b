/*
 * Holds the bindable state of the curve approvals screen: a busy flag with its message, and the
 * collection of approval items. Each setter raises a change notice. The items collection is
 * read-only, so the list is replaced as a whole, and InitializeCommand is assigned from outside.
 */
using System.Collections.ObjectModel;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using DynamicData;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels
{
	public class CurveApprovalsViewModel : BindableBase
	{
		private bool _isBusy;
		private string? _busyText;
		private ReadOnlyObservableCollection<CurveApprovalItem>? _curveApprovalItems;

		public DelegateCommand? InitializeCommand { get; set; }

		public bool IsBusy
		{
			get => _isBusy;
			set
			{
				_isBusy = value;
				RaisePropertyChanged();
			}
		}

		public string? BusyText
		{
			get => _busyText;
			set
			{
				_busyText = value;
				RaisePropertyChanged();
			}
		}

		public ReadOnlyObservableCollection<CurveApprovalItem>? CurveApprovalItems
		{
			get => _curveApprovalItems;
			set
			{
				_curveApprovalItems = value;
				RaisePropertyChanged();
			}
		}
	}
}
