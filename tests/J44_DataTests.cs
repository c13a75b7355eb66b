/*
 * Checks localized lookup per language, the score-to-rank boundaries and the checked fields of the
 * player and room data. Each case runs in a serverless World, so the statics start fresh.
 */
using UnityEngine;
using Xunit;

public class J44_DataTests
{
	[Fact]
	public void LocalizedStringsByLanguageAndAMissingKey()
	{
		using (new World(false))
		{
			Assert.NotEqual(Language.getStr("network fail", LanguageCode.EN), Language.getStr("network fail", LanguageCode.KO));
			Assert.Equal(Language.getStr("network fail", LanguageCode.TH), Language.getStr("network fail"));
			Assert.Null(Language.getStr("no such key"));
		}
	}

	[Fact]
	public void RankFromScoreAtGradeBoundaries()
	{
		using (new World(false))
		{
			ST_PLAYER p = UserData.instance.my_data;
			// 1139 is one below the boundary at 1140, and 2440 falls in rank 2.
			p.score = 1139;
			Assert.Equal(0, p.get_Rank());
			p.score = 1140;
			Assert.Equal(1, p.get_Rank());
			p.score = 2440;
			Assert.Equal(2, p.get_Rank());
		}
	}

	[Fact]
	public void CheckedValuesReadBackAndReadZeroOnceTampered()
	{
		using (new World(false))
		{
			ST_PLAYER p = UserData.instance.my_data;
			p.set_Wlist(0, 10011);
			Assert.Equal(10011, p.get_Wlist(0));
			// Writing wlist directly skips set_Wlist, so the check fails and the getter gives 0.
			// The private map field written by reflection reads 0 the same way.
			p.wlist[0] = 10021;
			Assert.Equal(0, p.get_Wlist(0));

			ST_ROOM r = UserData.instance.room_data;
			r.MAP = ST_ROOM.MAP_HARBOR;
			Assert.Equal(ST_ROOM.MAP_HARBOR, r.MAP);
			typeof(ST_ROOM).GetField("map", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(r, ST_ROOM.MAP_PARK);
			Assert.Equal(0, r.MAP);
		}
	}
}
