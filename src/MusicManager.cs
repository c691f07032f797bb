/*
 * Plays looping background music and one-shot plant voice clips on this object's AudioSource,
 * driven by Messenger events registered in Awake. "PlayMusic" starts the track chosen by
 * "SongCount", "StopMusic" stops it, "Stereo" sets volume from a value, and "MusicInit" fades
 * volume and pan level up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MusicManager : MonoBehaviour
{

    /// <summary>
    /// -1 until SetBackGroundMusic runs, then the index of the track playing.
    /// </summary>
    public int musicCount;
    public AudioClip[] backGroundMusic = new AudioClip[9];
    public AudioClip[] plantsSay;

    void Awake()
    {
        Messenger.AddListener("PlayMusic", SetBackGroundMusic);
        Messenger.AddListener("StopMusic", StopMusic);
        Messenger.AddListener<int>("Stereo", Stereo);
        Messenger.AddListener("MusicInit", Init);
        Messenger.AddListener<string>("SetPlantsSay", SetPlantsSay);
        // Fills each slot from "BackGroundMusic/0" upward, replacing anything assigned in the
        // inspector.
        for (int i = 0; i < backGroundMusic.Length; i++)
        {
            backGroundMusic[i] = Resources.Load("BackGroundMusic/" + i) as AudioClip;
        }
        musicCount = -1;
    }
    void Init()
    {
        StartCoroutine(SetPanLevel(4f));
    }
    /// <summary>
    /// Names follow PlayerHelp.plantsName order and index plantsSay 0 to 6. Any other name plays
    /// nothing, but looping has already been turned off.
    /// </summary>
    void SetPlantsSay(string name)
    {
        GetComponent<AudioSource>().loop = false;
        switch (name)
        {
            case "pgy":
                GetComponent<AudioSource>().clip = plantsSay[0];
                GetComponent<AudioSource>().Play();
                break;
            case "yulu":
                GetComponent<AudioSource>().clip = plantsSay[1];
                GetComponent<AudioSource>().Play();
                break;
            case "hehua":
                GetComponent<AudioSource>().clip = plantsSay[2];
                GetComponent<AudioSource>().Play();
                break;
            case "jqy":
                GetComponent<AudioSource>().clip = plantsSay[3];
                GetComponent<AudioSource>().Play();
                break;
            case "zhuzi":
                GetComponent<AudioSource>().clip = plantsSay[4];
                GetComponent<AudioSource>().Play();
                break;
            case "yangtao":
                GetComponent<AudioSource>().clip = plantsSay[5];
                GetComponent<AudioSource>().Play();
                break;
            case "yxm":
                GetComponent<AudioSource>().clip = plantsSay[6];
                GetComponent<AudioSource>().Play();
                break;
        }
    }
    void SetBackGroundMusic()
    {
        GetComponent<AudioSource>().loop = true;
        // With "IsBL" equal to 1 the music starts muted, and Stereo may raise it later.
        if (PlayerPrefs.GetInt("IsBL") == 1)
        {
            GetComponent<AudioSource>().volume = 0f;
        }

        // "SongCount" reads 0 when unset and must lie within backGroundMusic.
        GetComponent<AudioSource>().clip = backGroundMusic[PlayerPrefs.GetInt("SongCount")];
        musicCount = PlayerPrefs.GetInt("SongCount");
        GetComponent<AudioSource>().Play();
    }
    void StopMusic()
    {
        if (GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
    }
    void Stereo(int med)
    {
        // Volume falls linearly as med rises: 30 gives 0.7 and 100 gives 0. It is only applied
        // when "IsBL" is 1 or ThinkGearManager is in demo mode.
        if (PlayerPrefs.GetInt("IsBL") == 1 || ThinkGearManager.instance.isDemo)
        {
            GetComponent<AudioSource>().volume = 1 - med / 100f;
        }
    }

    IEnumerator SetPanLevel(float seconds)
    {
        // Ten steps spread across the given seconds; 4 adds 0.4 every 0.4 s. Both values are
        // clamped by Unity to 1, so they reach the maximum after three steps.
        float step = seconds / 10;
        for (int i = 0; i < 10; i++)
        {
            GetComponent<AudioSource>().volume += step;
            GetComponent<AudioSource>().panLevel += step;

            yield return new WaitForSeconds(step);
        }
    }
}
