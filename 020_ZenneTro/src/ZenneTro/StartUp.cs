/*
 * Entry point: on an STA thread, hands the command-line arguments to a
 * SingleInstanceApplicationWrapper and runs it.
 */
using System;
using Application = System.Windows.Forms.Application;

namespace ZenneTro
{
    public class StartUp
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var simpleWrapper = new SingleInstanceApplicationWrapper();
            simpleWrapper.Run(args);
        }
    }
}
