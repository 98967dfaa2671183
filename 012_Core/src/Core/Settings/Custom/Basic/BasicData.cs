/*
 * Keeps the terminal's last transaction id, agent balance, overdraft and authorization flag in a
 * signed file. BasicSigner must receive the terminal credentials before any signature is made.
 * BasicDataWrapper.Initialize does that, loads the record through Serializer<BasicData>, and
 * compares the stored signature with one recomputed from ToString. A missing file, an invalid
 * record or a signature mismatch sets the NotAuthorize status and queues an Authorize command.
 * Each setter changes the shared instance, signs it again and writes it back.
 */
namespace Core.Settings.Custom.Basic
{
    using System;
    using Core.Store;
    using Core.Control.Statuses;
    using Core.Control.Commands;
    using Helpers.Crypto;
    using Helpers.Tracing;

    /// <summary>
    /// IsValid requires only a non-empty Signature; whether that signature is correct is checked in
    /// BasicDataWrapper.Initialize.
    /// </summary>
    [Serializable]
    public class BasicData : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ Свойства
        public long LastTransactionId { get; set; }
        public decimal AgentBalance { get; set; }
        public decimal AgentOverdraft { get; set; }
        public bool IsAuthorized { get; set; }

        public string Signature { get; set; }

        //------------------------------------------------------------------------------------------------ Свойства и методы интерфейса IAutoValidate
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(Signature))
                {
                    return false;
                }
                return true;
            }
        }

        //! Override
        public override string ToString()
        {
            // This text is the input to the signature, so changing its format breaks the check for
            // every saved record. Amounts use "#.##" with commas turned into dots: 1234.567 gives
            // "1234.57" under any culture, and zero gives an empty string.
            return string.Format("LastTransactionId={0}, AgentBalance={1}, AgentOverdraft={2}, IsAuthorized={3}", LastTransactionId, AgentBalance.ToString("#.##").Replace(",", "."),
                AgentOverdraft.ToString("#.##").Replace(",", "."), IsAuthorized);
        }
    }

    /// <summary>
    /// Instance reads and writes Serializer&lt;BasicData&gt;.Instance directly, so the wrapper and
    /// the serializer share a single object.
    /// </summary>
    public static class BasicDataWrapper
    {
        //------------------------------------------------------------------------------------------------ Свойства
        private static bool InitializeFlag { get; set; }
        private static BasicData Instance { get { return Serializer<BasicData>.Instance; } set { Serializer<BasicData>.Instance = value; } }

        //------------------------------------------------------------------------------------------------ Методы
        public static void Initialize(int terminalId, string login, string password)
        {
            try
            {
                // The flag is set before any work is done, so a later call does nothing even when
                // the first call failed.
                if (!InitializeFlag)
                {
                    InitializeFlag = true;

                    // The signer must be ready before GetSignature is called; its own guard keeps
                    // the first credentials if Initialize runs again.
                    BasicSigner.Initialize(terminalId, login, password);
                    // Throws FileNotFoundException when no file exists, which the first catch
                    // below handles.
                    Serializer<BasicData>.Deserialize();

                    if (!Instance.IsValid)
                    {
                        throw new Exception("Неверные основные данные");
                    }

                    //. Проверка цифровой подписи
                    if (Instance.Signature != BasicSigner.GetSignature(Instance))
                    {
                        // A mismatch means the stored fields do not match a signature made with
                        // the current credentials. The record is replaced by an empty one, whose
                        // zero values then also set NotEnoughMoney and NotAuthorize below.
                        Logs.Message("Неверная цифровая подпись у основных данных");
                        Logs.Message("Требуется заново выполнить запрос авторизации");
                        StatusWrapper.SetCommonStatus(StatusEnum.NotAuthorize);
                        CommandController.AddCommand(Command.Authorize);
                        Instance = new BasicData();
                    }

                    //. Сама проверка, достаточно ли средств
                    //. статус: недостаточно средств
                    if ((Instance.AgentBalance - Instance.AgentOverdraft) < 1000)
                    {
                        // Available funds are balance minus overdraft; for example, balance 1500
                        // and overdraft 600 leave 900, which is below 1000, so the status is set.
                        // This method never clears the status.
                        StatusWrapper.SetCommonStatus(StatusEnum.NotEnoughMoney);
                    }
                    //. Если не авторизован, отправляем в команды запрос на авторизацию и устанавливаем нужные статусы
                    if (!Instance.IsAuthorized)
                    {
                        StatusWrapper.SetCommonStatus(StatusEnum.NotAuthorize);
                        CommandController.AddCommand(Command.Authorize);
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // With no saved record, the terminal is treated as unauthorized and nothing is
                // logged.
                StatusWrapper.SetCommonStatus(StatusEnum.NotAuthorize);
                CommandController.AddCommand(Command.Authorize);
            }
            catch (Exception ex)
            {
                // Any other failure is logged to the network log and handled like a missing file;
                // this includes an invalid record.
                StatusWrapper.SetCommonStatus(StatusEnum.NotAuthorize);
                CommandController.AddCommand(Command.Authorize);
                Logs.Trace("BasicDataWrapper.Initialize(...)", ex, TraceCategoryEnum.NetLog);
            }
        }

        //! установка статуса автоизованности + перезапись транзакции
        public static void SetIsAuthorized(long transactionId)
        {
            try
            {
                // The fields change before signing because the signature has to cover the new
                // values. Failures are only logged, so the caller is not told about them.
                Instance.LastTransactionId = transactionId;
                Instance.IsAuthorized = true;
                // Signing again after each change keeps the stored signature in step with
                // ToString, so the next Initialize accepts the file.
                Instance.Signature = BasicSigner.GetSignature(Instance);
                Serializer<BasicData>.Serialize();
            }
            catch (Exception ex)
            {
                Logs.Trace("BasicDataWrapper.SetIsAuthorized(...)", ex, TraceCategoryEnum.ErrorLog);
            }
        }

        //! Обновление ID транзакции
        public static void SetTransaction(long transactionId)
        {
            try
            {
                // Follows the same change, sign and save order as SetIsAuthorized.
                Instance.LastTransactionId = transactionId;
                Instance.Signature = BasicSigner.GetSignature(Instance);
                Serializer<BasicData>.Serialize();
            }
            catch (Exception ex)
            {
                Logs.Trace("BasicDataWrapper.SetTransaction(...)", ex, TraceCategoryEnum.ErrorLog);
            }
        }

        //! Обновление баланса и овердрафта
        public static void SetBalanceAndOverdraft(decimal balance, decimal overdraft)
        {
            try
            {
                Instance.AgentBalance = balance;
                Instance.AgentOverdraft = overdraft;
                Instance.Signature = BasicSigner.GetSignature(Instance);
                // Unlike Initialize, this both sets and clears NotEnoughMoney with the same
                // threshold of 1000; for example, 2000 and 500 leave 1500, which clears it.
                if ((Instance.AgentBalance - Instance.AgentOverdraft) < 1000)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.NotEnoughMoney);
                }
                else
                {
                    StatusWrapper.ClearCommonStatus(StatusEnum.NotEnoughMoney);
                }
                // Serializer<BasicData>.Serialize catches and logs its own write failures.
                Serializer<BasicData>.Serialize();
            }
            catch (Exception ex)
            {
                Logs.Trace("BasicDataWrapper.SetBalanceAndOverdraft(...)", ex, TraceCategoryEnum.ErrorLog);
            }
        }

        //------------------------------------------------------------------------------------------------ Поля
        public static long LastTransaction { get { return Instance.LastTransactionId; } }
    }

    /// <summary>
    /// Holds the credentials that act as the signing key; they are set once, and later Initialize
    /// calls are ignored.
    /// </summary>
    public static class BasicSigner
    {
        //------------------------------------------------------------------------------------------------ Свойства
        private static int TerminalId { get; set; }
        private static string Login { get; set; }
        private static string Password { get; set; }
        private static bool SignerReady { get; set; }
        //------------------------------------------------------------------------------------------------ Методы
        public static void Initialize(int terminalId, string login, string password)
        {
            if (!SignerReady)
            {
                TerminalId = terminalId;
                Login = login;
                Password = password;
                SignerReady = true;
            }
        }

        public static string GetSignature(BasicData entity)
        {
            if (!SignerReady)
            {
                throw new Exception("BasicSigner не инициализирован");
            }

            // The key is the hash of the credentials text. The signature hashes the hash of
            // entity.ToString() joined with that key, so the same record signed under different
            // credentials gives a different value.
            string key = MD5HashHelper.GetMD5Hash(string.Format("TerminalId={0}, Login={1}, Password={2}", TerminalId, Login, Password));
            return MD5HashHelper.GetMD5Hash(MD5HashHelper.GetMD5Hash(entity.ToString()) + key);
        }
    }
}
