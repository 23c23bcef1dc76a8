using System;
using System.Text;

namespace RssGet
{
	/// <summary>
	/// TxtEnc は、バイト列の文字コードを判定し文字列にするクラスです。
	/// </summary>
	public class TxtEnc
	{
		private byte[] bytData = new byte[0];
		private string strCodec = "us-ascii";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TxtEnc()
		{
		}

		/// <summary>
		/// バイト列の設定と文字コードの判定
		/// </summary>
		public void SetByteArray(ref byte[] aBytData)
		{
			bytData = aBytData;
			strCodec = getCodec(bytData);
		}

		/// <summary>
		/// 文字コード名（Encoding.GetEncoding で使える名前）
		/// </summary>
		public string Codec
		{
			get
			{
				return strCodec;
			}
		}

		/// <summary>
		/// Codec で変換した文字列
		/// </summary>
		public string Text
		{
			get
			{
				return Encoding.GetEncoding(strCodec).GetString(bytData);
			}
		}

		/// <summary>
		/// 文字コードの判定 JIS → UTF-8 → EUC/SJIS → ASCII の順
		/// </summary>
		private string getCodec(byte[] data)
		{
			bool bolAscii = true;
			for (int i = 0; i < data.Length; i++)
			{
				//ESC $ B, ESC $ @, ESC ( J, ESC ( I など JIS のエスケープ
				if (data[i] == 0x1B && i + 2 < data.Length && (data[i + 1] == 0x24 || data[i + 1] == 0x28)) return "iso-2022-jp";
				if (data[i] >= 0x80) bolAscii = false;
			}
			if (bolAscii) return "us-ascii";
			if (isUtf8(data)) return "utf-8";
			if (countEuc(data) > countSjis(data)) return "euc-jp";
			return "shift_jis";
		}

		/// <summary>
		/// UTF-8 として正しいか（末尾で切れた文字は許す）
		/// </summary>
		private bool isUtf8(byte[] data)
		{
			int i = 0;
			while (i < data.Length)
			{
				int intFollow;
				byte b = data[i];
				if (b < 0x80) intFollow = 0;
				else if (b >= 0xC2 && b <= 0xDF) intFollow = 1;
				else if (b >= 0xE0 && b <= 0xEF) intFollow = 2;
				else if (b >= 0xF0 && b <= 0xF4) intFollow = 3;
				else return false;
				for (int j = 1; j <= intFollow; j++)
				{
					if (i + j >= data.Length) return true;
					if ((data[i + j] & 0xC0) != 0x80) return false;
				}
				i += intFollow + 1;
			}
			return true;
		}

		/// <summary>
		/// EUC-JP として読める 2 バイト文字の数
		/// </summary>
		private int countEuc(byte[] data)
		{
			int intCount = 0;
			for (int i = 0; i + 1 < data.Length; i++)
			{
				byte b1 = data[i];
				byte b2 = data[i + 1];
				if (((b1 >= 0xA1 && b1 <= 0xFE) || b1 == 0x8E) && b2 >= 0xA1 && b2 <= 0xFE)
				{
					intCount += 2;
					i++;
				}
			}
			return intCount;
		}

		/// <summary>
		/// Shift_JIS として読める 2 バイト文字の数
		/// </summary>
		private int countSjis(byte[] data)
		{
			int intCount = 0;
			for (int i = 0; i + 1 < data.Length; i++)
			{
				byte b1 = data[i];
				byte b2 = data[i + 1];
				if (((b1 >= 0x81 && b1 <= 0x9F) || (b1 >= 0xE0 && b1 <= 0xFC)) && b2 >= 0x40 && b2 <= 0xFC && b2 != 0x7F)
				{
					intCount += 2;
					i++;
				}
			}
			return intCount;
		}
	}
}
