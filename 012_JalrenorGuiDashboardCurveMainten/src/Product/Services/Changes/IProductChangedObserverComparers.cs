/*
 * Exposes string-keyed product property comparers; IPropertyComparer here is the product comparer
 * from Product.Services.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

public interface IProductChangedObserverComparers
{
    Dictionary<string, IPropertyComparer> Comparers { get; }
}
