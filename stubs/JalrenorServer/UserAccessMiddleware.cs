// Stand-in for the backend server: maps the user header to a seeded user in front of the hubs and the admin routes.
// Unknown user -> 401; a user with no curve group permissions -> 403 on the hubs.
namespace JalrenorServer;

public class UserAccessMiddleware
{
    public const string UserHeader = "X-Jalrenor-User";

    private readonly RequestDelegate _next;
    private readonly ServerState _state;

    public UserAccessMiddleware(RequestDelegate next, ServerState state)
    {
        _next = next;
        _state = state;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        var isHub = context.Request.Path.StartsWithSegments("/hubs");
        if (!isHub && !context.Request.Path.StartsWithSegments("/api"))
        {
            await _next(context);
            return;
        }

        var user = _state.FindUser(context.Request.Headers[UserHeader].ToString());
        if (user == null)
        {
            await AdminRoutes.Write(context, AdminApiResult.Failure("Access denied"), StatusCodes.Status401Unauthorized);
            return;
        }

        if (isHub && user.CurveGroupPermissions is not { Count: > 0 })
        {
            await AdminRoutes.Write(context, AdminApiResult.Failure("No curve group permissions"), StatusCodes.Status403Forbidden);
            return;
        }

        await _next(context);
    }
}
