// Stand-in for the service that books converted files and logs errors: it prints each booking and
// each error to the console, and books or stores nothing.
using Quatemex.GARMELIN.Logic.ProtokollService;

namespace Quatemex.GARMELIN.Core.Example;

public class ConsoleProtokollService : IProtokollService
{
    public void WriteAbrechnung(string file, int count, string unit) => Console.WriteLine($"Abrechnung: {file} {count} {unit}");
    public Task WriteAbrechnungAsync(string file, int count, string unit, CancellationToken cancellationToken)
    {
        WriteAbrechnung(file, count, unit);
        return Task.CompletedTask;
    }
    public void WriteFehler(Exception e, string file) => Console.WriteLine($"Fehler: {file}: {e.Message}");
    public Task WriteFehlerAsync(Exception e, string file, CancellationToken cancellationToken)
    {
        WriteFehler(e, file);
        return Task.CompletedTask;
    }
}
