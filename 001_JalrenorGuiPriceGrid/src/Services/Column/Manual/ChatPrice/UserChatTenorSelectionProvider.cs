/*
 * Turns the current user's chat tenor selections into tenor lists for one curve, producing a new
 * list each time the current user is published.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

internal class UserChatTenorSelectionProvider : IUserChatTenorSelectionProvider
{
	private readonly ICurveControlService _curveControlService;
	private readonly ISchedulerProvider _schedulerProvider;

	public UserChatTenorSelectionProvider(ICurveControlService curveControlService,
			ISchedulerProvider schedulerProvider)
	{
		_curveControlService = curveControlService;
		_schedulerProvider = schedulerProvider;
	}

	public IObservable<List<ITenor>> GetChatTenors(int curveId)
	{
		// Null users are skipped, so nothing is emitted until a user is known.
		return _curveControlService.CurrentUser
				.SubscribeOn(_schedulerProvider.TaskPool)
				.Where(u => u != null)
				.Select(u => GetTenors(curveId, u.ChatTenorSelections));
	}

	/// <summary>
	/// Keeps the selections for the given curve, converts each key with TenorConverter and drops
	/// keys that give null; no match yields an empty list.
	/// </summary>
	private static List<ITenor> GetTenors(int curveId, IEnumerable<UserChatTenorSelection> userChatTenorSelections)
	{
		return userChatTenorSelections.Where(t => t.PriceCurveDefinitionId == curveId)
				.Select(uct => TenorConverter.CreateFromKey(uct.Tenor))
				.Where(t => t != null)
				.ToList();
	}
}
