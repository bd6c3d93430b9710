/*
 * Keeps a per-user autostart entry under the Run key. SetAutoRun writes or deletes a named value
 * holding the command line, and IsAutoRun reports whether that value holds exactly this command.
 */
using Microsoft.Win32;

namespace EasyClash
{
    /// <summary>
    /// 开机自启（当前用户 Run 注册表项）
    /// </summary>
    public static class SystemHelper
    {
        private const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public static bool IsAutoRun(string command, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
            {
                // A missing key gives false. The comparison is ordinal and case-sensitive, so
                // different quoting or casing reads as off.
                return key != null && command.Equals(key.GetValue(name));
            }
        }

        /// <summary>
        /// 写入或删除开机自启项，异常由调用方处理
        /// </summary>
        public static void SetAutoRun(string command, string name, bool run)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                if (run)
                {
                    key.SetValue(name, command);
                }
                else
                {
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
