using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using BellaTro.Enums;
using ClientServer;
using DataTransferObjects;
using Encashments;
using GUIModel.Model.ProviderModel.Validation;
using Update.Model;
using WebInterface.Exceptions;

namespace WebInterface
{
    /// <summary>
    /// Обмен с сервером платежей: каждый запрос подписывается, уходит через прокси (end1, при обрыве - end2),
    /// успешный ответ проверяется по подписи заголовка; код результата и баланс агента поднимаются событиями.
    /// </summary>
    public class WebServiceWrapper
    {
        private readonly ProxyBuilder builder;
        private readonly ProxyDestroyer destroyer;
        private readonly string software;
        private readonly string login;
        private readonly string password;
        private readonly long terminalId;
        private readonly string signPassword;
        private readonly string objectPassword;

        /// <summary>
        /// Баланс и овердрафт агента из заголовка ответа
        /// </summary>
        public event Action<decimal, decimal> onServerGetBalance;

        /// <summary>
        /// Код результата из заголовка ответа (0 - успех)
        /// </summary>
        public event Action<int> onServerAnswerReturned;

        public WebServiceWrapper(ProxyBuilder builder, ProxyDestroyer destroyer, string software, string login, string password, long terminalId, string signPassword, string objectPassword)
        {
            this.builder = builder;
            this.destroyer = destroyer;
            this.software = software;
            this.login = login;
            this.password = password;
            this.terminalId = terminalId;
            this.signPassword = signPassword;
            this.objectPassword = objectPassword;
        }

        public long[] Ping21(long[] states, int moneyCount, int moneySum, decimal simBalance, long signalLevel, string interfaceVersion, string profile, int coinCount, int coinSum)
        {
            return Send(new Ping21RequestMapper(states, moneyCount, moneySum, simBalance, signalLevel, interfaceVersion, profile, terminalId, coinCount, coinSum)).Tasks;
        }

        /// <summary>
        /// Номера транзакций, которые сервер принял
        /// </summary>
        public List<long> SendPayments(IEnumerable<SafePayment> payments)
        {
            return Send(new ProcessPaymentMapper(payments)).Answer;
        }

        public Dictionary<DateTime, bool> SendEncashments(List<Encashment> encashments)
        {
            return Send(new IncassationsRequestMapper(encashments)).Answer;
        }

        public Dictionary<DateTime, bool> SendCoinEncashments(List<EncashmentCoin> encashments)
        {
            return Send(new IncassationsCoinRequestMapper(encashments)).Answer;
        }

        public bool SendHardwareInfo(string printer, string validator, string modem, string os, string hardware, string validatorFirmware, long simBalance)
        {
            return Send(new TerminalDeviceRequestMapper(terminalId, software, printer, validator, modem, os, hardware, validatorFirmware, simBalance)).Success;
        }

        public string GetCommissions(int partNumber, int bufferSize)
        {
            return Send(new ComissionBlockRequestMapper(terminalId, partNumber, bufferSize)).XMLComissionBlocks;
        }

        public Dictionary<string, string> GetAgentDetails()
        {
            return Send(new AgentDetailsMapper(terminalId)).Answer;
        }

        public string[] GetBanProviders()
        {
            return Send(new BanProvidersRequestMapper(terminalId)).Answer;
        }

        public IList<CustomProviderMF2> GetCustomProviders()
        {
            return Send(new CustomProvidersMF2Mapper(terminalId)).Answer;
        }

        public int GetThirdButton()
        {
            return Send(new GetThirdButtonMapper(terminalId)).CurrentThirdButton;
        }

        public ThirdButtonTemplateMapper GetThirdButtonTemplate()
        {
            return Send(new ThirdButtonTemplateMapper(terminalId));
        }

        public string GetBindingsDictionary(int partNumber, int bufferSize)
        {
            return Send(new BindingsDictionaryMapper(partNumber, bufferSize)).Answer;
        }

        public Top5ProvMapper GetTop5()
        {
            return Send(new Top5ProvMapper(terminalId));
        }

        public long[] GetMoreTop()
        {
            return Send(new MoreTopProviderMapper(terminalId)).MoreTopProvider;
        }

        public DateTime GetServerTime()
        {
            return Send(new ServerDateTimeMapper()).Answer;
        }

        public BannersMapper GetBanners(int theme)
        {
            return Send(new BannersMapper(terminalId, theme));
        }

        public Dictionary<long, long> GetBannersBinding(int theme)
        {
            return Send(new BannersBindingMapper(terminalId, theme)).Bindings;
        }

