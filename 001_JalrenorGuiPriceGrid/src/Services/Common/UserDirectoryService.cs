/*
 * Looks up a user's Active Directory entry by account name, trying the EUROPE domain first and the
 * AMERICAS domain only when that search fails or finds nothing. Each domain search runs an LDAP
 * filter on sAMAccountName with the name lowercased and escaped. Any exception is logged and
 * treated as not found, so callers get either an entry or null.
 */
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Text;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.PriceGrid.Services.Common;

[ExcludeFromCodeCoverage]
internal class UserDirectoryService : IUserDirectoryService
{
    private const string EuropeDomain = "EUROPE";
    private const string AmericasDomain = "AMERICAS";

    private readonly ILogger _log;

    public UserDirectoryService(ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
    }

    public DirectoryEntry? GetDirectoryEntry(string userName)
    {
        if (SearchDomain(userName.ToLower(), EuropeDomain, out var directoryEntry))
        {
            return directoryEntry;
        }

        // Returns null only when neither domain yields a match.
        return SearchDomain(userName.ToLower(), AmericasDomain, out var americaDirectoryEntry) ? americaDirectoryEntry : null;
    }

    private bool SearchDomain(string userName, string domainName, out DirectoryEntry? directoryEntry)
    {
        directoryEntry = null;
#pragma warning disable CA1416
        try
        {
            // The domain context resolves the domain name to the LDAP path the searcher binds to.
            // Both are disposed at the end of the try block.
            using var domainContext = new PrincipalContext(ContextType.Domain, domainName);
            using var searcher = new DirectorySearcher(new DirectoryEntry($"LDAP://{domainContext.Name}"));
            // Matches user objects whose account name equals the escaped value exactly.
            searcher.Filter = $"(&(objectClass=user)(sAMAccountName={EscapeLdapFilterValue(userName)}))";
            var result = searcher.FindOne();

            if (result is null)
            {
                return false;
            }

            directoryEntry = result.GetDirectoryEntry();
        }
        catch (Exception e)
        {
            // Connection or lookup failures are logged with the exception message only and
            // reported as no match, so the caller moves on to the next domain.
            _log.Error("Cannot find Active Directory Details for {0} on domain {1} Exception {2}", userName.ToLower(), domainName, e.Message);
            return false;
        }
#pragma warning restore CA1416
        return true;
    }

    /// <summary>
    /// Replaces backslash, asterisk, both parentheses and NUL with their backslash-hex escapes, so
    /// that a name such as "a*" matches literally instead of acting as a wildcard; all other
    /// characters pass through unchanged.
    /// </summary>
    private static string EscapeLdapFilterValue(string value)
    {
        var builder = new StringBuilder();

        foreach (var c in value)
        {
            switch (c)
            {
                case '\\':
                    builder.Append(@"\5c");
                    break;
                case '*':
                    builder.Append(@"\2a");
                    break;
                case '(':
                    builder.Append(@"\28");
                    break;
                case ')':
                    builder.Append(@"\29");
                    break;
                case '\0':
                    builder.Append(@"\00");
                    break;
                default:
                    builder.Append(c);
                    break;
            }
        }

        return builder.ToString();
    }
}
