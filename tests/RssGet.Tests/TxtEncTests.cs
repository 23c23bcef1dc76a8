/*
 * Checks that TxtEnc, given raw bytes, reports the encoding it detected and decodes the bytes back
 * to the original text. It covers four Japanese encodings and plain ASCII, encoding the same
 * sentence each time so only the detection differs.
 */
using System;
using System.Text;
using Xunit;

namespace RssGet.Tests
{
	public class TxtEncTests
	{
		private const string TEXT = "<html>日本語のニュース、カタカナとかな。</html>";

		[Theory]
		[InlineData("iso-2022-jp")]
		[InlineData("utf-8")]
		[InlineData("euc-jp")]
		[InlineData("shift_jis")]
		public void JapanesePagesAreRecognisedAndDecoded(string strCodec)
		{
			byte[] bytes = Encoding.GetEncoding(strCodec).GetBytes(TEXT);
			TxtEnc txtEnc = new TxtEnc();
			txtEnc.SetByteArray(ref bytes);
			Assert.Equal(strCodec, txtEnc.Codec);
			Assert.Equal(TEXT, txtEnc.Text);
		}

		[Fact]
		public void PlainAsciiIsAscii()
		{
			byte[] bytes = Encoding.ASCII.GetBytes("<html>news</html>");
			TxtEnc txtEnc = new TxtEnc();
			txtEnc.SetByteArray(ref bytes);
			Assert.Equal("us-ascii", txtEnc.Codec);
			Assert.Equal("<html>news</html>", txtEnc.Text);
		}
	}
}
