/*
 * Builds a display list of curve definition items, with the item type made by each subclass
 * through CreateItem. Definitions the current user has actioned come first, sorted by name; all
 * others follow, also sorted by name. Every definition lands in exactly one group, so each yields
 * exactly one item.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

public abstract class CurveDefinitionItemCollectionFactory<T1, T2>
    where T1 : ICurveDefinitionItem
    where T2 : IIdentifiable
{
    protected List<T1> CreateCollection(IList<T2> curveDefinitions, Func<T2, int?> actionedByUserId,
        Func<T2, int?> pendingCurveId, int userId)
    {
        var unactionedDefinitions = curveDefinitions.Where(vm => !actionedByUserId(vm).HasValue).ToList();
        
        var unactionedWithPendingCurve =
            unactionedDefinitions
                .Where(a => pendingCurveId(a) != null)
                .Select(d => CreateItem(d, false, false, true));
        
        var unactionedWithoutPendingCurve =
            unactionedDefinitions
                .Where(a =>  pendingCurveId(a) == null)
                .Select(d => CreateItem(d, false, false, false));

        var actionedDefinitions = curveDefinitions.Where(d => actionedByUserId(d) != null).ToList();

        var currentUserActionedCurves = actionedDefinitions
            .Where(d => actionedByUserId(d) == userId)
            .Select(d => CreateItem(d, true, false, false))
            .OrderBy(d => d.Name);

        var otherUserActionedCurves = actionedDefinitions.Where(vm => actionedByUserId(vm) != userId)
            .Select(d => CreateItem(d, false, true, false));

        var curveDefinitionCollection = new List<T1>(currentUserActionedCurves);
        var unactionedCurveDefinitionCollection = new List<T1>(unactionedWithPendingCurve);
        unactionedCurveDefinitionCollection.AddRange(unactionedWithoutPendingCurve);
        unactionedCurveDefinitionCollection.AddRange(otherUserActionedCurves);
        
        // OrderBy is stable, so tied names keep the order pending, then not pending, then actioned
        // by other users. Example with userId 7: A actioned by 7, C actioned by 9 and B unactioned
        // with a pending curve give A, B, C.
        curveDefinitionCollection.AddRange(unactionedCurveDefinitionCollection.OrderBy(i => i.Name));
        return curveDefinitionCollection;
    }

    protected abstract T1 CreateItem(T2 curve, bool isDraftCurrentUser, bool isDraftOtherUser,
        bool isActivePendingApproval);
}
