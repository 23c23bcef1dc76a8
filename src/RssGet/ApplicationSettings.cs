/*
 * Saves any object as XML with XmlSerializer to a single file and loads it back. The file path is
 * fixed at construction.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace RssGet
{
	public class ApplicationSettings
	{
		/// <summary>
		/// FilePath
		///		1PATH指定。SettingClass無謀でした...。テスト終わり。
		/// </summary>
		public readonly string FilePath;

		/// <summary>
		/// Applicationフォルダの下にappという名称でシリアライズ
		/// </summary>
		public ApplicationSettings()
		{
			// LocalUserAppDataPath is this program's per-user local application data folder, which
			// is created if missing.
			FilePath = Path.Combine(Application.LocalUserAppDataPath, "app.config");
		}
		/// <summary>
		/// コンストラクタ内で渡したPATHにapp.configで自分を出力
		/// </summary>
		public ApplicationSettings(string path)
		{
			FilePath = path;
		}

		/// <summary>
		/// Save Settings
		/// </summary>
		/// <param name="targetObject"></param>
		public void SaveSettings(object targetObject)
		{
			XmlSerializer serialize = new XmlSerializer(targetObject.GetType());
			// The writer is opened before the try, so a failure to create the file throws to the
			// caller. An existing file is overwritten.
			StreamWriter writer = new StreamWriter(FilePath);
			try
			{
				serialize.Serialize(writer, targetObject);
			}
			finally
			{
				writer.Close();
			}
		}

		/// <summary>
		/// Load Settings
		/// </summary>
		/// <param name="objectType"></param>
		/// <returns></returns>
		public object LoadSetting(Type objectType)
		{
			XmlSerializer serialize = null;
			StreamReader reader = null;
			object returnObject = null;
			// Any failure, such as a missing file, bad XML or a type mismatch, returns null, so
			// callers treat null as no saved settings.
			try
			{
				serialize = new XmlSerializer(objectType);
				reader = new StreamReader(FilePath);
				returnObject = serialize.Deserialize(reader);
			}
			catch
			{
				//FileNotFind など
				return null;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return returnObject;
		}
	}
}
