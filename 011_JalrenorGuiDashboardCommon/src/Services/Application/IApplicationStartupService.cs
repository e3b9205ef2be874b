/*
 * Initialize takes two callbacks: one for successful initialization, one for a duplicate instance.
 */
using System;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application {
    public interface IApplicationStartupService : IDisposable {
        void Initialize(Action initialized, Action duplicateInstance);
    }
}
