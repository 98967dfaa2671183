/*
 * Serializable third button kinds: custom template, overseas or URL.
 */
using System;

namespace Core.Settings.Custom.Interface {
    [Serializable]
    public enum ThirdButtonType {
        CustomTemplate,
        Overseas,
        URL
    }
}
