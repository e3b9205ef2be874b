/*
 * Attaches validation to one editable item and detaches it through Unsubscribe. The service is
 * also disposable.
 */
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor; 

public interface IEditableItemValidationService<in T> : IDisposable where T : IEditableItem {
    void Attach(T viewModel);
    
    void Unsubscribe();
}
