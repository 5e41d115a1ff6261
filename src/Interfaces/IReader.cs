/*
 * Contract for parsing typed data from a file path or from lines already in memory.
 */
using System.Text;

namespace Quatemex.GARMELIN.Core.Interfaces;

public interface IReader
{
    T? Read<T>(string filepath, Encoding? encoding = null);
    Task<T?> ReadAsync<T>(string filepath, Encoding? encoding = null, CancellationToken cancellationToken = default);
    T? Read<T>(string[] lines);
    Task<T?> ReadAsync<T>(string[] lines, CancellationToken cancellationToken = default);
}
