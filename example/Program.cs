/*
 * Upper-cases the source folder's files into the target folder, via RunAsync if any argument is
 * --async; under two arguments returns 1.
 */
using Quatemex.GARMELIN.Core.Example;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <source folder> <target folder> [--async]");
    return 1;
}
var converter = new UpperCaseConverter(args[0], args[1], new ConsoleProtokollService());
if (args.Contains("--async"))
    await converter.RunAsync();
else
    converter.Run();
return 0;
