/*
 * Holds a settable integer Minimum and Maximum pair.
 */
namespace Configurator.Structs
{
    class Limit
    {
        public int Minimum { get; set; }

        public int Maximum { get; set; }
    }
}
