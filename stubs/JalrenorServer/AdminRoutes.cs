// Stand-in for the backend server: the HTTP routes of the admin writes. Each answers with an AdminApiResult body:
// 200 on success, 400 with the reason when the write is rejected.
using Jalrenor.DataContracts;
using Jalrenor.Serialization;
using Newtonsoft.Json;

namespace JalrenorServer;

/// <summary>
/// Maps four POST routes that each read the whole body as a string, find the caller by the user
/// header and run one write. An InvalidOperationException or JsonException becomes a 400 failure
/// carrying its message; other exceptions propagate.
/// </summary>
public static class AdminRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapPost("/api/entities/{type}/{operation}", (HttpContext context, string type, string operation, AdminWrites writes) =>
            Handle(context, (body, _) => writes.Entities(type, operation == "add", body)));
        app.MapPost("/api/actions/{type}", (HttpContext context, string type, AdminWrites writes) =>
            Handle(context, (body, caller) => writes.Actions(type, body, caller)));
        app.MapPost("/api/users/chattenors", (HttpContext context, AdminWrites writes) =>
            Handle(context, (body, _) => writes.UpdateUserChatTenors(AdminWrites.Read<User>(body))));
        app.MapPost("/api/monthendroll", (HttpContext context, AdminWrites writes) =>
            Handle(context, (body, _) => writes.MonthEndRoll(AdminWrites.Read<MonthEndRoll>(body))));
    }

    private static async Task Handle(HttpContext context, Func<string, User, Task<AdminApiResult>> write)
    {
        var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        var caller = context.RequestServices.GetRequiredService<ServerState>().FindUser(context.Request.Headers[UserAccessMiddleware.UserHeader].ToString());
        AdminApiResult result;
        try
        {
            result = await write(body, caller);
        }
        catch (Exception e) when (e is InvalidOperationException or JsonException)
        {
            result = AdminApiResult.Failure(e.Message);
        }

        await Write(context, result, result.IsSuccess ? StatusCodes.Status200OK : StatusCodes.Status400BadRequest);
    }

    public static async Task Write(HttpContext context, AdminApiResult result, int status)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        await context.Response.WriteAsync(JsonConvert.SerializeObject(result, JsonSettingsFactory.Create()));
    }
}
