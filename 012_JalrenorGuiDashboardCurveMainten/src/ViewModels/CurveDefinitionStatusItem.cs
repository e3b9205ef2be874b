/*
 * Wraps a curve definition with a display name and its draft status for list display: a draft of
 * the current user, of another user, or active with a pending approval. All values are set in the
 * constructor; most can be changed later through setters that raise PropertyChanged.
 */
using Jalrenor.DataContracts;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class CurveDefinitionStatusItem<T> : BindableBase, ICurveDefinitionItem where T : IIdentifiable
{
    private T _curveDefinition;
    private string _name;
    private bool _isDraftCurrentUser;
    private bool _isDraftOtherUser;
    private bool _isDraft;
    private readonly bool _isActivePendingApproval;
    
    public CurveDefinitionStatusItem(T curveDefinition, string name, bool isDraftCurrentUser, bool isDraftOtherUser,
        bool isActivePendingApproval)
    {
        CurveDefinition = curveDefinition;
        Name = name;
        IsDraftCurrentUser = isDraftCurrentUser;
        IsDraftOtherUser = isDraftOtherUser;
        IsActivePendingApproval = isActivePendingApproval;
        // IsDraft is computed from the two draft flags only here; changing either flag later
        // leaves IsDraft as it was.
        IsDraft = isDraftCurrentUser || isDraftOtherUser;
    }

    public T CurveDefinition
    {
        get => _curveDefinition;
        set
        {
            _curveDefinition = value;
            RaisePropertyChanged(nameof(CurveDefinition));
        }
    }

    public bool IsDraftCurrentUser
    {
        get => _isDraftCurrentUser;
        set
        {
            _isDraftCurrentUser = value;
            RaisePropertyChanged(nameof(IsDraftCurrentUser));
        }
    }

    public bool IsDraftOtherUser
    {
        get => _isDraftOtherUser;
        set
        {
            _isDraftOtherUser = value;
            RaisePropertyChanged(nameof(IsDraftOtherUser));
        }
    }

    public bool IsDraft
    {
        get => _isDraft;
        set
        {
            _isDraft = value;
            RaisePropertyChanged(nameof(IsDraft));
        }
    } 
    
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            RaisePropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// Read from the current CurveDefinition, so replacing the definition changes Id without any
    /// PropertyChanged for Id.
    /// </summary>
    public int Id => _curveDefinition.Id;
    public bool IsActivePendingApproval
    {
        get => _isActivePendingApproval;
        // Private init: the flag is fixed once the constructor has run.
        private init
        {
            _isActivePendingApproval = value;
            RaisePropertyChanged(nameof(IsActivePendingApproval));
        }
    }
}
