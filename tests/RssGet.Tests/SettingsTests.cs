/*
 * Checks that AppInfo settings written by setAllInfo to RssGet.ini load back, that loading clamps
 * out-of-range numbers and falls back to defaults, and that the entry and record counters count
 * up. The attribute below makes every test in the assembly run one at a time, since they share
 * WinForm's static state.
 */
using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RssGet.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SettingsSavedBySetAllInfoLoadBackAndCountersCountUp()
		{
			using (TestFolder folder = new TestFolder())
			{
				// The shared WinForm.appInfo is expected to write into the current test folder,
				// and the second AppInfo reads it through that folder's RssGet.exe path.
				AppInfo info = WinForm.appInfo;
				info.Interval = 30;
				info.Opacity = 70;
				info.TopMost = true;
				info.UseProxy = true;
				info.Proxy = "127.0.0.1:8080";
				info.User = null;
				info.Sorting = SortOrder.Descending;
				info.SortColumn = 2;
				info.Key6 = 77;
				info.setAllInfo();

				AppInfo loaded = new AppInfo(folder.PathOf("RssGet.exe"));
				loaded.getAllInfo();
				Assert.Equal(30, loaded.Interval);
				Assert.Equal(70, loaded.Opacity);
				Assert.True(loaded.TopMost);
				Assert.True(loaded.UseProxy);
				Assert.Equal("127.0.0.1:8080", loaded.Proxy);
				// A null User loads back as an empty string.
				Assert.Equal("", loaded.User);
				Assert.Equal(SortOrder.Descending, loaded.Sorting);
				Assert.Equal(2, loaded.SortColumn);
				Assert.Equal(77, loaded.Key6);
				Assert.Contains("[Detail]", folder.Read("RssGet.ini"));

				// Entries come as plain numbers and records as eight-digit zero-padded strings,
				// each counting up from 1.
				Assert.Equal("1", AppInfo.getNewEntry());
				Assert.Equal("2", AppInfo.getNewEntry());
				Assert.Equal("00000001", AppInfo.getNewRecored());
				Assert.Equal("00000002", AppInfo.getNewRecored());
			}
		}

		[Fact]
		public void LoadClampsValuesAndFallsBackToDefaults()
		{
			using (TestFolder folder = new TestFolder())
			{
				folder.Write("RssGet.ini", "[Property]\nInterval=5\nOpacity=150\nOPML=\n[HTTP]\nThread=40\n[ListView]\nSorting=1\nSortColumn=x\n");
				AppInfo info = new AppInfo(folder.PathOf("RssGet.exe"));
				info.getAllInfo();
				// Interval 5 rises to 15, Opacity 150 falls to 100, Thread 40 falls to 25, an
				// empty OPML becomes RssGet.opml, SortColumn x becomes 0, and Sorting 1 is
				// Ascending.
				Assert.Equal(15, info.Interval);
				Assert.Equal(100, info.Opacity);
				Assert.Equal(25, info.Thread);
				Assert.Equal("RssGet.opml", info.OPML);
				Assert.Equal(SortOrder.Ascending, info.Sorting);
				Assert.Equal(0, info.SortColumn);
				Assert.Equal(1, info.ListItemMiKi);
				Assert.Equal(1500, info.TimeOut);

				// Opacity 5 rises to 10 and Sorting 2 is Descending; an empty file leaves Sorting
				// at None.
				folder.Write("RssGet.ini", "[Property]\nOpacity=5\n[ListView]\nSorting=2\n");
				info.getAllInfo();
				Assert.Equal(10, info.Opacity);
				Assert.Equal(SortOrder.Descending, info.Sorting);

				folder.Write("RssGet.ini", "");
				info.getAllInfo();
				Assert.Equal(SortOrder.None, info.Sorting);
			}
		}
	}
}
