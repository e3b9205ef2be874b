// Stand-in for Prism's DelegateCommandBase: an ICommand whose CanExecuteChanged is raised on request.
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler? CanExecuteChanged;

        /// <summary>
        /// Raised on the calling thread, whereas Prism posts it to the SynchronizationContext it
        /// captured.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected abstract bool CanExecute(object? parameter);

        protected abstract void Execute(object? parameter);

        bool ICommand.CanExecute(object? parameter) => CanExecute(parameter);

        void ICommand.Execute(object? parameter) => Execute(parameter);
    }
}
