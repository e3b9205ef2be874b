/*
 * Builds the recipient string for feedback mails: the help address becomes a display-name entry,
 * and the Slack distribution is appended after a semicolon.
 */
using System;
using System.Text;

namespace Jalrenor.Gui.Dashboard.Mail.Services
{
    public class DistributionListParser : IDistributionListParser
    {
        public string ParseConfigDistributionList(string helpDistribution, string helpDistributionSlack)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(helpDistribution) && ParseAddress(helpDistribution, out var helpDist))
            {
                sb.Append(helpDist);
            }

            //Add Slack distribution
            if (!string.IsNullOrEmpty(helpDistributionSlack))
            {
                // The semicolon is added only when something precedes it, so Slack alone has no
                // leading separator, and two empty inputs give an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(";");
                }
                sb.Append(helpDistributionSlack);
            }

            return sb.ToString();
        }

        private static bool ParseAddress(string address, out string parsed)
        {
            try
            {
                // The name is the text before the first '@'; an address without '@' uses the whole
                // string, so "team" gives "team <team>".
                var name = address.Split('@')[0];
                parsed = name + " <" + address + ">";
            }
            catch (Exception)
            {
                parsed = null;
                return false;
            }
            return true;
        }
    }
}
