namespace Quatemex.GARMELIN.Models.Config;

/// <summary>
/// The arguments of one run, handed to Converter and IManager. Written here in its plainest form
/// from its callers, which read no member of it.
/// </summary>
public class Arguments
{
}
