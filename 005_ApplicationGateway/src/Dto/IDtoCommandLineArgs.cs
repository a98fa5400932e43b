/*
 * The DTO contract that exposes command-line arguments as a string-keyed dictionary.
 */
namespace Dto
{
    public interface IDtoCommandLineArgs : IDto
    {
        SerializableDictionary<string, string> CommandLineArgs {get; set;}
    }
}
