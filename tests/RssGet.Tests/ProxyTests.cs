/*
 * Writes a two-entry ProxyItem list to XML and reads it into a new ProxyItem, checking that order
 * and fields survive and that a user never set reads back as null.
 */
using System;
using Xunit;

namespace RssGet.Tests
{
	public class ProxyTests
	{
		[Fact]
		public void ProxyListRoundTripsThroughXml()
		{
			using (TestFolder folder = new TestFolder())
			{
				// One ProxyItem serves as the list container, whose add, get and Count hold the
				// entries.
				ProxyItem list = new ProxyItem();
				ProxyItem first = new ProxyItem();
				first.Host = "127.0.0.1";
				first.Port = "8080";
				first.User = "user";
				first.Pass = "pass";
				ProxyItem second = new ProxyItem();
				second.Host = "localhost";
				second.Port = "3128";
				list.add(first);
				list.add(second);
				list.writeProxyList(folder.PathOf("proxy.xml"));

				ProxyItem read = new ProxyItem();
				read.readProxyList(folder.PathOf("proxy.xml"));
				Assert.Equal(2, read.Count());
				Assert.Equal("127.0.0.1", read.get(0).Host);
				Assert.Equal("8080", read.get(0).Port);
				Assert.Equal("user", read.get(0).User);
				Assert.Equal("pass", read.get(0).Pass);
				Assert.Equal("3128", read.get(1).Port);
				Assert.Null(read.get(1).User);
			}
		}
	}
}
