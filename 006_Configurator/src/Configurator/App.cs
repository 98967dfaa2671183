/*
 * Runs a first-start setup wizard from the application constructor and then shuts down. After
 * ensuring the directories exist, it checks four things in a fixed order: the stored authorization
 * data, at least one secret-menu user, the network settings and the hardware settings, each read
 * through AuthSerializer or Serializer<T>. Any check that fails or throws opens its modal window,
 * and a false dialog result sets cancel, which skips every later step. If any window was shown, a
 * closing message box appears; if none was needed, the common settings window opens instead.
 */
using Core.Settings.Custom.Authorization;
using Core.Settings.Custom.Hardware;
using Core.Settings.Custom.Network;
using Core.Store;
using Helpers.Checkers;
using Helpers.Tracing;
using System;
using System.IO;
using System.Windows;

namespace Configurator
{
    public class App : Application
    {
        public App()
        {
            try
            {
                DirectoriesAndFilesChecker.CheckAndCreateDirectories();

                // All five windows are built up front, even those the checks never show.
                Window authorizationWindow = new AuthorizationWindow();
                Window secretMenuUserWindow = new SecretMenuUserWindow();
                Window networkSettingsWindow = new NetworkSettingsWindow();
                Window devicesWindow = new DevicesWindow();
                Window commonSettingsWindow = new CommonSettingsWindow();

                // needShutdown records that some wizard window was shown; cancel records that one
                // returned false, and it gates every later step.
                bool needShutdown = false;
                bool cancel = false;

                AuthorizationData authorizationData = null;

                try
                {
                    authorizationData = AuthSerializer.Deserialize();
                    if (!authorizationData.IsValid)
                    {
                        throw new Exception("Неверные авторизационные данные");
                    }                    
                }
                catch (Exception)
                {
                    needShutdown = true;
                    // Closing a window without setting DialogResult, as each wizard's Exit button
                    // does, makes ShowDialog return false; only an explicit false cancels, and a
                    // null result does not.
                    bool? result = authorizationWindow.ShowDialog();
                    if(result == false) {
                        cancel = true;
                    }
                }

                if (!cancel)
                {
                    // Null means Deserialize threw; a non-null object that failed IsValid skips
                    // this step, while valid data with a null or empty SecretMenuUsers list still
                    // needs a user.
                    if (authorizationData == null || (authorizationData.IsValid && (authorizationData.SecretMenuUsers == null || authorizationData.SecretMenuUsers.Count == 0)))
                    {
                        needShutdown = true;
                        bool? result = secretMenuUserWindow.ShowDialog();
                        if (result == false)
                        {
                            cancel = true;
                        }
                    }
                }

                if (!cancel)
                {
                    try
                    {
                        Serializer<NetworkSettings>.Deserialize();
                        if (!Serializer<NetworkSettings>.Instance.IsValid)
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        needShutdown = true;
                        bool? result = networkSettingsWindow.ShowDialog();
                        if (result == false)
                        {
                            cancel = true;
                        }
                    }
                }

                if (!cancel)
                {
                    try
                    {
                        Serializer<HardwareSettings>.Deserialize();
                        if (!Serializer<HardwareSettings>.Instance.IsValid)
                        {
                            // Any exception type works here, since the catch below takes every
                            // Exception.
                            throw new FileNotFoundException();
                        }
                    }
                    catch (Exception)
                    {
                        needShutdown = true;
                        bool? result = devicesWindow.ShowDialog();
                        if (result == false)
                        {
                            cancel = true;
                        }
                    }
                }

                if (!cancel) {
                    if (needShutdown) {
                        MessageBox.Show("Критически необходимые для работы ПО настройки выполнены. Теперь Вы можете запустить приложение ZenneTro. Для детальной настройки ПО запустите Configurator еще раз.", "Внимание", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    } else {
                        commonSettingsWindow.ShowDialog();

                    }
                }

                // Shutdown runs on every path, including after the common settings window closes.
                Shutdown();
            }
            catch (Exception ex)
            {
                // A failure in any window or serializer is logged and ends the application.
                Logs.Trace(ex, TraceCategoryEnum.Override);
                Shutdown();
            }
        }

        [STAThread]
        public static void Main() {
            
            var app = new App();
            app.Run();
        }
    }
}
