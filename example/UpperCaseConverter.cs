/*
 * Turns each file directly in the source folder into an upper-cased copy in the target folder. Run
 * and RunAsync hand their loop to Execute or ExecuteAsync, which first call SetConfig, SetReader
 * and SetWriter. Only then are the encoding, reader and writer fields set, so HandleFile and
 * Convert need that setup to have run. For each file, the reader yields lines and Convert joins,
 * upper-cases and writes them. The outcome is then booked or logged through the protocol service.
 */
using System.Text;
using Quatemex.GARMELIN.Logic.ProtokollService;
using Quatemex.GARMELIN.Models.Config;

namespace Quatemex.GARMELIN.Core.Example;

/// <summary>
/// Converts each file directly in the source folder, in name order, into an upper-case copy named
/// FILE_PREFIX + file name in the target folder. A file that fails is logged and the run goes on.
/// </summary>
public class UpperCaseConverter(string sourceFolder, string targetFolder, IProtokollService protokollService)
    : Converter(new Arguments(), protokollService)
{
    /// <summary>
    /// All three stay null until Execute's setup steps assign them.
    /// </summary>
    private Encoding encoding = null!;
    private TextFileReader reader = null!;
    private TextFileWriter writer = null!;
    public override int Kunde => 1;
    public override int Partner { get; set; } = 1;
    public override string FILE_PREFIX => "UPPER_";
    public override void Run() =>
        Execute(() =>
        {
            foreach (var file in SourceFiles()) HandleFile(file, targetFolder);
        });
    public override Task RunAsync(CancellationToken cancellationToken = default) =>
        ExecuteAsync(async token =>
        {
            foreach (var file in SourceFiles()) await HandleFileAsync(file, targetFolder, token);
        }, cancellationToken: cancellationToken);
    public override void SetConfig()
    {
        encoding = Encoding.UTF8;
        // CreateDirectory leaves an existing folder as it is, so a second run into the same folder
        // does not fail here.
        Directory.CreateDirectory(targetFolder);
    }
    public override Task SetConfigAsync(CancellationToken cancellationToken = default)
    {
        SetConfig();
        return Task.CompletedTask;
    }
    public override void SetReader() => reader = new TextFileReader();
    public override Task SetReaderAsync(CancellationToken cancellationToken = default)
    {
        SetReader();
        return Task.CompletedTask;
    }
    public override void SetWriter() => writer = new TextFileWriter();
    public override Task SetWriterAsync(CancellationToken cancellationToken = default)
    {
        SetWriter();
        return Task.CompletedTask;
    }
    public override void HandleFile(string source, string target)
    {
        // Any exception from reading, converting or booking goes to HandleErrorFile, and the loop
        // moves on to the next file. This includes a NoContentException for a source whose text is
        // empty or only whitespace.
        try
        {
            var lines = reader.Read<string[]>(source, encoding)!;
            Convert(lines, TargetPath(source, target), encoding);
            HandleSuccessFile(source, Path.GetExtension(source));
        }
        catch (Exception e)
        {
            // The error is logged under the bare file name, with the exception's message.
            HandleErrorFile(source, Path.GetExtension(source), [], e);
        }
    }
    public override async Task HandleFileAsync(string source, string target, CancellationToken cancellationToken = default)
    {
        // A cancelled token that raises inside this try is caught like any other exception and
        // logged as this file's error, instead of ending the loop.
        try
        {
            var lines = (await reader.ReadAsync<string[]>(source, encoding, cancellationToken))!;
            await ConvertAsync(lines, TargetPath(source, target), encoding, cancellationToken);
            await HandleSuccessFileAsync(source, Path.GetExtension(source), cancellationToken);
        }
        catch (Exception e)
        {
            await HandleErrorFileAsync(source, Path.GetExtension(source), [], e, cancellationToken);
        }
    }
    /// <summary>
    /// Writes the lines, upper-cased, to target and returns target.
    /// </summary>
    public override string Convert(object o, string target, Encoding? enc = null)
    {
        // The writer refuses empty text with NoContentException, which the catch in HandleFile
        // turns into a logged error.
        writer.Write(target, UpperCase(o), enc);
        return target;
    }
    public override async Task<string> ConvertAsync(object o, string target, Encoding? enc = null, CancellationToken cancellationToken = default)
    {
        await writer.WriteAsync(target, UpperCase(o), enc, cancellationToken);
        return target;
    }
    /// <summary>
    /// Top-level files only, sorted by ordinal comparison, so "B.txt" comes before "a.txt".
    /// </summary>
    private IEnumerable<string> SourceFiles() => Directory.GetFiles(sourceFolder).Order(StringComparer.Ordinal);
    /// <summary>
    /// For example, source "in/a.txt" and target "out" give "out/UPPER_a.txt".
    /// </summary>
    private string TargetPath(string source, string target) => Path.Combine(target, FILE_PREFIX + Path.GetFileName(source));
    /// <summary>
    /// The original terminators are replaced by Environment.NewLine: lines ["ab", "cd"] become "AB"
    /// + NewLine + "CD", upper-cased culture-invariantly.
    /// </summary>
    private static string UpperCase(object lines) => string.Join(Environment.NewLine, (string[])lines).ToUpperInvariant();
}
