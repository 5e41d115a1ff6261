/*
 * Contract for a component that holds Arguments and offers Setup and Run steps.
 */
using Quatemex.GARMELIN.Models.Config;

namespace Quatemex.GARMELIN.Core.Interfaces;

public interface IManager
{
    Arguments Args { get; set; }
    void Run();
    Task RunAsync(CancellationToken cancellationToken = default);
    void Setup();
    Task SetupAsync(CancellationToken cancellationToken = default);
}
