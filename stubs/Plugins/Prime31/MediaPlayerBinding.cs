// Stand-in for Prime31's MediaPlayerBinding (device music library player): keeps the picked songs and the player state, plays no sound.
using System.Collections.Generic;
using System.IO;

public enum MusicRepeatMode { MusicRepeatModeAll }
public enum MusicShuffleMode { MusicShuffleModeSongs }

public static class MediaPlayerBinding
{
	// The songs queued in the player (settable by tests); showMediaPicker fills it.
	public static List<string> songs = new List<string>();
	public static bool isPlaying;
	public static MusicRepeatMode repeatMode;
	public static MusicShuffleMode shuffleMode;

	// The picker answers with the first file (by name) of the folder in env GAME_MUSIC, or picks nothing.
	public static void showMediaPicker()
	{
		string dir = System.Environment.GetEnvironmentVariable("GAME_MUSIC");
		if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return;
		string[] files = Directory.GetFiles(dir);
		if (files.Length == 0) return;
		System.Array.Sort(files, System.StringComparer.Ordinal);
		songs = new List<string> { Path.GetFullPath(files[0]) };
	}

	// Plays only when a song is queued.
	public static void play() { isPlaying = songs.Count > 0; }
	public static void pause() { isPlaying = false; }
	public static void stop() { isPlaying = false; }
	public static void skipToBeginning() { }
	public static void setRepeatAndShuffle(MusicRepeatMode repeat, MusicShuffleMode shuffle) { repeatMode = repeat; shuffleMode = shuffle; }
}
