/*
 * Contract for a disposable controller exposing a ScratchPadHelpViewModel.
 */
using System;
using Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controllers;

public interface IScratchPadHelpController : IDisposable
{
    ScratchPadHelpViewModel ViewModel { get; }
}
