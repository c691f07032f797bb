using System.IO;
using Draretec;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SaveIsCreatedOnAwakeAndWritten()
	{
		string data = World.Start();
		var thinkGear = new GameObject("ThinkGear");
		var xml = thinkGear.AddComponent<XMLManager>();
		Assert.True(File.Exists(Path.Combine(data, "UserFile", "player1")));
		xml.WriteIntoXML(25, 0);
		xml.WriteIntoXML(7, 2);
		int[] fm = xml.GetFM();
		Assert.Equal(25, fm[1]);
		Assert.Equal(7, fm[3]);
		// A practice result: its nodes are found by name, and a node can be added under it.
		xml.WriteIntoXML("2015-01-01", 60, 30, 10);
		Assert.True(TYXml.NodeIsExist("player1", "practice_list", "practice_isPush"));
		Assert.True(TYXml.XmlAddNode("player1", "practice_list"));
		// Started again with the save but no current user stored (an older install): the save is kept and used.
		PlayerPrefs.DeleteKey("user_cur");
		World.Boot();
		xml = new GameObject("ThinkGear").AddComponent<XMLManager>();
		Assert.Single(xml.GetDate1());
		Assert.Equal(25, xml.GetFM()[1]);
	}

	[Fact]
	public void EmptyDataFolderReachesTheHomeScreen()
	{
		string data = World.Start();
		World.Do("wait 4");
		Assert.NotNull(World.Find("ThinkGear"));
		Assert.NotEmpty(Directory.GetFiles(Path.Combine(data, "UserFile")));
		Assert.NotNull(World.Find("Reward(Clone)"));
		Assert.NotNull(World.Find("Questionnaire(Clone)"));
		Assert.NotNull(World.Find("ChoosePlants(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("user_TaskMedTime"));
		Assert.Empty(EngineHost.errors);
	}
}
