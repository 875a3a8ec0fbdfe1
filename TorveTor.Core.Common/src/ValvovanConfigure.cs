using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace TorveTor.Core.Common
{
	/// <summary>
	/// Maps each public property of ConfigureInfo to a key of the same name in the "Configure"
	/// section of SetConfig.ini under RootPath.
	/// </summary>
	public class ValvovanConfigure
	{
		private const string SECTION = "Configure";
		private const string CONFIGFILE = "SetConfig.ini";
		private static ConfigureInfo _config = null;
		private static string _rootPath = null;

		/// <summary>
		/// Write key.
		/// </summary>
		/// <param name="section">应用程序中与设置相关联的小节名称.</param>
		/// <param name="key">在其中设置与指定的值关联的键名.</param>
		/// <param name="val">为指定的 key 编写的字符串值.</param>
		/// <param name="filepath">指向 Initialization (.ini) 文件的路径,如果未提供完全限定的路径名，Windows 目录中的 Windows.ini 文件.</param>
		[DllImport("kernel32")]
		internal static extern long WritePrivateProfileString(string section, string key, string val, string filepath);
		/// <summary>
		/// Read key.
		/// </summary>
		/// <returns>The private profile string.</returns>
		/// <param name="section">The section.</param>
		/// <param name="key">Key.</param>
		/// <param name="def">Def.</param>
		/// <param name="retval">Retval.</param>
		/// <param name="size">Size.</param>
		/// <param name="filePath">File path.</param>
		[DllImport("kernel32")]
		internal static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);

		/// <summary>
		/// Gets the config path.
		/// </summary>
		/// <value>The config path.</value>
		public static string ConfigPath
		{
			get
			{
				// RootPath must be set before first use, because Path.Combine throws on a null
				// path.
				return System.IO.Path.Combine(RootPath, CONFIGFILE);
			}
		}

		/// <summary>
		/// Gets or sets the root path.
		/// </summary>
		/// <value>The root path.</value>
		public static string RootPath {
			get
			{
				return _rootPath;
			}
			set
			{
				_rootPath = value;
			}
		}

		public static ConfigureInfo Config
		{
			get
			{
				// Loaded once and then cached, so later edits to the file are not seen unless
				// Config is assigned.
				if (_config == null)
				{
					_config = GetConfigureInfo();
				}
				return _config;
			}
			set
			{
				// Writes to the file before caching, so the cache holds the values just written.
				SetConfigureInfo(value);
				_config = value;
			}
		}

		static ConfigureInfo GetConfigureInfo()
		{
			ConfigureInfo info = new ConfigureInfo();
			var pi = info.GetType().GetProperties().ToList();
			// With no file present, every property keeps the default from the ConfigureInfo
			// constructor.
			if (System.IO.File.Exists(ValvovanConfigure.ConfigPath))
			{
				pi.ForEach(p =>
				{
					var str = new StringBuilder(1024);
					// A missing key reads as an empty string, and the 1024-char buffer holds at
					// most 1023 characters plus the terminator.
					var i = ValvovanConfigure.GetPrivateProfileString(SECTION, p.Name, "", str, 1024, ValvovanConfigure.ConfigPath);
					// Every public property must be a string settable from a string, or SetValue
					// throws.
					p.SetValue(info, str.ToString(), null);
				}
				);
			}
			return info;
		}

		static void SetConfigureInfo(ConfigureInfo pConfig)
		{
			var pi = pConfig.GetType().GetProperties().ToList();
			pi.ForEach(p =>
				{
					var str = new StringBuilder(1024);
					// Each property must be non-null here, since ToString on a null value throws.
					ValvovanConfigure.WritePrivateProfileString(SECTION, p.Name, p.GetValue(pConfig, null).ToString(), ValvovanConfigure.ConfigPath);
				}
			);
		}

		static string ContentValue(string Section, string key, string filepath)
		{
			StringBuilder temp = new StringBuilder(1024);
			GetPrivateProfileString(Section, key, "", temp, 1024, filepath);
			return temp.ToString();
		}

	}

}
