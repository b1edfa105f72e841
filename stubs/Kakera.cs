// Replacement for the Kakera image picker plug-in: only its namespace, imported and never used.
namespace Kakera
{
    internal static class Placeholder
    {
    }
}
