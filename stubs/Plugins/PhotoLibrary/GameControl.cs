// Stand-in for the native photo-library picker (GameControl): answers "GetPhotoPath" with the photo set by the player or a test.
using UnityEngine;

public static class GameControl
{
	// The file the user "picks"; set by the player's `photo file` command or by tests.
	public static string photoPath;

	// Sends the picked photo's full path to the settings screen ("Setting(Clone)"); nothing when no photo is set or the screen is absent.
	public static void OpenPhotpLibrary()
	{
		if (string.IsNullOrEmpty(photoPath)) return;
		GameObject setting = GameObject.Find("Setting(Clone)");
		if (setting != null) setting.SendMessage("GetPhotoPath", System.IO.Path.GetFullPath(photoPath));
	}
}
