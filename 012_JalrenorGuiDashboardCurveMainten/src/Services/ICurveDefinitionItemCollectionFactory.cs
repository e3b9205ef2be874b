/*
 * Builds a list of curve definition items from a list of definitions and a user id. The
 * constraints require the item type to implement ICurveDefinitionItem and the definition type to
 * implement IIdentifiable.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

public interface ICurveDefinitionItemCollectionFactory<TViewModel, TDefinition> where TViewModel : ICurveDefinitionItem
    where TDefinition : IIdentifiable
{
    List<TViewModel> CreateCollection(IList<TDefinition> curveDefinitions, int userId);
}
