/*
 * Base writer that checks content before writing it to disk. Object overloads turn the object into
 * a string with ToString and then forward to the string overloads, so the check runs twice on that
 * path. Content that is null, empty or whitespace only raises NoContentException, and no file is
 * touched.
 */
using System.Text;
using Quatemex.GARMELIN.Core.Exceptions;
using Quatemex.GARMELIN.Core.Interfaces;

namespace Quatemex.GARMELIN.Core;

public abstract class WriterBase : IWriter
{
    public void Write(string path, object obj, Encoding? encoding = null)
    {
        // A null object gives null content, which the check rejects before the null-forgiving
        // forward.
        var content = obj?.ToString();
        CheckContentLength(content);
        this.Write(path, content!, encoding);
    }
    public void Write(string path, string content, Encoding? encoding = null)
    {
        CheckContentLength(content);
        encoding ??= Encoding.UTF8;
        // Creates or overwrites the file. The UTF-8 default is Encoding.UTF8, which writes a byte
        // order mark.
        File.WriteAllText(path, content, encoding);
    }
    /// <summary>
    /// This method is not async, so NoContentException is thrown straight to the caller rather than
    /// stored in the returned task.
    /// </summary>
    public Task WriteAsync(string path, object obj, Encoding? encoding = null, CancellationToken cancellationToken = default)
    {
        var content = obj?.ToString();
        CheckContentLength(content);
        return WriteAsync(path, content!, encoding, cancellationToken);
    }
    public Task WriteAsync(string path, string content, Encoding? encoding = null, CancellationToken cancellationToken = default)
    {
        CheckContentLength(content);
        encoding ??= Encoding.UTF8;
        return File.WriteAllTextAsync(path, content, encoding, cancellationToken);
    }
    private static void CheckContentLength(string? content)
    {
        // Content like "  \n" fails here, as well as null and "".
        if (string.IsNullOrWhiteSpace(content) || content.Length == 0)
            throw new NoContentException();
    }
}
