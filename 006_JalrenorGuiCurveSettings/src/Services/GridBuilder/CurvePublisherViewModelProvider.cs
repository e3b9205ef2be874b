/*
 * Turns curve settings and their definitions into grid row view models, each created through an
 * injected controller factory. Price curve rows come first. They are built from PriceCurveSetting
 * entries matched to their PriceCurveDefinition and are flagged when a manual input curve of the
 * matching tenor exists. FX rows follow, built from FxCurveSetting entries matched to
 * FxCurveDefinition. Settings with no matching definition produce no row.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.CurveSettings.Controllers;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.CurveSettings.Services.GridBuilder
{
	internal class CurvePublisherViewModelProvider : ICurvePublisherViewModelProvider
	{
		/// <summary>
		/// Factories are set by property injection, so they must be assigned before any Generate
		/// call; each Create gives a new controller whose ViewModel becomes one row.
		/// </summary>
		[Inject]
		public IServiceFactory<IPriceCurvePublisherViewModelController> CurvePublisherFactory { get; set; }

		[Inject]
		public IServiceFactory<IFxCurvePublisherViewModelController> FxCurvePublisherFactory { get; set; }

		public IList<CurvePublisherViewModel> GenerateCurvePublisherViewModels(IList<PriceCurveSetting> priceCurveSettings,
			IList<FxCurveSetting> fxCurveSettings, IList<PriceCurveDefinition> priceCurveDefinitions, IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
			IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions, IList<FxCurveDefinition> fxCurveDefinitions, int fxCurveGroupId)
		{
			var viewModels = CreateCurvePublisherViewModels(priceCurveSettings, priceCurveDefinitions, monthlyCurveDefinitions, dailyCurveDefinitions).ToList();
			var fxViewModels = CreateFxCurvePublisherViewModels(fxCurveSettings, fxCurveDefinitions, fxCurveGroupId);

			// FX rows are appended after all price curve rows.
			viewModels.AddRange(fxViewModels);

			return viewModels;
		}

		private List<CurvePublisherViewModel> CreateCurvePublisherViewModels(IEnumerable<PriceCurveSetting> priceCurveSettings,
			IList<PriceCurveDefinition> priceCurveDefinitions, IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
			IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions)
		{
			var viewModels = new List<CurvePublisherViewModel>();

			foreach (var priceCurveSetting in priceCurveSettings)
			{
				// Matched on definition id; the first match wins if ids repeat, and a setting
				// without a definition is skipped.
				var priceCurveDefinition = priceCurveDefinitions.FirstOrDefault(def => def.Id == priceCurveSetting.PriceCurveDefinitionId);

				if (priceCurveDefinition == null)
				{
					continue;
				}

				var vmController = CurvePublisherFactory.Create();

				vmController.ViewModel.PublisherType = CurvePublisherType.PriceCurve;

				vmController.ViewModel.PublicationDetails().PriceCurveId = priceCurveSetting.PriceCurveDefinitionId;
				vmController.ViewModel.PublicationDetails().ParentCurveDefinitionId = priceCurveSetting.ParentCurveDefinitionId;

				// This group id is what the row filter checks against the selected curve groups.
				vmController.ViewModel.PublicationDetails().CurveGroupId = priceCurveDefinition.ProductDefinition.CurveGroup.Id;
				vmController.ViewModel.PriceCurveName = priceCurveDefinition.Name;

				// When a manual curve is found, its id is stored and the row is flagged as having
				// manual input and showing the externally sourced option.
				if (TryGetManualCurve(priceCurveSetting, priceCurveDefinition.PricingTenor, monthlyCurveDefinitions,
					dailyCurveDefinitions, out var curveId))
				{
					vmController.ViewModel.PublicationDetails().ManualCurveDefinitionId = curveId;
					vmController.ViewModel.HasManualInputCurve = true;
					vmController.ViewModel.ShowIsExternallySourced = true;
				}

				viewModels.Add(vmController.ViewModel);
			}

			return viewModels;
		}

		/// <summary>
		/// The pricing tenor picks which list is searched, Daily or Monthly, for a manual
		/// definition whose PriceCurveDefinitionId equals the setting's; any other tenor, or no
		/// match, returns false with curveId left at 0.
		/// </summary>
		private static bool TryGetManualCurve(PriceCurveSetting priceCurveSetting, TenorType tenorType, IList<ManualCurveDefinition<MonthlyTenor>> monthlyCurveDefinitions,
			IList<ManualCurveDefinition<DailyTenor>> dailyCurveDefinitions, out int curveId)
		{
			curveId = 0;

			switch (tenorType)
			{
				case TenorType.Daily:
				{
					var curveDef = dailyCurveDefinitions.FirstOrDefault(m => m.PriceCurveDefinitionId == priceCurveSetting.PriceCurveDefinitionId);

					if (curveDef == null)
					{
						return false;
					}

					curveId = curveDef.Id;
					return true;
				}
				case TenorType.Monthly:
				{
					var curveDef = monthlyCurveDefinitions.FirstOrDefault(m => m.PriceCurveDefinitionId == priceCurveSetting.PriceCurveDefinitionId);

					if (curveDef == null)
					{
						return false;
					}

					curveId = curveDef.Id;
					return true;
				}
			}

			return false;
		}

		private List<CurvePublisherViewModel> CreateFxCurvePublisherViewModels(IEnumerable<FxCurveSetting> fxCurveSettings,
			IList<FxCurveDefinition> fxCurveDefinitions, int fxCurveGroupId)
		{
			var viewModels = new List<CurvePublisherViewModel>();
			// Only the definition id of each FX setting is used.
			var fxCurveIds = fxCurveSettings.Select(s => s.FxCurveDefinitionId);

			foreach (var fxCurveId in fxCurveIds)
			{
				var fxCurveDefinition = fxCurveDefinitions.FirstOrDefault(def => def.Id == fxCurveId);

				if (fxCurveDefinition == null)
				{
					continue;
				}

				var vmController = FxCurvePublisherFactory.Create();

				vmController.ViewModel.PublisherType = CurvePublisherType.FxCurve;

				vmController.ViewModel.PublicationDetails().FxCurveId = fxCurveId;

				// Every FX row gets the same group id passed in by the caller, not one taken from
				// its definition.
				vmController.ViewModel.PublicationDetails().CurveGroupId = fxCurveGroupId;
				vmController.ViewModel.PriceCurveName = fxCurveDefinition.Name;

				viewModels.Add(vmController.ViewModel);
			}

			return viewModels;
		}
	}
}
