/*
 * Exception that WriterBase throws when content is null, empty or whitespace only, with the usual
 * exception constructors.
 */
using System.Runtime.Serialization;

namespace Quatemex.GARMELIN.Core.Exceptions;

public class NoContentException : Exception
{
    public NoContentException() : base(message: "The content is empty.") { }
    public NoContentException(string message) : base(message) { }
    public NoContentException(string message, Exception innerException) : base(message, innerException) { }
    /// <summary>
    /// Legacy serialization constructor.
    /// </summary>
    [Obsolete] protected NoContentException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
