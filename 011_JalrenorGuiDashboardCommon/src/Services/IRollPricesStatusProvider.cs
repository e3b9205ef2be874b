/*
 * Streams MonthEndRollPricesStatus values. It also returns, synchronously, the latest month-end
 * roll status and two lists of validation messages: flat price and curve length.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services {
    public interface IRollPricesStatusProvider : IDisposable {
        IObservable<MonthEndRollPricesStatus> RollPricesStatus { get; }

        MonthEndRollStatus GetLatestMonthEndRollStatus();

        List<string> GetFlatPriceValidationErrors();

        List<string> GetCurveLengthValidationErrors();
    }
}