        /// <summary>
        /// Авторизация: последние номера транзакции и чека на сервере
        /// </summary>
        public LastTransactionAndReceiptRequestMapper_72 Authorize(string uniqueKey)
        {
            string salt = Security.GetRandomBigPassword();
            return Send(new LastTransactionAndReceiptRequestMapper_72(terminalId, salt, Security.GetSignForAuthorize(login, password, salt), login, uniqueKey));
        }

        public string GetWorkParams()
        {
            return Send(new ParamsWorkMapper(terminalId)).Message;
        }

        public IList<ParamsTaskItem> GetParamsTasks()
        {
            return Send(new ParamsTasksMapper(terminalId)).Answer;
        }

        public string GetRegistrySetting()
        {
            return Send(new RegistrySettingMapper(terminalId)).Answer;
        }

        public string[] GetWhiteList()
        {
            return Send(new WhiteListMapper(terminalId)).AccountNumbers;
        }

        public SignatureConfiguration ConfigUpdate(long terminal)
        {
            var config = Send(new ConfigUpdateZenneTroMapper(terminal));
            return new SignatureConfiguration(config.UpdateTime, config.Directory, config.Adress, config.Login, config.Password);
        }

        public FuncResult OnlineCheckNumber(string serviceId, string account)
        {
            var check = Send(new OnlineCheckRequestMapper(serviceId, account));
            return new FuncResult { Result = check.ResultOfCheck, Description = check.AddInfo };
        }

        public bool GetIsWorkFiscalServer(long terminal)
        {
            return Send(new IsWorkOnlineFiscalServerMapper(terminal)).IsWorkFiscalServer;
        }

        public string SendCashregisterCheck(long terminal, long transactionId, List<FiscalSubject> subjects)
        {
            return Send(new CashregisterCheckMapper(terminal, transactionId, subjects)).Response;
        }

        public string SendCashregisterCheckNormevo(long terminal, long transactionId, List<FiscalSubject2> subjects)
        {
            return Send(new NormevoCashregisterCheckMapper(terminal, transactionId, subjects)).Response;
        }

        public string SendNormeVoRequest(long terminal, NormeVoRequest request, string text)
        {
            return Send(new NormeVoMapper((int)request, text, terminal)).Answer;
        }

        public string SendNormeVoPlayerRequest(NormeVoPlayerRequest request, string text)
        {
            return Send(new NormeVoPlayerMapper((int)request, text)).Answer;
        }

        private T Send<T>(T mapper) where T : ITypeDTOMapper
        {
            BaseDTO dto = mapper.getDTO();
            string salt = Security.GetRandomBigPassword();
            dto.Sign = dto.MakeSign(objectPassword + salt);
            var request = new Request(new RequestHeader(terminalId, login, Security.GetSignForRequest(signPassword, login, terminalId.ToString(), salt, software), salt, software), dto);

            Response response = null;
            for (int attempt = 1; response == null; attempt++)
            {
                IRouterService proxy = builder.getService(EndPointsType.Open);
                try
                {
                    MessageVersion version = ((ClientBase<IRouterService>)proxy).Endpoint.Binding.MessageVersion;
                    Message reply = proxy.SendMessage(MessageFactory<Request>.SetMessageFromObject(dto.RequestType, request, version));
                    response = MessageFactory<Response>.GetObjectFromMessage(dto.RequestType, reply);
                }
                catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                {
                    // Сервер недоступен: следующий адрес, одна повторная попытка
                    builder.ServiceExchange();
                    if (attempt == 2)
                    {
                        throw new SoapException(ex.Message);
                    }
                }
                finally
                {
                    destroyer.DestroyProxyObject(proxy);
                }
            }

            // Код ответа поднимается и без проверки подписи: при неверных ключах терминал ее проверить не может,
            // а код как раз требует новой авторизации
            ResponseHeader header = response.Header;
            if (header == null || !header.IsValid)
            {
                throw new ServiceLayerException("Неверный ответ сервера на запрос " + dto.RequestType);
            }
            onServerAnswerReturned?.Invoke(header.ResultCode);
            if (header.ResultCode != 0)
            {
                throw new NoSuccessCallException();
            }
            if (header.Sign != Security.GetSignForResponse(signPassword, login, header.ResultCode.ToString(),
                header.Balance.ToString(CultureInfo.InvariantCulture), header.Overdraft.ToString(CultureInfo.InvariantCulture), header.Salt))
            {
                throw new ServiceLayerException("Неверная подпись ответа сервера");
            }
            onServerGetBalance?.Invoke(header.Balance, header.Overdraft);
            if (response.SubResponse == null || !response.SubResponse.IsValid)
            {
                throw new ServiceLayerException("Неверный ответ сервера на запрос " + dto.RequestType);
            }

            mapper.Process(response.SubResponse);
            return mapper;
        }
    }
}
