/*
 * Contract for opening prefilled Outlook drafts for user feedback and access requests in a named
 * environment.
 */
namespace Jalrenor.Gui.Dashboard.Mail.Services
{
    public interface IMailService
    {
        void CreateFeedbackMail(string helpDistribution, string helpDistributionSlack, string logPath, string environmentName);
        void CreateUserAccessRequestMail(string helpDistributionSlack, string environmentName);
    }
}
