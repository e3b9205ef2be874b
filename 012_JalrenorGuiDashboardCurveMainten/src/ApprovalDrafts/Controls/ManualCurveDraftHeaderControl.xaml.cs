using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ApprovalDrafts.Controls;

[ExcludeFromCodeCoverage]
public class ManualCurveDraftHeaderControl : UserControl, IComponentConnector
{
    private bool _contentLoaded;

    public ManualCurveDraftHeaderControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// InitializeComponent
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.2.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded)
        {
            return;
        }

        _contentLoaded = true;
        Uri resourceLocater = new Uri("/Jalrenor.Gui.Dashboard.CurveMaintenance;V1.0.0.0;component/approvaldrafts/controls/manualcurvedraftheadercontrol.xaml", UriKind.Relative);
        System.Windows.Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.2.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
        _contentLoaded = true;
    }
}
