namespace Quatemex.GARMELIN.Core.Example;

/// <summary>
/// Writes text as WriterBase does: empty content is refused with NoContentException.
/// </summary>
public class TextFileWriter : WriterBase
{
}
