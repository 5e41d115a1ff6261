/*
 * Checks Converter's shared run and booking logic through two recording doubles.
 * RecordingConverter notes each setup step and hook as it finishes, so the tests can compare the
 * order in which Execute and ExecuteAsync call them. It also records which token reaches each
 * async step. RecordingProtokollService keeps each booking and error entry as a string, prefixed
 * "async" for the async methods, so one list shows which path wrote it.
 */
using System.Text;
using Quatemex.GARMELIN.Logic.ProtokollService;
using Quatemex.GARMELIN.Models.Config;

namespace Quatemex.GARMELIN.Core.Tests;

public class ConverterTests
{
    /// <summary>
    /// Records each setup step, and the token that reached it, in the order it ran. An async step
    /// that starts while another is still running fails.
    /// </summary>
    private class RecordingConverter(IProtokollService? protokollService = null) : Converter(new Arguments(), protokollService)
    {
        /// <summary>
        /// Names are stored in the order the steps finished, since Step appends only after its
        /// delay.
        /// </summary>
        public List<string> Calls { get; } = [];
        public List<CancellationToken> Tokens { get; } = [];
        public override int Kunde => 1;
        public override int Partner { get; set; }
        public override string FILE_PREFIX => "T_";
        public override void Run() { }
        public override Task RunAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
        public override void SetConfig() => Calls.Add("config");
        public override void SetReader() => Calls.Add("reader");
        public override void SetWriter() => Calls.Add("writer");
        public override Task SetConfigAsync(CancellationToken cancellationToken = default) => Step("config", cancellationToken);
        public override Task SetReaderAsync(CancellationToken cancellationToken = default) => Step("reader", cancellationToken);
        public override Task SetWriterAsync(CancellationToken cancellationToken = default) => Step("writer", cancellationToken);
        public override void HandleFile(string source, string target) { }
        public override Task HandleFileAsync(string source, string target, CancellationToken cancellationToken = default) => Task.CompletedTask;
        public override string Convert(object o, string target, Encoding? enc = null) => target;
        public override Task<string> ConvertAsync(object o, string target, Encoding? enc = null, CancellationToken cancellationToken = default) => Task.FromResult(target);
        /// <summary>
        /// True while a Step is between its start and its end; a second Step that starts during
        /// that time trips the assertion.
        /// </summary>
        private bool running;
        public async Task Step(string name, CancellationToken cancellationToken)
        {
            Assert.False(running, $"{name} started before the step before it ended");
            running = true;
            // The delay keeps a step running long enough that a next step, started without
            // awaiting this one, would still find running true.
            await Task.Delay(10);
            running = false;
            Calls.Add(name);
            Tokens.Add(cancellationToken);
        }
    }

    private class RecordingProtokollService : IProtokollService
    {
        public List<string> Entries { get; } = [];
        public void WriteAbrechnung(string file, int count, string unit) => Entries.Add($"{file} {count} {unit}");
        public Task WriteAbrechnungAsync(string file, int count, string unit, CancellationToken cancellationToken)
        {
            Entries.Add($"async {file} {count} {unit}");
            return Task.CompletedTask;
        }
        public void WriteFehler(Exception e, string file) => Entries.Add($"{file} {e.Message}");
        public Task WriteFehlerAsync(Exception e, string file, CancellationToken cancellationToken)
        {
            Entries.Add($"async {file} {e.Message}");
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void Execute_RunsSetupThenHooksInOrder_SkipsNullHooks_StopsOnProcessError()
    {
        var converter = new RecordingConverter();
        // The first lambda is the process step; the second runs before it and the third after it.
        converter.Execute(() => converter.Calls.Add("process"), () => converter.Calls.Add("pre"), () => converter.Calls.Add("post"));
        Assert.Equal(["config", "reader", "writer", "pre", "process", "post"], converter.Calls);

        converter.Calls.Clear();
        // Hooks that are left out are skipped, not called.
        converter.Execute(() => converter.Calls.Add("process"));
        Assert.Equal(["config", "reader", "writer", "process"], converter.Calls);

        converter.Calls.Clear();
        // The process exception reaches the caller as InvalidOperationException, and postprocess
        // is not run.
        Assert.Throws<InvalidOperationException>(() => converter.Execute(() => throw new InvalidOperationException(), postprocess: () => converter.Calls.Add("post")));
        Assert.Equal(["config", "reader", "writer"], converter.Calls);
    }

    [Fact]
    public async Task ExecuteAsync_AwaitsEachStepInOrder_AndPassesTheToken()
    {
        var converter = new RecordingConverter();
        using var source = new CancellationTokenSource();
        // Each hook goes through Step, so any step that starts before the previous one has
        // finished fails the test.
        await converter.ExecuteAsync(t => converter.Step("process", t), t => converter.Step("pre", t), t => converter.Step("post", t), source.Token);
        Assert.Equal(["config", "reader", "writer", "pre", "process", "post"], converter.Calls);
        Assert.All(converter.Tokens, t => Assert.Equal(source.Token, t));
        // Six tokens: three setup steps and three hooks, each one the source's token.
        Assert.Equal(6, converter.Tokens.Count);
    }

    [Fact]
    public async Task HandleSuccessFile_BooksTheBareFileName_OrReturnsWithoutService()
    {
        var service = new RecordingProtokollService();
        var converter = new RecordingConverter(service);
        // The file sits two folders deep, yet only "a.txt" is booked, with count 1 and unit
        // "Datei".
        converter.HandleSuccessFile(Path.Combine("in", "sub", "a.txt"), ".txt");
        await converter.HandleSuccessFileAsync(Path.Combine("in", "b.txt"), ".txt");
        Assert.Equal(["a.txt 1 Datei", "async b.txt 1 Datei"], service.Entries);

        // No service was given; these calls pass as long as they return without throwing.
        var withoutService = new RecordingConverter();
        withoutService.HandleSuccessFile("a.txt", ".txt");
        await withoutService.HandleSuccessFileAsync("a.txt", ".txt");
    }

    [Fact]
    public async Task HandleErrorFile_LogsUnderTheBareFileName_OrReturnsWithoutService()
    {
        var service = new RecordingProtokollService();
        var converter = new RecordingConverter(service);
        var error = new Exception("kaputt");
        // The empty array fills the fourth parameter; the entry holds only the bare name and the
        // message "kaputt".
        converter.HandleErrorFile(Path.Combine("in", "a.txt"), ".txt", [], error);
        await converter.HandleErrorFileAsync(Path.Combine("in", "b.txt"), ".txt", [], error);
        Assert.Equal(["a.txt kaputt", "async b.txt kaputt"], service.Entries);

        var withoutService = new RecordingConverter();
        withoutService.HandleErrorFile("a.txt", ".txt", [], error);
        await withoutService.HandleErrorFileAsync("a.txt", ".txt", [], error);
    }
}
