/*
 * Routes clicks on a price-summary toolbar to subscribers: Attach installs three commands on the
 * view model, each pushing Unit.Default into its own subject, and consumers listen through the
 * matching observables. Only the add-grid command has a can-execute gate, and SetCanAddPriceGrid
 * drives it.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class ChatPriceSummaryToolBarService : IChatPriceSummaryToolBarService
{
    private readonly Subject<Unit> _showFilter = new();
    private readonly Subject<Unit> _showSettings = new();
    private readonly Subject<Unit> _addPriceGrid = new();

    private ChatPriceSummaryToolBarViewModel _toolBar;
    private bool _canAddPriceGrid;

    public void Attach(ChatPriceSummaryToolBarViewModel toolBar)
    {
        _toolBar = toolBar;

        _toolBar.MarketsFilterCommand = new DelegateCommand(() => _showFilter.OnNext(Unit.Default));
        _toolBar.ColumnSettingsCommand = new DelegateCommand(() => _showSettings.OnNext(Unit.Default));
        _toolBar.AddPriceGridCommand = new DelegateCommand(() => _addPriceGrid.OnNext(Unit.Default), () => _canAddPriceGrid);
    }

    public IObservable<Unit> ShowMarketsFilter => _showFilter;

    public IObservable<Unit> ShowColumnSettings => _showSettings;

    public IObservable<Unit> AddPriceGrid => _addPriceGrid;

    public void SetCanAddPriceGrid(bool value)
    {
        _canAddPriceGrid = value;

        // Before Attach, _toolBar is null, so the flag is only stored; the predicate given in
        // Attach reads it whenever the command is later queried.
        _toolBar?.AddPriceGridCommand.RaiseCanExecuteChanged();
    }
}
