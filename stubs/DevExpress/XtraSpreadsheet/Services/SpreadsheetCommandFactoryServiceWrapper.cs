// Stand-in for the DevExpress spreadsheet command layer: a command factory that hands every id on to the factory it wraps.
using DevExpress.XtraSpreadsheet.Commands;

namespace DevExpress.XtraSpreadsheet.Services;

public class SpreadsheetCommandFactoryServiceWrapper : ISpreadsheetCommandFactoryService
{
    private readonly ISpreadsheetCommandFactoryService _service;

    public SpreadsheetCommandFactoryServiceWrapper(ISpreadsheetCommandFactoryService service)
    {
        _service = service;
    }

    public virtual SpreadsheetCommand CreateCommand(SpreadsheetCommandId id) => _service.CreateCommand(id);
}
