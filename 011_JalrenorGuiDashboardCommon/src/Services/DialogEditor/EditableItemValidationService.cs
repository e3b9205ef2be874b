/*
 * Validates one editable item at a time against a set of rules plus a duplicate check, writing the
 * combined messages to ErrorText and setting IsValid. Attach replaces any previous item and
 * subscriptions. It reruns validation when a rule's watched properties, IsDuplicate or IsDeleted
 * change, and it also validates immediately.
 */
using System;
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public class EditableItemValidationService<T> : IEditableItemValidationService<T>
    where T : class, IEditableItem
{
    private readonly IValidationRule<T>[] _rules;

    private CompositeDisposable? _disposables;

    /// <summary>
    /// Null until Attach runs, so ValidateItem must not be reached before then.
    /// </summary>
    private T _viewModel = null!;

    private bool _disposed;

    public EditableItemValidationService(params IValidationRule<T>[] rules)
    {
        _rules = rules;
    }

    public void Attach(T viewModel)
    {
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        _viewModel = viewModel;

        foreach (var rule in _rules)
        {
            rule.ObservePropertyChanged(_viewModel).Subscribe(_ => { ValidateItem(); }).AddTo(_disposables);
        }

        _viewModel.ObservePropertiesChanged(vm => vm.IsDuplicate, vm => vm.IsDeleted)
            .Subscribe(_ => { ValidateItem(); }).AddTo(_disposables);

        ValidateItem();
    }

    public void Unsubscribe()
    {
        _disposables?.Dispose();
    }

    public virtual string IsDuplicateText()
    {
        return "Duplicate Item";
    }

    private void ValidateItem()
    {
        // Reset first so each pass rebuilds the text, and a deleted item therefore always ends up
        // valid with no text.
        _viewModel.ErrorText = null;

        if (!_viewModel.IsDeleted)
        {
            foreach (var rule in _rules)
            {
                var errorText = rule.Validate(_viewModel);
                // Rules report success with null or an empty string.
                if (!string.IsNullOrEmpty(errorText))
                {
                    AddErrorText(errorText);
                }
            }

            if (_viewModel.IsDuplicate)
            {
                AddErrorText(IsDuplicateText());
            }
        }

        // Example: rule messages "A" and "" on a duplicate item give ErrorText "A", a newline,
        // then "Duplicate Item", and IsValid false.
        _viewModel.IsValid = _viewModel.ErrorText == null;
    }

    private void AddErrorText(string text)
    {
        if (!string.IsNullOrEmpty(_viewModel.ErrorText))
        {
            _viewModel.ErrorText += Environment.NewLine;
        }

        _viewModel.ErrorText += text;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
