using Microsoft.VisualBasic.ApplicationServices;

namespace Configurator
{
    /// <summary>
    /// Запускает Configurator в единственном экземпляре
    /// </summary>
    public class SingleInstanceApplicationWrapper : WindowsFormsApplicationBase
    {
        public SingleInstanceApplicationWrapper()
        {
            IsSingleInstance = true;
        }

        protected override bool OnStartup(StartupEventArgs eventArgs)
        {
            new App().Run();
            return false;
        }
    }
}
