/*
 * Base view model for items edited in a dialog editor. It holds the id and the state the editor
 * tracks: new record, update subscription, edit in progress, dirty, deleted, duplicate, valid, and
 * an error text. Properties raise change notifications through Prism's BindableBase. Id and
 * NewRecord raise one on every set, the others only when the value changes, and IsInEdit raises
 * none. Dispose suppresses finalization and leaves cleanup to the subclass's Dispose(true).
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor
{
    /// <summary>
    /// Abstract class to act as base for EditableItem view models
    /// </summary>
    public abstract class EditableItem : BindableBase, IEditableItem
    {
        private int _id;
        /// <summary>
        /// Raises a notification even when the same value is assigned again.
        /// </summary>
        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged();
            }
        }

        private bool _newRecord;
        public bool NewRecord
        {
            get => _newRecord;
            set
            {
                _newRecord = value;
                RaisePropertyChanged();
            }
        }

        private bool _subscribeUpdates;
        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                // Equal values return early, so bindings get no redundant notification.
                if (_subscribeUpdates == value)
                {
                    return;
                }
                _subscribeUpdates = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A plain auto-property: setting it raises no change notification, so bound views do not
        /// see it change.
        /// </summary>
        public bool IsInEdit { get; set; }

        private bool _isDirty;
        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                if (_isDirty == value)
                {
                    return;
                }
                _isDirty = value;
                RaisePropertyChanged();
            }
        }

        private bool _isDeleted;
        public bool IsDeleted
        {
            get => _isDeleted;
            set
            {
                if (_isDeleted == value)
                {
                    return;
                }
                _isDeleted = value;
                RaisePropertyChanged();
            }
        }

        private bool _isDuplicate;
        public bool IsDuplicate
        {
            get => _isDuplicate;
            set
            {
                if (_isDuplicate == value)
                {
                    return;
                }
                _isDuplicate = value;
                RaisePropertyChanged();
            }
        }

        private bool _isValid;
        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid == value)
                {
                    return;
                }
                _isValid = value;
                RaisePropertyChanged();
            }
        }

        private string _errorText;
        public string ErrorText
        {
            get => _errorText;
            set
            {
                if (_errorText == value)
                {
                    return;
                }
                _errorText = value;
                RaisePropertyChanged();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Subclasses release their resources here. This class declares no finalizer, so from here
        /// it is only called with true.
        /// </summary>
        protected abstract void Dispose(bool disposing);
    }
}
