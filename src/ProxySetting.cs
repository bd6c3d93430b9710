/*
 * Both public methods go through Write, which sets ProxyEnable as a DWord (1 on, 0 off) together
 * with ProxyServer, and turns any registry error into false instead of an exception.
 */
using System;
using Microsoft.Win32;

namespace EasyClash
{
    /// <summary>
    /// 设置当前用户的系统代理（Internet Settings 注册表项）
    /// </summary>
    public static class ProxySetting
    {
        private const string keyPath = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

        /// <summary>
        /// 开启系统代理，server 为 "ip:port"
        /// </summary>
        public static bool SetProxy(string server)
        {
            return Write(1, server);
        }

        public static bool UnsetProxy()
        {
            // Turning the proxy off also blanks ProxyServer, so no stale address is left behind.
            return Write(0, "");
        }

        private static bool Write(int enable, string server)
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it if it is absent.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    key.SetValue("ProxyEnable", enable, RegistryValueKind.DWord);
                    key.SetValue("ProxyServer", server);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
