/*
 * Disposable controller that exposes a read-only product editor view model.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Controller;

public interface IProductEditorController : IDisposable
{
    ProductEditorViewModel ViewModel { get; }
}
