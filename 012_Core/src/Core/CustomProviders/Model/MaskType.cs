/*
 * Serializable input mask kinds numbered 1 to 5; zero is no member.
 */
using System;

namespace Core.CustomProviders.Model {
    [Serializable]
    public enum MaskType {
        String = 1,
        Number = 2,
        Enum   = 3,
        Hidden = 4,
        Phone  = 5
    }
}
