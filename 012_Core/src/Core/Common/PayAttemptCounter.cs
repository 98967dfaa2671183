using Core.Control.Statuses;
using Helpers.Tracing;

namespace Core.Common
{
    /// <summary>
    /// Счетчик попыток оплаты: после пяти неудачных подряд выставляет статус FiveUnsuccessAttempts, удачная его снимает
    /// </summary>
    public class PayAttemptCounter
    {
        private const int MaxUnsuccessAttempts = 5;

        private int unsuccessAttempts;

        public void AddAttempt()
        {
            Logs.Message(string.Format("Попытка оплаты, неудачных подряд: {0}", unsuccessAttempts));
        }

        public void AddSuccessAttempt()
        {
            unsuccessAttempts = 0;
            StatusWrapper.ClearCommonStatus(StatusEnum.FiveUnsuccessAttempts);
        }

        public void AddUnsuccessAttempt()
        {
            if (++unsuccessAttempts >= MaxUnsuccessAttempts)
            {
                StatusWrapper.SetCommonStatus(StatusEnum.FiveUnsuccessAttempts);
            }
        }
    }
}
