/*
 * Saves the scratch pad spreadsheet as one xlsx file per page under the user's application data
 * folder, on a reactive timer, and can report on or delete that file. Initialize must run before
 * HasSettings, auto-save or DeleteSettings, since SettingsPath stays null until it does.
 * StartAutoSave subscribes a timer whose ticks call Save, and StopAutoSave, DeleteSettings and
 * Dispose release that subscription. Errors from saving or deleting are logged and not thrown.
 */
using System;
using System.IO;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common;
using Jalrenor.ServiceContracts;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

[ExcludeFromCodeCoverage]
internal class ScratchPadFormatSettingsService : IScratchPadFormatSettingsService, IDisposable
{
    private readonly string _settingsFolder;
    private readonly ILogger _log;

    private IDisposable? _disposable;

    private bool _disposed;

    public ScratchPadFormatSettingsService(IConfigProvider configProvider, IJalrenorApplicationRunService jalrenorApplicationRunService, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);

        // The folder is application data, then the run service's settings path, then the
        // environment name; it is fixed here, and only the file name depends on the page.
        _settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            jalrenorApplicationRunService.SettingsPath, configProvider.Configuration.EnvironmentName);
    }


    public void Initialize(int pageNumber)
    {
        // For page 3 the file is ScratchPadSettings_3.xlsx in that folder; calling again with
        // another page points every later save or delete at the new file.
        SettingsPath = Path.Combine(_settingsFolder, $"ScratchPadSettings_{pageNumber}.xlsx");
    }

    public bool HasSettings()
    {
        return File.Exists(SettingsPath);
    }

    public string? SettingsPath { get; private set; }

    /// <summary>
    /// Any control that is not a SpreadsheetControl is ignored without error. Ticks come from the
    /// given scheduler, so the first save happens one full interval after starting.
    /// </summary>
    public void StartAutoSave(object control, IScheduler scheduler, TimeSpan timeSpan)
    {
        if (control is not SpreadsheetControl spreadsheet) return;

        _disposable = Observable.Interval(timeSpan, scheduler)
            .Subscribe(_ => { Save(spreadsheet);});
    }
    public void StopAutoSave()
    {
        _disposable?.Dispose();
    }

    private void Save(SpreadsheetControl spreadsheet)
    {
        try
        {
            // The folder is created on demand, because on a first save nothing may exist under it
            // yet.
            if (!Directory.Exists(_settingsFolder)) Directory.CreateDirectory(_settingsFolder);

            // A save is skipped while a cell is being edited; the next tick tries again.
            // FileMode.Create truncates any existing file, so each save replaces the whole
            // document.
            if (spreadsheet.IsCellEditorActive) return;
            using var file = new FileStream(SettingsPath!, FileMode.Create, FileAccess.ReadWrite);
            spreadsheet.SaveDocument(file, DocumentFormat.Xlsx);
        }
        catch (Exception e)
        {
            // Only the exception message is logged, and the timer keeps running for later saves.
            _log.Error("Failed to save Dashboard settings :" + e.Message);
        }
    }

    public void DeleteSettings()
    {
        // Auto-save is stopped before deleting so that a later tick cannot write the file again.
        _disposable?.Dispose();
        _disposable = null;
        try
        {
            if (File.Exists(SettingsPath))
            {
                File.Delete(SettingsPath);
            }
        }
        catch (Exception e)
        {
            _log.Error("Failed to Delete Dashboard settings :" + e.Message);
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // The flag makes a second Dispose call a no-op.
        if (_disposed) return;
        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }

}
