/*
 * Contract for a converter that a caller drives through Execute or Run, in sync or async form.
 * Convert turns an object into a string for a target, with an optional encoding. Kunde, Partner
 * and FILE_PREFIX expose per-converter identifiers.
 */
using System.Text;

namespace Quatemex.GARMELIN.Core.Interfaces;

public interface IConverter
{
    int Kunde { get; }
    int Partner { get; set; }
    string FILE_PREFIX { get; }
    void Execute(Action process, Action? preprocess = null, Action? postprocess = null);
    Task ExecuteAsync(Func<CancellationToken, Task> process, Func<CancellationToken, Task>? preprocess = null, Func<CancellationToken, Task>? postprocess = null, CancellationToken cancellationToken = default);
    void Run();
    Task RunAsync(CancellationToken cancellationToken = default);
    string Convert(object o, string target, Encoding? enc = null);
    Task<string> ConvertAsync(object o, string target, Encoding? enc = null, CancellationToken cancellationToken = default);
}
