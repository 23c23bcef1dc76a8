/*
 * Checks that ApplicationSettings writes an object to an XML file and reads back a copy with the
 * same field values, and that loading from a file that was never written returns null.
 */
using System;
using Xunit;

namespace RssGet.Tests
{
	public class ApplicationSettingsTests
	{
		[Fact]
		public void ObjectSavedAsXmlLoadsBack()
		{
			using (TestFolder folder = new TestFolder())
			{
				ApplicationSettings settings = new ApplicationSettings(folder.PathOf("app.config"));
				TreeViewItem item = new TreeViewItem();
				item.Text = "チャンネル";
				item.ReadCount = 3;
				settings.SaveSettings(item);
				TreeViewItem loaded = (TreeViewItem)settings.LoadSetting(typeof(TreeViewItem));
				Assert.Equal("チャンネル", loaded.Text);
				Assert.Equal(3, loaded.ReadCount);
				Assert.Null(new ApplicationSettings(folder.PathOf("none.config")).LoadSetting(typeof(TreeViewItem)));
			}
		}
	}
}
