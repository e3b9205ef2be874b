/*
 * Exercises the editable-item services with a minimal Row type. These cover a collection service
 * that flags duplicate names and tracks whether update and undo are available, and a per-row
 * validation service. They also cover a conflict service that compares edited rows with server
 * data and reports through the error dialog, and DynamicDataSource's adding and removing with
 * disposal. Rows are plain objects, so only the conflict test needs a host.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>The dialog-editor framework, through the smallest editor built on it, and DynamicDataSource.</summary>
public class DialogEditorTests
{
    /// <summary>
    /// Name raises PropertyChanged so validation and duplicate checks see each edit. Disposed
    /// records the Dispose call that the deletion and removal tests assert on.
    /// </summary>
    public sealed class Row : EditableItem, IDataSourceItem
    {
        private string _name = "";
        public string Name { get => _name; set { _name = value; RaisePropertyChanged(); } }
        public bool Disposed { get; private set; }
        protected override void Dispose(bool disposing) => Disposed = true;
    }

    private sealed class NameRequired : IValidationRule<Row>
    {
        public IObservable<Row> ObservePropertyChanged(Row viewModel) => viewModel.ObservePropertyChanged(r => r.Name);
        /// <summary>
        /// An empty result means the row is valid.
        /// </summary>
        public string Validate(Row viewModel) => viewModel.Name.Length == 0 ? "Name is required" : "";
    }

    /// <summary>
    /// Name feeds both selector arguments and the predicate returns true for every row, so two rows
    /// with the same name are both flagged.
    /// </summary>
    private sealed class DuplicateNames() : DuplicateItemsService<Row, string>(r => r.Name, r => r.Name, _ => true);

    private sealed class RowCollection() : EditableItemCollectionService<Row>(new DuplicateNames());

    /// <summary>
    /// Attaches a validation service so NameRequired runs again whenever Name changes.
    /// </summary>
    private static Row Validated(string name, bool newRecord = false)
    {
        var row = new Row { Name = name, NewRecord = newRecord };
        new EditableItemValidationService<Row>(new NameRequired()).Attach(row);
        return row;
    }

    [Fact]
    public void Edits_TrackDuplicatesAndErrors_AndEnableUpdateAndUndo()
    {
        using var rows = new RowCollection();
        bool canUpdate = false, canUndo = false;
        IList<string> errors = [];
        rows.CanExecuteUpdateCommand.Subscribe(v => canUpdate = v);
        rows.CanExecuteUndoCommand.Subscribe(v => canUndo = v);
        rows.ValidationErrors.Subscribe(v => errors = v);
        var brent = Validated("Brent");
        var gasoil = Validated("Gasoil");
        var grid = new List<Row> { brent, gasoil };
        rows.RefreshItems(grid);
        Assert.Equal((false, false), (canUpdate, canUndo));

        gasoil.IsDirty = true;
        // Trace: gasoil now shares Brent's name, so both rows are flagged and the error blocks
        // Update. Undo stays available for the dirty row.
        gasoil.Name = "Brent";
        Assert.Equal((true, true, false, true), (brent.IsDuplicate, gasoil.IsDuplicate, canUpdate, canUndo));
        Assert.Equal(["Duplicate Item"], errors);
        Assert.True(gasoil.IsInEdit);

        gasoil.Name = "Gasoil Monthly";
        Assert.Equal((false, true, true), (brent.IsDuplicate, canUpdate, canUndo));
        Assert.Empty(errors);

        // A new row with an empty name fails validation and disables Update again.
        var added = Validated("", newRecord: true);
        rows.AddNewItem(added, grid);
        Assert.Equal(["Name is required"], errors);
        Assert.False(canUpdate);

        // Deleting the new record takes it out of the grid list, disposes it and clears its error.
        added.IsDeleted = true;
        Assert.Equal((2, true, true), (grid.Count, added.Disposed, canUpdate));
        Assert.Empty(errors);
    }

    [Fact]
    public async Task ServerUpdateOverAnEditedRow_IsReportedInTheConflictDialog()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var dialog = host.Get<IErrorMessageDialogViewModelController>().ViewModel;
        var conflicts = new EditableItemsConflictService<Row, CurveGroup>(host.Get<IErrorMessageDialogService>());
        var edited = new Row { Id = 3, Name = "Brent", IsInEdit = true };

        // Only row 3 is in edit, so the server copy of row 4 raises no conflict.
        var found = conflicts.GetConflicts([edited, new Row { Id = 4 }], [new CurveGroup { Id = 3 }, new CurveGroup { Id = 4 }]);
        conflicts.ShowConflictsDialog(found.Select(r => r.Name));

        Assert.Equal([edited], found);
        Assert.Equal("Update Conflict", dialog.Header);
        Assert.Equal("Brent", dialog.DialogMessages.Last());
    }

    [Fact]
    public void DynamicDataSource_KeepsItsItems_AndDisposesTheRemovedOnes()
    {
        using var source = new DynamicDataSource<Row>();
        var rows = Enumerable.Range(1, 4).Select(i => new Row { Id = i }).ToList();

        var bound = source.InitializeDataSource(rows.Take(3).ToList());
        source.AddItems([rows[3]]);
        // Trace: the items are ids 1 to 4, and removing two from the start leaves 3 and 4 with 1
        // and 2 disposed. Index 5 is past the end, so nothing more is removed.
        source.RemoveItemsFromStart(2);
        source.RemoveItemsFromIndex(5);

        // The list returned by InitializeDataSource reflects the later changes.
        Assert.Equal([3, 4], bound.Select(r => r.Id));
        Assert.Equal([3, 4], source.Items().Select(r => r.Id));
        Assert.Equal([true, true, false, false], rows.Select(r => r.Disposed));
    }
}
