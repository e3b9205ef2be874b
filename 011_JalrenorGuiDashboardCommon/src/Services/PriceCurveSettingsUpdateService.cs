/*
 * Turns up to three kinds of setting changes into one sequence of admin calls. Concat chains them
 * in a fixed order: price curve settings, then FX curve settings, then publisher tenor premiums. A
 * null or empty list adds nothing, and if every list is null or empty the result completes at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Common;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
   public class PriceCurveSettingsUpdateService : IPriceCurveSettingsUpdateService
   {
      private readonly IPriceCurveSettingAdminUpdateService _priceCurveSettingAdminUpdateService;
      private readonly IFxCurveSettingUpdateService _fxCurveSettingUpdateService;
      private readonly IPublisherTenorPremiumUpdateService _publisherTenorPremiumUpdateService;

      public PriceCurveSettingsUpdateService(
          IPriceCurveSettingAdminUpdateService priceCurveSettingAdminUpdateService
         , IFxCurveSettingUpdateService fxCurveSettingUpdateService
         , IPublisherTenorPremiumUpdateService publisherTenorPremiumUpdateService)
      {
         _priceCurveSettingAdminUpdateService = priceCurveSettingAdminUpdateService;
         _fxCurveSettingUpdateService = fxCurveSettingUpdateService;
         _publisherTenorPremiumUpdateService = publisherTenorPremiumUpdateService;
      }

      public IObservable<Unit> UpdateSettings(
          IScheduler scheduler
          , IList<PriceCurveSetting> priceCurveSettings
          , IList<FxCurveSetting> fxCurveSettings = null
          , IList<PublisherTenorPremium> publisherTenorPremiums = null)
      {
         // Concat subscribes to each appended sequence only after the previous one completes, and
         // an error skips the ones still waiting.
         IObservable<Unit> result = Observable.Empty<Unit>();

         if (priceCurveSettings != null && priceCurveSettings.Any())
         {
            result = result.Concat(_priceCurveSettingAdminUpdateService.Update(priceCurveSettings, scheduler));
         }
         if (fxCurveSettings != null && fxCurveSettings.Any())
         {
            result = result.Concat(_fxCurveSettingUpdateService.Update(fxCurveSettings, scheduler));
         }

         if (publisherTenorPremiums != null && publisherTenorPremiums.Any())
         {
            // Premiums are split by Id: a non-zero Id goes to Update and an Id of zero goes to
            // Add. For Ids 5, 0 and 7, Update receives 5 and 7 first, and then Add receives the
            // one with 0.
            var existingTenorPremiums = publisherTenorPremiums.Where(tp => tp.Id != 0).ToList();
            if (existingTenorPremiums.Any())
            {
               result = result.Concat(_publisherTenorPremiumUpdateService.Update(existingTenorPremiums, scheduler));
            }

            var newTenorPremiums = publisherTenorPremiums.Where(tp => tp.Id == 0).ToList();
            if (newTenorPremiums.Any())
            {
               result = result.Concat(_publisherTenorPremiumUpdateService.Add(newTenorPremiums, scheduler));
            }
         }

         return result;
      }

   }
}
