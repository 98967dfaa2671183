/*
 * Entry point that hands the command-line arguments to a SingleInstanceApplicationWrapper and runs
 * it.
 */
using System;

namespace Configurator
{
    public class StartUp
    {
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceApplicationWrapper wrapper = new SingleInstanceApplicationWrapper();
            wrapper.Run(args);
        }
    }
}
