using Microsoft.VisualBasic.ApplicationServices;

namespace ZenneTro
{
    /// <summary>
    /// Запускает киоск ZenneTro в единственном экземпляре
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
