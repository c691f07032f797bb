/*
 * Runs a five-question form. Toggles call Plus1, Plus2 or Plus3 to add a weight to count and mark
 * their group answered, and profession toggles set "user_Task" instead. The button appears once
 * all five groups are answered. Over turns count into a share of "user_Task", stores it as
 * "user_TaskMedTime", shows both divided by 60, and scales in the tip.
 */
using UnityEngine;

public class QuestionnaireManager : MonoBehaviour
{
    int count;
    XMLManager xmlManager;
    bool question1;
    bool question2;
    bool question3;
    bool question4;
    bool question5;
    public GameObject button;
    public GameObject tip;
    public GameObject cancel;
    public UILabel time;
    public UILabel yalizhi;
    public UILabel questionLabel3;
    public UILabel questionLabel4;
    public UILabel questionLabel5;

    void Start()
    {
        // Scoring starts at 0. Each toggle adds its weight when checked and subtracts it when
        // unchecked.
        count = 0;
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
        
        // Random.Range excludes the top, so the three labels get question 3 to 5, 6 to 8 and 9 to
        // 11.
        questionLabel3.text = Localization.Get("question" + UnityEngine.Random.Range(3, 6));
        questionLabel4.text = Localization.Get("question" + UnityEngine.Random.Range(6, 9));
        questionLabel5.text = Localization.Get("question" + UnityEngine.Random.Range(9, 12));

        // The cancel button is hidden when GetTask returns 0.
        if (xmlManager.GetTask() == 0)
            cancel.SetActive(false);


    }


    public void Plus1()
    {


        // UIToggle.current is the toggle that fired. Unchecking subtracts the weight but leaves
        // the group flag set, so the button stays once shown.
        if (UIToggle.current.value == true)
        {
            count++;
            switch (UIToggle.current.group)
            {
                case 1:
                    question1 = true;
                    // In group 1, a toggle named "1" stores Sex 1, and any other stores 0.
                    if(UIToggle.current.gameObject.name == "1")
                    {
                        PlayerPrefs.SetInt("Sex", 1);
                    }
                        else
                    {
                        PlayerPrefs.SetInt("Sex", 0);
                    }
                    break;
                case 2:
                    question2 = true;
                    break;
                case 3:
                    question3 = true;
                    break;
                case 4:
                    question4 = true;
                    break;
                case 5:
                    question5 = true;
                    break;

            }

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }
        }
        else
        {
            count--;

        }


    }
    public void Plus2()
    {
        if (UIToggle.current.value == true)
        {
            // Same as Plus1 with weight 2 and without the Sex setting.
            count += 2;
            switch (UIToggle.current.group)
            {
                case 1:
                    question1 = true;
                    break;
                case 2:
                    question2 = true;
                    break;
                case 3:
                    question3 = true;
                    break;
                case 4:
                    question4 = true;
                    break;
                case 5:
                    question5 = true;
                    break;

            }

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }
        }
        else
        {
            count -= 2;

        }


    }

    public void Plus3()
    {
        if (UIToggle.current.value == true)
        {
            // Weight 3, otherwise the same as Plus2.
            count += 3;
            switch (UIToggle.current.group)
            {
                case 1:
                    question1 = true;
                    break;
                case 2:
                    question2 = true;
                    break;
                case 3:
                    question3 = true;
                    break;
                case 4:
                    question4 = true;
                    break;
                case 5:
                    question5 = true;
                    break;

            }

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }
        }
        else
        {
            count -= 3;

        }
    }



    #region 职业
    public void Profession1()
    {

        if (UIToggle.current.value == true)
        {
            // Profession answers count as question 2 and add nothing to count.
            question2 = true;
            // Range(9, 15) * 60 gives 540 to 840 in steps of 60.
            PlayerPrefs.SetInt("user_Task", UnityEngine.Random.Range(9, 15) * 60);

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }

        }
    }
    public void Profession2()
    {
        if (UIToggle.current.value == true)
        {
            question2 = true;
            // 540 to 1140 in steps of 60.
            PlayerPrefs.SetInt("user_Task", UnityEngine.Random.Range(9, 20) * 60);

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }

        }

    }
    public void Profession3()
    {
        if (UIToggle.current.value == true)
        {
            question2 = true;
            // 900 to 1740 in steps of 60.
            PlayerPrefs.SetInt("user_Task", UnityEngine.Random.Range(15, 30) * 60);

            if (question1 && question2 && question3 && question4 && question5)
            {
                button.SetActive(true);
            }

        }
    }
    #endregion
    void Over()
    {
        // Counts 4 and 10 take 7/10, 5 and 9 take 6/10, 6 and 8 take 5/10, and 7 takes 4/10. Other
        // counts leave the stored value as it was. Integer steps round down to a multiple of 60,
        // so 540 gives 54 * 7 = 378, then 6, then 360.
        switch (count)
        {
            case 4:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 7) / 60 * 60);
                break;
            case 5:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 6) / 60 * 60);
                break;
            case 6:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 5) / 60 * 60);
                break;
            case 7:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 4) / 60 * 60);
                break;
            case 8:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 5) / 60 * 60);
                break;
            case 9:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 6) / 60 * 60);
                break;
            case 10:
                PlayerPrefs.SetInt("user_TaskMedTime", (PlayerPrefs.GetInt("user_Task") / 10 * 7) / 60 * 60);
                break;
        }
        // Both values are shown divided by 60, so 600 and 420 display as "10" and "7".
        int ptask = PlayerPrefs.GetInt("user_Task") / 60;
        int ptaskmedtime = PlayerPrefs.GetInt("user_TaskMedTime") / 60;

        time.text = ptask.ToString();
        yalizhi.text = ptaskmedtime.ToString();
        TweenScale.Begin(tip, 0.5f, new Vector3(0.8f, 0.8f, 0.8f));
    }
    /// <summary>
    /// Plays the closing animation and removes the form one second later.
    /// </summary>
    void Canle()
    {
        gameObject.GetComponent<Animator>().SetBool("isOver", true);
        Destroy(gameObject, 1f);





    }
}
