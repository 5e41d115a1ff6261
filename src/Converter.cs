/*
 * Abstract base for file converters, implementing IConverter and leaving configuration, reader and
 * writer setup, per-file handling and conversion to subclasses. Execute and ExecuteAsync fix the
 * order of one run: SetConfig, SetReader and SetWriter first, then the optional preprocess step,
 * the required process step and the optional postprocess step. The success and error hooks report
 * only the file name to the optional protocol service. Without that service, the hooks do nothing.
 */
using System.Text;
using Quatemex.GARMELIN.Core.Interfaces;
using Quatemex.GARMELIN.Models.Config;
using Quatemex.GARMELIN.Logic.ProtokollService;

namespace Quatemex.GARMELIN.Core;

/// <summary>
/// The primary constructor stores both arguments in the public read-only fields below.
/// </summary>
public abstract class Converter(Arguments args, IProtokollService? protokollService) : IConverter
{
    public readonly Arguments Args = args;
    public readonly IProtokollService? ProtokollService = protokollService;
    public abstract int Kunde { get; }
    public abstract int Partner { get; set; }
    public abstract string FILE_PREFIX { get; }
    /// <summary>
    /// Chains with a null protocol service, so all four file hooks return without reporting.
    /// </summary>
    public Converter(Arguments args) : this(args, protokollService: null) { }
    /// <summary>
    /// Setup runs before preprocess so the callbacks see a configured reader and writer. There is
    /// no try/finally, so an exception in any step skips all later steps, postprocess included.
    /// </summary>
    public virtual void Execute(Action process, Action? preprocess = null, Action? postprocess = null)
    {
        SetConfig();
        SetReader();
        SetWriter();
        preprocess?.Invoke();
        process();
        postprocess?.Invoke();
    }
    /// <summary>
    /// Mirrors Execute, awaiting each step in turn and passing the same token to every one.
    /// </summary>
    public virtual async Task ExecuteAsync(Func<CancellationToken, Task> process, Func<CancellationToken, Task>? preprocess = null, Func<CancellationToken, Task>? postprocess = null, CancellationToken cancellationToken = default)
    {
        await SetConfigAsync(cancellationToken);
        await SetReaderAsync(cancellationToken);
        await SetWriterAsync(cancellationToken);
        if (preprocess != null) await preprocess.Invoke(cancellationToken);
        await process(cancellationToken);
        if (postprocess != null) await postprocess.Invoke(cancellationToken);
    }
    public abstract void Run();
    public abstract Task RunAsync(CancellationToken cancellationToken = default);
    public virtual void HandleSuccessFile(string file, string extension)
    {
        if (ProtokollService == null) return;
        // Path.GetFileName drops the directory, so "C:\in\a.txt" is recorded as "a.txt", together
        // with the count 1 and the label "Datei".
        ProtokollService.WriteAbrechnung(Path.GetFileName(file), 1, "Datei");
    }
    public virtual async Task HandleSuccessFileAsync(string file, string extension, CancellationToken cancellationToken = default)
    {
        if (ProtokollService != null)
            await ProtokollService.WriteAbrechnungAsync(Path.GetFileName(file), 1, "Datei", cancellationToken);
    }
    public virtual void HandleErrorFile(string file, string extension, string[] file_part, Exception e)
    {
        if (ProtokollService == null) return;
        // Records the exception against the bare file name.
        ProtokollService.WriteFehler(e, Path.GetFileName(file));
    }
    public virtual async Task HandleErrorFileAsync(string file, string extension, string[] file_part, Exception e, CancellationToken cancellationToken = default)
    {
        if (ProtokollService != null)
            await ProtokollService.WriteFehlerAsync(e, Path.GetFileName(file), cancellationToken);
    }
    public abstract void SetConfig();
    public abstract Task SetConfigAsync(CancellationToken cancellationToken = default);
    public abstract void SetReader();
    public abstract Task SetReaderAsync(CancellationToken cancellationToken = default);
    public abstract void SetWriter();
    public abstract Task SetWriterAsync(CancellationToken cancellationToken = default);
    public abstract void HandleFile(string source, string target);
    public abstract Task HandleFileAsync(string source, string target, CancellationToken cancellationToken = default);
    public abstract string Convert(object o, string target, Encoding? enc = null);
    public abstract Task<string> ConvertAsync(object o, string target, Encoding? enc = null, CancellationToken cancellationToken = default);
}
