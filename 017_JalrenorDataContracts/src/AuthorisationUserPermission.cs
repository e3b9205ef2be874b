namespace Jalrenor.DataContracts;

/// <summary>A named permission flag; CategoryName holds a <see cref="PermissionCategory"/> name.</summary>
public class AuthorisationUserPermission
{
    public AuthorisationUserPermission(string categoryName, bool value)
    {
        CategoryName = categoryName;
        Value = value;
    }

    public string CategoryName { get; }
    public bool Value { get; }
}
