/*
 * Adapts string storage to IConfiguration. Subclasses supply only GetValue and SetAttrValue, and
 * every typed getter, setter and the indexer funnels through those two, converting to or from text
 * on the way. Converter holds the text formats. Numbers and booleans use XmlConvert's
 * culture-independent forms, and byte arrays use a space-separated, backslash-prefixed hex form
 * that ToByteArray reads back. SingleConfigurationSource wraps one IConfiguration and hands it out
 * from both GetConfiguration overloads.
 */
using System;
using System.Xml;

namespace Selledor.Baseline.Configuration {
	/// <summary>
	/// Typed getters parse the raw string from GetValue through Converter, so a stored value the
	/// parser rejects surfaces as that parser's exception, not as a default.
	/// </summary>
	public abstract class ConfigurationAdapter :IConfiguration {

		protected abstract string GetValue(string key);
		protected abstract void SetAttrValue(string key, string value);

		#region IConfiguration Members

		public string StringValue(string key) {
			return GetValue(key);
		}

		public long LongValue(string key) {
			return Converter.ToLong(GetValue(key));
		}

		public double DoubleValue(string key) {
			return Converter.ToDouble(GetValue(key));
		}

		public byte[] ByteArrayValue(string key) {
			return Converter.ToByteArray(GetValue(key));
		}

		public bool BooleanValue(string key) {
			return Converter.ToBoolean(GetValue(key));
		}

		public void SetValue(string key, string value) {
			SetAttrValue(key, value);
		}

		/// <summary>
		/// int and long are written with their own ToString, while the double, float, byte[] and
		/// bool overloads go through Converter; every getter reads through Converter.
		/// </summary>
		public void SetValue(string key, long value) {
			SetAttrValue(key, value.ToString());
		}

		public void SetValue(string key, int value) {
			SetAttrValue(key, value.ToString());
		}

		public void SetValue(string key, double value) {
			SetAttrValue(key, Converter.ToString(value));
		}

		public void SetValue(string key, float value) {
			SetAttrValue(key, Converter.ToString(value));
		}

		public void SetValue(string key, byte[] value) {
			SetAttrValue(key, Converter.ToString(value));
		}

		public void SetValue(string key, bool value) {
			SetAttrValue(key, Converter.ToString(value));
		}


		/// <summary>
		/// The setter resolves to SetValue(string, string), so text is stored exactly as given.
		/// </summary>
		public string this[string key] {
			get {
				return StringValue(key);
			}
			set {
				SetValue(key, value);
			}
		}

		#endregion
	}

	public class SingleConfigurationSource : IConfigurationSource, IBasicConfigurationSource {
		private IConfiguration config;

		public SingleConfigurationSource(IConfiguration config) {
			this.config = config;
		}

		#region IConfigurationSource Members

		public void Init(IConfigurationSource initialConfig) {
			throw new Exception("The method or operation is not implemented.");
		}

		public string ContextName {
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public IConfiguration GetConfiguration() {
			return config;
		}

		public IConfiguration GetDefaultConfiguration() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The id is not consulted; every id yields the same wrapped configuration.
		/// </summary>
		public IConfiguration GetConfiguration(Guid configurationId) {
			return config;
		}

		public void RemoveConfiguration(Guid configurationId) {
		}

		public Guid AddConfiguration(Guid parentId) {
			return new Guid();
		}

		public void AddConfiguration(Guid? parentId, Guid configurationId) {
		}

		public void MoveConfiguration(Guid configurationId, Guid newParentId) {
		}

		public Guid[] GetChildren(Guid configurationId) {
			return new Guid[] { new Guid() };
		}

		public Guid? GetParent(Guid configurationId) {
			return null;
		}


		public void SaveConfiguration(IConfiguration config) {
		}
		#endregion

	}

	static class Converter {
		public static long ToLong(string str) {
			return XmlConvert.ToInt64(str);
		}

		public static double ToDouble(string str) {
			return System.Xml.XmlConvert.ToDouble(str);
		}

		public static bool ToBoolean(string str) {
			return System.Xml.XmlConvert.ToBoolean(str);
		}

		/// <summary>
		/// Reads the form ToString(byte[]) writes. For example, "\1f \a" splits on spaces into
		/// "\1f" and "\a", loses its backslashes, and parses "1f" and "a" as hex to give { 0x1f,
		/// 0x0a }. An empty or all-space string leaves one empty token, which byte.Parse rejects
		/// with a FormatException.
		/// </summary>
		public static byte[] ToByteArray(String str) {
			//make sure we don't have leading or trailing un-needed spaces
			str = str.Trim();

			string[] hexChars = str.Split(' ');
			byte[] bytes = new byte[hexChars.Length];
			for (int count = 0; count < hexChars.Length; count++) {
				//remove '\' chars
				string tmp = hexChars[count].Replace("\\", "");

				//convert to a byte
				bytes[count] = byte.Parse(tmp,
					System.Globalization.NumberStyles.HexNumber);

			}
			return bytes;
		}

		/// <summary>
		/// Writes each byte as a backslash plus lowercase hex, separated by single spaces, with no
		/// zero padding, e.g. { 0x1f, 0x0a } becomes "\1f \a".
		/// </summary>
		public static string ToString(byte[] byteArray) {
			string str = "";
			for (int count = 0; count < byteArray.Length; count++) {
				// The first byte gets no leading space, so items are separated by exactly one
				// space, matching the Split(' ') in ToByteArray.
				str += string.Format(count > 0 ? " \\{0}" : "\\{0}", byteArray[count].ToString("x"));
			}
			return str;
		}

		public static string ToString(bool bValue) {
			return System.Xml.XmlConvert.ToString(bValue);
		}

		public static string ToString(int iValue) {
			return System.Xml.XmlConvert.ToString(iValue);
		}

		public static string ToString(long lValue) {
			return System.Xml.XmlConvert.ToString(lValue);
		}

		public static string ToString(double dValue) {
			return System.Xml.XmlConvert.ToString(dValue);
		}

		public static string ToString(float fValue) {
			return System.Xml.XmlConvert.ToString(fValue);
		}
	}
}
