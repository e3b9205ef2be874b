// Stand-in for the DevExpress MVVM attachable object contract: what Interaction.Behaviors attaches to and
// detaches from its element.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    internal interface IAttachedObject
    {
        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
