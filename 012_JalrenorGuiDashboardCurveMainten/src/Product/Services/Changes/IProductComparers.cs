/*
 * Exposes another string-keyed dictionary of product property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

public interface IProductComparers
{
    Dictionary<string, IPropertyComparer> Comparers { get; }
}
