/*
 * Holds one row of the curve approval list as a bindable item. Each notifying setter stores the
 * value and raises a change notice under its own name every time, even when the value is
 * unchanged. The item owns an IDisposable handed in at construction and releases it through the
 * dispose pattern. Commands and Id are plain properties that the code building the item fills in.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;

public sealed class CurveApprovalItem : BindableBase, IDataSourceItem
{
	/// <summary>
	/// Owned by this item: it is disposed on an explicit Dispose and never from the finalizer.
	/// </summary>
	private readonly IDisposable _controller;
	private string? _curveName;
	private CurveApprovalItemType _itemType;
	private CurveApprovalActionType _actionType;
	private string? _actionedByUserName;
	private CurveApprovalStatus _status;
	private bool _hasChanged;
	private bool _isReadOnly;

	public CurveApprovalItem(IDisposable controller)
	{
		_controller = controller;
	}

	public DelegateCommand? ApproveCommand { get; set; }

	public DelegateCommand? RejectCommand { get; set; }

	public DelegateCommand? UndoCommand { get; set; }

	public DelegateCommand? ViewDraftCommand { get; set; }

	public int Id { get; set; }

	public CurveApprovalItemType ItemType
	{
		get => _itemType;
		set
		{
			_itemType = value;
			RaisePropertyChanged();
		}
	}

	public CurveApprovalActionType ActionType
	{
		get => _actionType;
		set
		{
			_actionType = value;
			RaisePropertyChanged();
		}
	}

	public string? CurveName
	{
		get => _curveName;
		set
		{
			_curveName = value;
			RaisePropertyChanged();
		}
	}

	public string? ActionedByUserName
	{
		get => _actionedByUserName;
		set
		{
			_actionedByUserName = value;
			RaisePropertyChanged();
		}
	}

	public CurveApprovalStatus Status
	{
		get => _status;
		set
		{
			_status = value;
			RaisePropertyChanged();
		}
	}

	public bool HasChanged
	{
		get => _hasChanged;
		set
		{
			_hasChanged = value;
			RaisePropertyChanged();
		}
	}

	public bool IsReadOnly
	{
		get => _isReadOnly;
		set
		{
			_isReadOnly = value;
			RaisePropertyChanged();
		}
	}

	public bool IsPendingState => Status.In(CurveApprovalStatus.ApprovalPending, CurveApprovalStatus.RejectionPending);

	/// <summary>
	/// Suppressing finalization first stops the finalizer from running later; the guarded
	/// Dispose(true) then disposes the controller.
	/// </summary>
	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(true);
	}

	private bool _disposed;

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~CurveApprovalItem()
	{
		Dispose(false);
	}

	private void Dispose(bool disposing)
	{
		// Repeated Dispose calls stop here, so the controller is disposed at most once.
		if (_disposed)
		{
			return;
		}

		// Only the explicit path touches the controller, because during finalization other managed
		// objects may already have been finalized.
		if (disposing)
		{
			_controller.Dispose();
		}

		_disposed = true;
	}
}
