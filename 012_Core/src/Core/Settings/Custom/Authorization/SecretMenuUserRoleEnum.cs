/*
 * Secret menu roles, administrator or collector, numbered from 1.
 */
using System.ComponentModel;

namespace Core.Settings.Custom.Authorization {
    public enum SecretMenuUserRoleEnum {
        [Description("Администратор")]
        Admin = 1,
        [Description("Инкассатор")]
        Collector = 2
    }
}
