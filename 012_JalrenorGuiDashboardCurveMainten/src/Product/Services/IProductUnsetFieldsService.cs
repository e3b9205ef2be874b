/*
 * Observes the unset fields of a product view model, given a string list, and emits payload-free
 * Unit notifications.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public interface IProductUnsetFieldsService
{
    IObservable<Unit> ObserveUnsetFields(ProductViewModel viewModel, IList<string> unsetFields);
}
