/*
 * Opens prefilled Outlook mail drafts through COM interop for the user to finish and send. Each
 * call creates an Outlook Application object and a mail item, fills in the subject, recipients and
 * body, then shows the draft; the code itself sends nothing. Feedback mails get their recipients
 * from the injected distribution-list parser and attach a log. Access requests go to the Slack
 * distribution alone and include the current user's name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Office.Interop.Outlook;

namespace Jalrenor.Gui.Dashboard.Mail.Services
{
    [ExcludeFromCodeCoverage]
    public class MailService : IMailService
    {
        private readonly IDistributionListParser _distributionListParser;

        public MailService(IDistributionListParser distributionListParser)
        {
            _distributionListParser = distributionListParser;
        }

        public void CreateFeedbackMail(string helpDistribution, string helpDistributionSlack, string logPath, string environmentName)
        {
            Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.Application();
            //Mail template
            MailItem mailItem = (MailItem)app.CreateItem(OlItemType.olMailItem);
            mailItem.Subject = $"* JALRENOR GUI - User Feedback [{environmentName}] *";
            mailItem.To = _distributionListParser.ParseConfigDistributionList(helpDistribution, helpDistributionSlack);
            mailItem.Body = "Description of Issue :";
            mailItem.Importance = OlImportance.olImportanceHigh;

            //Add Log
            if (logPath != null)
            {
                // Type.Missing leaves out the optional type, position and display-name arguments
                // of the COM Add call.
                mailItem.Attachments.Add(logPath, Type.Missing, Type.Missing, Type.Missing);
                mailItem.Body = "[Please enter description of issue here]";
            }
            else
            {
                // With a null log path nothing is attached, and the body tells the recipient that
                // the log could not be read.
                mailItem.Body = "* FAILED TO ACCESS LOG FILE *" + Environment.NewLine + "[Please enter description of issue here]";
            }

            // Passing false shows the draft non-modally, so this call returns without waiting for
            // the user to close it.
            mailItem.Display(false);
        }

        public void CreateUserAccessRequestMail(string helpDistributionSlack, string environmentName)
        {
            Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.Application();
            //Mail template
            MailItem mailItem = (MailItem)app.CreateItem(OlItemType.olMailItem);
            mailItem.Subject = $"JALRENOR GUI - User Access Request [{environmentName}]";
            mailItem.To = helpDistributionSlack;
            // Environment.UserName puts the signed-in account name into the request as the user to
            // create.
            mailItem.Body = "Please create the following JALRENOR User Account :" + Environment.NewLine + Environment.NewLine + Environment.UserName +
                            Environment.NewLine + Environment.NewLine +
                            "User to mirror :" + Environment.NewLine +
                            "* [insert username]" +
                            Environment.NewLine + Environment.NewLine + Environment.NewLine +
                            "Regards";

            mailItem.Display(false);
        }

    }
}
