/*
 * Shows the daily reward for day "WhichOne" 1 to 7, worth 1, 2, 4, 7, 11, 15 and 21. Claiming adds
 * that amount to fm[3], stores it in slot 2 and sets "IsGetReward".
 */
using UnityEngine;

public class RewardManager : MonoBehaviour
{

    public UILabel day;
    public UILabel crystallization;
    XMLManager xmlManager;
    public int getCrystallization;
    void Start()
    {
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();

        // Any value outside 1 to 7 leaves the labels unchanged and getCrystallization at 0.
        switch (PlayerPrefs.GetInt("WhichOne"))
        {
            case 1:
                day.text = Localization.Get("reward1");
                crystallization.text = "X1";
                getCrystallization = 1;
                break;
            case 2:
                day.text = Localization.Get("reward2");
                crystallization.text = "X2";
                getCrystallization = 2;
                break;
            case 3:
                day.text = Localization.Get("reward3");
                crystallization.text = "X4";
                getCrystallization = 4;
                break;
            case 4:
                day.text = Localization.Get("reward4");
                crystallization.text =  "X7";
                getCrystallization = 7;
                break;
            case 5:
                day.text = Localization.Get("reward5");
                crystallization.text = "X11";
                getCrystallization = 11;
                break;
            case 6:
                day.text = Localization.Get("reward6");
                crystallization.text =  "X15";
                getCrystallization = 15;
                break;
            case 7:
                day.text = Localization.Get("reward7");
                crystallization.text =  "X21";
                getCrystallization = 21;
                // Day 7 resets "WhichOne" to 0 so the cycle can start again.
                PlayerPrefs.SetInt("WhichOne", 0);
                break;

        }
    }
    void ClickGet()
    {
        // Reads fm[3] and writes slot 2, the same pairing DeadTipOK uses when it charges 30.
        xmlManager.WriteIntoXML(xmlManager.GetFM()[3] + getCrystallization, 2);
        PlayerPrefs.SetInt("IsGetReward", 1);
        Destroy(gameObject);
    }
}
