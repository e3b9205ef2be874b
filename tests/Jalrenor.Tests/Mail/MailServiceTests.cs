/*
 * Builds the mail service from a container holding only the mail module and checks the drafts it
 * makes, read from the list of created mail items. Each test gets its own service, and CreatedBy
 * turns one call into the single item that call added.
 */
using Jalrenor.Gui.Dashboard.Mail;
using Jalrenor.Gui.Dashboard.Mail.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Office.Interop.Outlook;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.Mail;

public class MailServiceTests
{
    private static IMailService CreateMailService()
    {
        var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection();
        services.RegisterModule<MailModule>();
        return services.BuildServiceProvider().GetRequiredService<IMailService>();
    }

    private static MailItem CreatedBy(System.Action create)
    {
        // The lock keeps the count, the call and the read of the last item together, against the
        // other test in this document that locks the same list.
        lock (Application.CreatedItems)
        {
            var before = Application.CreatedItems.Count;
            create();
            Assert.Equal(before + 1, Application.CreatedItems.Count);
            return Application.CreatedItems[^1];
        }
    }

    [Fact]
    public void FeedbackMail_IsAnUnsentHighImportanceDraftToBothListsWithTheLogAttached()
    {
        var mailService = CreateMailService();
        var logPath = Path.GetTempFileName();

        var mail = CreatedBy(() => mailService.CreateFeedbackMail("help@example.org", "chat@example.org", logPath, "UAT"));

        // Recipients are joined with a semicolon, and the first address is written with its local
        // part as its display name.
        Assert.Equal("help <help@example.org>;chat@example.org", mail.To);
        Assert.Equal(OlImportance.olImportanceHigh, mail.Importance);
        Assert.Contains("[UAT]", mail.Subject);
        Assert.Equal(new[] { logPath }, mail.Attachments);
        Assert.DoesNotContain("FAILED TO ACCESS LOG FILE", mail.Body);
        Assert.True(mail.Displayed);
        Assert.False(mail.Sent);
    }

    [Fact]
    public void FeedbackMail_WithoutLog_SaysTheLogFailedAndAttachesNothing()
    {
        // With no first address and no log path, only the second address is a recipient, and the
        // body opens with the failure note.
        var mail = CreatedBy(() => CreateMailService().CreateFeedbackMail(null, "chat@example.org", null, "UAT"));

        Assert.Equal("chat@example.org", mail.To);
        Assert.Empty(mail.Attachments);
        Assert.StartsWith("* FAILED TO ACCESS LOG FILE *", mail.Body);
    }

    [Fact]
    public void UserAccessRequestMail_GoesToTheChatAddressWithTheUserName()
    {
        var mail = CreatedBy(() => CreateMailService().CreateUserAccessRequestMail("chat@example.org", "PROD"));

        Assert.Equal("chat@example.org", mail.To);
        Assert.Contains("[PROD]", mail.Subject);
        Assert.Contains(Environment.UserName, mail.Body);
        Assert.True(mail.Displayed);
    }
}
