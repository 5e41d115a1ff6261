/*
 * Checks ReaderBase and WriterBase through minimal subclasses on real files in a temporary folder.
 * xUnit creates a new instance for each test, so each test gets its own folder, which Dispose
 * deletes afterwards. Reading is checked for line splitting and decoding. Writing is checked for
 * encoding, the BOM, the object overload and the refusal of empty content.
 */
using System.Text;
using Quatemex.GARMELIN.Core.Exceptions;

namespace Quatemex.GARMELIN.Core.Tests;

public class ReaderWriterTests : IDisposable
{
    /// <summary>
    /// Hands the lines it is given back as the result.
    /// </summary>
    private class LinesReader : ReaderBase
    {
        public override T? Read<T>(string[] lines) where T : default => (T)(object)lines;
        public override Task<T?> ReadAsync<T>(string[] lines, CancellationToken cancellationToken = default) where T : default => Task.FromResult(Read<T>(lines));
    }

    private class PlainWriter : WriterBase { }

    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(folder, recursive: true);

    [Fact]
    public async Task Read_HandsOnTheLinesWithoutTerminators_DecodedAsUtf8OrTheGivenEncoding()
    {
        var path = Path.Combine(folder, "in.txt");
        // Mixed \r\n and \n terminators, with ä as the single Latin-1 byte 0xE4.
        File.WriteAllBytes(path, Encoding.Latin1.GetBytes("a\r\nb\nä"));
        var reader = new LinesReader();

        Assert.Equal(["a", "b", "ä"], reader.Read<string[]>(path, Encoding.Latin1)!);
        Assert.Equal(["a", "b", "ä"], (await reader.ReadAsync<string[]>(path, Encoding.Latin1))!);
        // Without an encoding the bytes are decoded as UTF-8, where a lone 0xE4 is invalid and
        // becomes U+FFFD.
        Assert.Equal(["a", "b", "\uFFFD"], reader.Read<string[]>(path)!);
        Assert.Equal(["a", "b", "\uFFFD"], (await reader.ReadAsync<string[]>(path))!);
    }

    [Fact]
    public async Task Write_PutsTheTextInTheFile_AsUtf8WithBom_ObjectsAsToString()
    {
        var path = Path.Combine(folder, "out.txt");
        var writer = new PlainWriter();
        byte[] bom = [0xEF, 0xBB, 0xBF];

        writer.Write(path, "ä");
        // The default encoding writes the three-byte UTF-8 BOM before the text.
        Assert.Equal([.. bom, .. Encoding.UTF8.GetBytes("ä")], File.ReadAllBytes(path));
        // Latin-1 gets no BOM, and ä is the one byte 0xE4.
        await writer.WriteAsync(path, "ä", Encoding.Latin1);
        Assert.Equal([0xE4], File.ReadAllBytes(path));
        // The object overload writes ToString(), here "42".
        writer.Write(path, (object)42);
        Assert.Equal("42", File.ReadAllText(path));
        await writer.WriteAsync(path, (object)43);
        Assert.Equal("43", File.ReadAllText(path));
    }

    /// <summary>
    /// Null, empty and whitespace-only text, line breaks included, all count as empty.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("  \r\n")]
    public void Write_RefusesEmptyContent_AndLeavesTheFileUnchanged(string? content)
    {
        var path = Path.Combine(folder, "out.txt");
        File.WriteAllText(path, "old");
        var writer = new PlainWriter();

        Assert.Throws<NoContentException>(() => writer.Write(path, content!));
        // The cast to object? picks the object overload, which must refuse the same values.
        Assert.Throws<NoContentException>(() => writer.Write(path, (object?)content!));
        // WriteAsync throws before it returns a task, so the synchronous Assert.Throws is meant.
#pragma warning disable xUnit2014
        Assert.Throws<NoContentException>(() => { writer.WriteAsync(path, content!); });
        Assert.Throws<NoContentException>(() => { writer.WriteAsync(path, (object?)content!); });
#pragma warning restore xUnit2014
        // The file still holds "old", so the refusal comes before anything is written.
        Assert.Equal("old", File.ReadAllText(path));
    }
}
