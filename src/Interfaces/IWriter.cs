/*
 * Contract for writing either an object or a string to a path, each with sync and async forms.
 */
using System.Text;

namespace Quatemex.GARMELIN.Core.Interfaces;

public interface IWriter
{
    void Write(string path, object obj, Encoding? encoding = null);
    Task WriteAsync(string path, object obj, Encoding? encoding = null, CancellationToken cancellationToken = default);
    void Write(string path, string content, Encoding? encoding = null);
    Task WriteAsync(string path, string content, Encoding? encoding = null, CancellationToken cancellationToken = default);
}
