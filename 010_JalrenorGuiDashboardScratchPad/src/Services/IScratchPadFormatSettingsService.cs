/*
 * Disposable contract for per-page format settings: initialize by page number, check or delete
 * them, and auto-save a control on a scheduler at an interval.
 */
using System;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IScratchPadFormatSettingsService : IDisposable
{
    string SettingsPath { get; }

    void Initialize(int pageNumber);

    bool HasSettings();

    void StartAutoSave(object control, IScheduler scheduler, TimeSpan timeSpan);

    void StopAutoSave();

    void DeleteSettings();
}
