namespace Quatemex.GARMELIN.Core.Example;

/// <summary>
/// Hands the file's lines on as they are; the converter expects string[].
/// </summary>
public class TextFileReader : ReaderBase
{
    public override T? Read<T>(string[] lines) where T : default => (T)(object)lines;
    public override Task<T?> ReadAsync<T>(string[] lines, CancellationToken cancellationToken = default) where T : default =>
        Task.FromResult(Read<T>(lines));
}
