/*
 * Base reader that turns the file-path overloads into the lines overloads, so subclasses parse
 * only string arrays.
 */
using System.Text;
using Quatemex.GARMELIN.Core.Interfaces;

namespace Quatemex.GARMELIN.Core;

public abstract class ReaderBase : IReader
{
    public T? Read<T>(string filepath, Encoding? encoding = null)
    {
        // Without an encoding, the file is read as UTF-8.
        encoding ??= Encoding.UTF8;
        var lines = File.ReadAllLines(filepath, encoding);
        return Read<T>(lines);
    }
    public async Task<T?> ReadAsync<T>(string filepath, Encoding? encoding = null, CancellationToken cancellationToken = default)
    {
        encoding ??= Encoding.UTF8;
        var lines = await File.ReadAllLinesAsync(filepath, encoding, cancellationToken);
        // Reads the whole file before parsing starts, and the same token flows into the parse.
        return await ReadAsync<T>(lines, cancellationToken);
    }
    public abstract T? Read<T>(string[] lines);
    public abstract Task<T?> ReadAsync<T>(string[] lines, CancellationToken cancellationToken = default);
}
