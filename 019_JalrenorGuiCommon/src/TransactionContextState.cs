namespace Jalrenor.Gui.Common;

/// <summary>
/// Tells handlers whether a change comes from code inside a <see cref="TransactionContextStateManager"/>
/// scope rather than from the user. Scopes may nest.
/// </summary>
public class TransactionContextState
{
    internal int Depth { get; set; }

    public bool IsUpdating => Depth > 0;
}
