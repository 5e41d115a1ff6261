namespace Quatemex.GARMELIN.Logic.ProtokollService;

/// <summary>
/// Books converted files and logs errors for Converter. Written here from Converter's calls; the
/// library's caller hands the implementation in.
/// </summary>
public interface IProtokollService
{
    void WriteAbrechnung(string file, int count, string unit);
    Task WriteAbrechnungAsync(string file, int count, string unit, CancellationToken cancellationToken);
    void WriteFehler(Exception e, string file);
    Task WriteFehlerAsync(Exception e, string file, CancellationToken cancellationToken);
}
