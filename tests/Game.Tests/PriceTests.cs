/*
 * Checks that a price list read at boot replaces the seven flower prices in
 * PlayerHelp.plantsPropertys only when its version is new and every field parses, and that the
 * picker then shows and charges the new price.
 */
using System;
using UnityEngine;
using Xunit;

// The flower price list: ButtonsManager.DownPrice reaches the server stand-in through GAME_WEB.
public class PriceTests
{
	/// <summary>
	/// Column 0 of the first seven rows holds the prices.
	/// </summary>
	static void Prices(int[] p) { for (int i = 0; i < 7; i++) PlayerHelp.plantsPropertys[i, 0] = p[i]; }

	[Fact]
	public void ANewVersionSetsThePricesThatChoosePlantsShowsAndCharges()
	{
		int[] old = new int[7], set = { 11, 22, 33, 44, 55, 66, 77 };
		// The table is static, so the prices are saved here and put back in finally for the other
		// tests.
		for (int i = 0; i < 7; i++) old[i] = PlayerHelp.plantsPropertys[i, 0];
		World.Start(true);
		Environment.SetEnvironmentVariable("GAME_WEB", Environment.GetEnvironmentVariable("GAME_SERVER"));
		try
		{
			// A new version, the same version with other prices, a new version with a bad field.
			foreach (string list in new[] { "2,11,22,33,44,55,66,77", "2,1,1,1,1,1,1,1", "3,1,1,1,x,1,1,1" })
			{
				Environment.SetEnvironmentVariable("GAME_PRICES", list);
				// Each boot starts from the old prices, so the second and third lists pass only
				// when the game applies the version-2 prices again instead of theirs.
				Prices(old);
				World.Boot();
				World.Do("wait 4");
				for (int i = 0; i < 7; i++) Assert.Equal(set[i], PlayerHelp.plantsPropertys[i, 0]);
			}
			XMLManager xml = World.Find("ThinkGear").GetComponent<XMLManager>();
			xml.WriteIntoXML(100, 2);
			World.Do("click ChoosePlants(Clone)/Buttons/ClickPlantsRight");
			Assert.Equal("22", World.Find("ChoosePlants(Clone)/plantsProperty/0").GetComponent<UILabel>().text);
			World.Do("click ChoosePlants(Clone)/cultivationButton");
			World.Do("click ChoosePlants(Clone)/takeTheName/OK");
			World.Do("wait 2");
			// Breed 1 costs 22 and the first flower adds 30: 100 - 22 + 30 = 108.
			Assert.Equal(100 - 22 + 30, xml.GetFM()[3]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_WEB", null);
			Environment.SetEnvironmentVariable("GAME_PRICES", null);
			Prices(old);
		}
	}
}
