/*
 * Observes a product view model against a product definition and a string collection, emitting
 * Unit notifications that carry no data.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

public interface IProductEditChangesService
{
    IObservable<Unit> ObserveChanged(ProductViewModel viewModel, ProductDefinition productDefinition, ICollection<string> editChanges);
}
