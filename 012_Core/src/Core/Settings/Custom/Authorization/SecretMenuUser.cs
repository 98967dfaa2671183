/*
 * Serializable record of one secret-menu user (phone, password and role), kept in
 * AuthorizationData's list.
 */
namespace Core.Settings.Custom.Authorization
{
    using System;

    [Serializable]
    public class SecretMenuUser
    {
        public string SecretPhone { get; set; }
        public string UserPassword { get; set; }
        public SecretMenuUserRoleEnum Role { get; set; }
    }
}
