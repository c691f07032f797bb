using System.IO;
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
