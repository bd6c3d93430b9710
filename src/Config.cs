using System.Collections.Generic;

namespace EasyClash
{
    /// <summary>
    /// 程序配置，由 ConfigHandler 保存在程序目录的 config.xml 中
    /// </summary>
    public class Config
    {
        /// <summary>本地yaml配置文件路径或订阅地址</summary>
        public string yamlPath = "";
        /// <summary>外部控制端口</summary>
        public string ctlPort = "9090";
        /// <summary>混合代理端口</summary>
        public string mixedPort = "7788";
        /// <summary>是否更改系统代理</summary>
        public bool changeProxy = false;
        /// <summary>Clash核心路径，为空时使用程序目录下的clash.exe</summary>
        public string clashCorePath = "";
        /// <summary>最近使用的本地配置文件，最新的在前</summary>
        public List<string> yamlPathList = new List<string>();
        /// <summary>订阅名称 -> 订阅地址</summary>
        public Dictionary<string, string> urlList = new Dictionary<string, string>();
    }
}
