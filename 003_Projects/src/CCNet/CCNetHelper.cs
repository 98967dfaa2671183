/*
 * Maps a CCNetCommand to a timeout value through an extension method: RESET gets 2000,
 * IDENTIFICATION gets 200, and every other command gets 50.
 */
namespace CCNet
{
    internal static class CCNetHelper
    {
        public static int GetTimeout(this CCNetCommand command)
        {
            switch (command)
            {
                case CCNetCommand.RESET:
                    return 2000;
                case CCNetCommand.IDENTIFICATION:
                    return 200;
            }
            return 50;
        }
    }
}
