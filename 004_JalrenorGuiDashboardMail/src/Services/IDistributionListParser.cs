/*
 * Contract for combining the help and Slack addresses into one recipient string.
 */
namespace Jalrenor.Gui.Dashboard.Mail.Services
{
    public interface IDistributionListParser
    {
        string ParseConfigDistributionList(string helpDistribution, string helpDistributionSlack);
    }
}
